// Stand-in for NGUI (Tasharen's UI kit): event cameras, checkboxes, button messages and tweens.
using UnityEngine;

/// <summary>Marks a camera whose layers receive taps; the host delivers them (OnClick) to objects on those layers.</summary>
public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition;
	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true;
	public bool useTouch = true;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
	void OnClick() { isChecked = !isChecked; }
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public string callWhenFinished;
	public GameObject eventReceiver;
	float factor;

	protected abstract void Sample(float f);

	public void Reset()
	{
		factor = 0;
		Sample(0);
	}

	void Update()
	{
		// Plays once, with linear easing. NGUI's UITweener also has loop and ping-pong styles and
		// easing methods, which this stub does not have.
		factor = duration > 0 ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1;
		Sample(factor);
		if (factor < 1) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Starts the tween afresh: callWhenFinished and eventReceiver are cleared.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>() ?? go.AddComponent<T>();
		t.duration = duration;
		t.factor = 0;
		t.callWhenFinished = null;
		t.eventReceiver = null;
		t.enabled = true;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var t = Begin<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from, to;
	protected override void Sample(float f)
	{
		var w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		var t = Begin<TweenColor>(go, duration);
		var w = go.GetComponent<UIWidget>();
		t.from = w != null ? w.color : color;
		t.to = color;
		return t;
	}
}
