/*
 * Holds a colour as a whole-degree hue plus saturation, lightness and alpha in 0..1, and converts
 * it to and from Unity's RGB Color with the chroma-based HSL formulas. The property setters clamp
 * their input; the constructors store values unchecked.
 */
using System;
using UnityEngine;

/**********************************************************************
 * ColorHSL
 * Class for handling HSL color model
**********************************************************************/
public class ColorHsl
{
	private int _h;
	private float _s;
	private float _l;
	private float _a;

	public ColorHsl()
	{
		_h = 0;
		_s = _l = 0f;
		_a = 1.0f;
	}
	public ColorHsl(int _h, float _s, float _l)
	{
		this._h = _h;
		this._s = _s;
		this._l = _l;
		_a = 1.0f;
	}
	public ColorHsl(int _h, float _s, float _l, float _a) : this(_h,_s,_l)
	{
		this._a = _a;
	}
	public ColorHsl(ColorHsl c)
	{
		this._h = c._h;
		this._s = c._s;
		this._l = c._l;
		this._a = c._a;
	}
	// conversion from rgb
	public ColorHsl(Color c)
	{
		this._a = c.a;

		float[] rgb_ = {c.r,c.b,c.g};

		float max = Mathf.Max(rgb_);
		float min = Mathf.Min(rgb_);

		float c_ = max - min;

		_l = (max + min) / 2;

		float hprime = 0;

		// The hue sector comes from whichever channel is largest; the red case wraps negative
		// values into 0..6.
		if (c_ == 0) hprime = 0;
		else if (max == c.r) hprime = (((c.g - c.b) / c_) % 6 + 6) % 6;
		else if (max == c.g) hprime = ((c.b - c.r) / c_) + 2;
		else if (max == c.b) hprime = ((c.r - c.g) / c_) + 4;

		// The hue is cut to whole degrees, so hprime 1.5 gives 90.
		this._h = (int)(60 * hprime);

		// Grey has zero chroma and gets saturation 0. That is also the only case where l is 0 or
		// 1, which would divide by zero.
		if (c_ == 0) this._s = 0;
		else this._s = c_ / (1 - Mathf.Abs(2 * this._l - 1));
	}

	public int h {
		get { return _h; }
		set {
			if (value > 360) value = 360;
			if (value < 0) value = 0;
			_h = value;
		}
	}
	public float s {
		get { return _s; }
		set {
			if (value > 1f) value = 1f;
			if (value < 0f) value = 0f;
			_s = value;
		}
	}
	public float l {
		get { return _l; }
		set {
			if (value > 1f) value = 1f;
			if (value < 0f) value = 0f;
			_l = value;
		}
	}
	public float a {
		get { return _a; }
		set {
			if (value > 1f) value = 1f;
			if (value < 0f) value = 0f;
			_a = value;
		}
	}

	public Color getRGBColor()
	{
		// Chroma c and the second-largest component x place the colour in one of the six 60-degree
		// sectors chosen below.
		float c = _s * (1 - Mathf.Abs(2 * _l - 1));
		float hprime = _h / 60f;
		float x = c * (1 - Mathf.Abs(hprime % 2 - 1));

		float r_ = 0, g_ = 0, b_ = 0;

		if (hprime < 1) {
			r_ = c;
			g_ = x;
		} else if (hprime < 2) {
			r_ = x;
			g_ = c;
		} else if (hprime < 3) {
			g_ = c;
			b_ = x;
		} else if (hprime < 4) {
			g_ = x;
			b_ = c;
		} else if (hprime < 5) {
			r_ = x;
			b_ = c;
		} else {
			r_ = c;
			b_ = x;
		}

		// m raises all channels to the target lightness. Example: h 0, s 1, l 0.5 gives c 1, x 0,
		// m 0, which is pure red.
		float m = _l - 0.5f * c;
		
		float r = r_ + m,
		g = g_ + m,
		b = b_ + m;

		return new Color(r,g,b,_a);
	}

	public override string ToString()
	{
		return String.Format("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", _h,_s,_l,_a);
	}
}
