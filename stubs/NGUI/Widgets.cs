// Stand-in for NGUI (Tasharen's UI kit): widgets, atlases, fonts, roots, panels, anchors and scroll parts.
// They hold what the scripts set and read; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public virtual Vector2 relativeSize { get { return new Vector2(1, 1); } }
	/// <summary>
	/// Does nothing in this stub; NGUI's MakePixelPerfect resizes and repositions the widget to
	/// match its texture's or font's pixel size.
	/// </summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int lineWidth;

	/// <summary>Size in units of the font's height: half a unit a character, one unit a line.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			int longest = 0;
			string[] lines = (text ?? "").Split('\n');
			foreach (var l in lines) longest = Mathf.RoundToInt(Mathf.Max(longest, l.Length));
			return new Vector2(longest * .5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize }

	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 720;
	public Scaling scalingStyle = Scaling.FixedSize;
	/// <summary>
	/// Always gives manualHeight, even when scalingStyle is PixelPerfect; NGUI's UIRoot uses the
	/// screen height in that mode.
	/// </summary>
	public int activeHeight { get { return manualHeight; } }

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			var root = t.GetComponent<UIRoot>();
			if (root != null) return (float)root.activeHeight / Screen.height;
		}
		return 1f;
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public UIWidget widgetContainer;
	public Vector2 relativeOffset;
	public bool dontMoveX;
}

public class UIStretch : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>
	/// Moves nothing and always returns false; NGUI's version springs the panel back inside its
	/// bounds and returns true when it had to move it.
	/// </summary>
	public bool RestrictWithinBounds(bool instant) { return false; }
}

public static class NGUITools
{
	public static float soundVolume = 1f;

	/// <summary>The first active camera that sees the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (var c in Camera.allCameras) if ((c.cullingMask & (1 << layer)) != 0) return c;
		return null;
	}
}
