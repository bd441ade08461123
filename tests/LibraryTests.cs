/*
 * Checks two helpers without a scene: cloud records packed into a byte array, optionally
 * gzip-compressed, and read back, and the conversion of RGB colours to and from ColorHsl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	/// <summary>
	/// Minimal record for GetData: a length of four bytes, filled with value by FillInt.
	/// </summary>
	class Number : CloudUtils.DataFiller
	{
		public int value;
		public int length() { return 4; }
		public void fill(byte[] data, int index) { CloudUtils.FillInt(value, data, index); }
	}

	static Dictionary<string, int> ReadBack(bool zip, byte[] data)
	{
		var read = new Dictionary<string, int>();
		// The callback gets the decoded bytes and a map from each key to its value's offset, where
		// a four-byte int is read.
		CloudUtils.SetData(zip, data, false, (c, index, len) =>
		{
			foreach (var kv in index) read[kv.Key] = BitConverter.ToInt32(c, kv.Value);
		});
		return read;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CloudRecordsArePackedAndReadBack(bool zip)
	{
		var records = new Dictionary<string, Number> { { "coins", new Number { value = 1234 } }, { "level", new Number { value = -7 } } };
		byte[] data = CloudUtils.GetData(zip, false, records);
		// 0x1f 0x8b are the gzip magic bytes, so they appear only when zip is true.
		Assert.Equal(zip, data[0] == 0x1f && data[1] == 0x8b);
		var read = ReadBack(zip, data);
		Assert.Equal(1234, read["coins"]);
		Assert.Equal(-7, read["level"]);
	}

	[Fact]
	public void CloudDataWithCorruptLengthsIsRefused()
	{
		byte[] data = CloudUtils.GetData(false, false, new Dictionary<string, Number> { { "coins", new Number { value = 1 } } });
		byte[] keyTooLong = (byte[])data.Clone();
		CloudUtils.FillInt(100, keyTooLong, 0);
		Assert.Throws<ArgumentOutOfRangeException>(() => ReadBack(false, keyTooLong));
		byte[] valueNegative = (byte[])data.Clone();
		// One copy has 100 written at offset 0 and the other -1 at offset 9 (4 + 5); reading
		// either must throw.
		CloudUtils.FillInt(-1, valueNegative, 4 + 5);
		Assert.Throws<ArgumentOutOfRangeException>(() => ReadBack(false, valueNegative));
	}

	[Theory]
	[InlineData(1f, 0f, 0f, 0, 1f, .5f)]
	[InlineData(0f, 1f, 0f, 120, 1f, .5f)]
	[InlineData(0f, 0f, 1f, 240, 1f, .5f)]
	[InlineData(0f, 1f, 1f, 180, 1f, .5f)]
	public void HslColoursConvertFromAndBackToRgb(float r, float g, float b, int h, float s, float l)
	{
		var hsl = new ColorHsl(new Color(r, g, b));
		Assert.Equal(h, hsl.h);
		Assert.Equal(s, hsl.s, 3);
		Assert.Equal(l, hsl.l, 3);
		Color back = hsl.getRGBColor();
		Assert.Equal(r, back.r, 4);
		Assert.Equal(g, back.g, 4);
		Assert.Equal(b, back.b, 4);
	}

	[Fact]
	public void HslSettersClampTheirValues()
	{
		// 400 clamps to 360, 2 to 1 and -1 to 0.
		var c = new ColorHsl { h = 400, s = 2f, l = -1f, a = 3f };
		Assert.Equal(360, c.h);
		Assert.Equal(1f, c.s);
		Assert.Equal(0f, c.l);
		Assert.Equal(1f, c.a);
		c.h = -5;
		Assert.Equal(0, c.h);
	}
}
