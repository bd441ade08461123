// Helpers for the scene builders: what a Unity scene file holds, made in code (objects, components, wiring; no art).
using System.Collections.Generic;
using UnityEngine;

static class Build
{
	/// <summary>A child object on its parent's layer unless a layer is given.</summary>
	public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, int layer = -1)
	{
		var g = new GameObject(name);
		if (parent != null)
		{
			g.transform.parent = parent.transform;
			g.layer = parent.layer;
		}
		if (layer >= 0) g.layer = layer;
		g.transform.localPosition = new Vector3(x, y, 0);
		g.transform.localScale = Vector3.one;
		return g;
	}

	public static GameObject Inactive(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	public static UILabel Label(GameObject parent, string name, string text, float x = 0, float y = 0)
	{
		var l = Obj(name, parent, x, y).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	public static GameObject Button(GameObject parent, string name, GameObject target, string functionName, float x = 0, float y = 0)
	{
		var g = Obj(name, parent, x, y);
		g.AddComponent<BoxCollider>();
		var b = g.AddComponent<UIButtonMessage>();
		b.target = target;
		b.functionName = functionName;
		return g;
	}

	/// <summary>An orthographic camera of the screen's height that sees and takes taps on one layer.</summary>
	public static UICamera Cam(GameObject parent, string name, int layer)
	{
		var g = Obj(name, parent, 0, 0, layer);
		var c = g.AddComponent<Camera>();
		c.orthographicSize = Screen.height / 2f;
		c.cullingMask = 1 << layer;
		var u = g.AddComponent<UICamera>();
		u.eventReceiverMask = 1 << layer;
		return u;
	}

	/// <summary>A panel on a layer of its own, with its camera.</summary>
	public static GameObject Panel(string name, GameObject parent, int layer, out UICamera cam)
	{
		var g = Obj(name, parent, 0, 0, layer);
		cam = Cam(g, name + " camera", layer);
		return g;
	}

	/// <summary>A panel that slides in (SettingsHome or SettingsScript) and blocks the camera behind it.</summary>
	public static T Sliding<T>(string name, GameObject parent, int layer, UICamera behind) where T : SettingsHome
	{
		UICamera cam;
		var g = Panel(name, parent, layer, out cam);
		var s = g.AddComponent<T>();
		s.toDisable = behind;
		s.tween = g.AddComponent<TweenPosition>();
		s.tween.enabled = false;
		return s;
	}

	public static CheckBoxScript Checkbox(GameObject parent, string name, string pref, GameObject target, string functionName, bool byDefault)
	{
		var g = Obj(name, parent);
		g.AddComponent<BoxCollider>();
		g.AddComponent<UICheckbox>();
		var c = g.AddComponent<CheckBoxScript>();
		c.pref = pref;
		c.target = target;
		c.functionName = functionName;
		c.checkedByDefault = byDefault;
		return c;
	}

	static GameObject Arrow(GameObject parent, string name, string functionName)
	{
		var g = Button(parent, name, parent, functionName);
		g.AddComponent<UISprite>();
		return g;
	}

	/// <summary>A text selector whose values are pairs of text key and value; its changes go up from itself.</summary>
	public static textSelector TextSelector(GameObject parent, string name, string functionName, string pref, params string[] pairs)
	{
		var g = Obj(name, parent);
		var s = g.AddComponent<textSelector>();
		s.onChangeTarget = g;
		s.functionName = functionName;
		s.prefKey = pref;
		s.pictures = new List<Selectors>();
		for (int i = 0; i < pairs.Length; i += 2) s.pictures.Add(new Selectors { picture = pairs[i], valeurString = pairs[i + 1] });
		s.description = Label(g, name + " title", name);
		s.label = Label(g, name + " value", "");
		s.left = Arrow(g, name + " left", "OnLeft");
		s.right = Arrow(g, name + " right", "OnRight");
		return s;
	}

	/// <summary>A picture selector whose values are pairs of sprite name and object.</summary>
	public static selectorScript Selector(GameObject parent, string name, string functionName, string pref, params object[] pairs)
	{
		var g = Obj(name, parent);
		var s = g.AddComponent<selectorScript>();
		s.onChangeTarget = g;
		s.functionName = functionName;
		s.prefKey = pref;
		s.pictures = new List<Selectors>();
		for (int i = 0; i < pairs.Length; i += 2) s.pictures.Add(new Selectors { picture = (string)pairs[i], valeur = (Object)pairs[i + 1] });
		s.sprite = g.AddComponent<UISprite>();
		s.left = Arrow(g, name + " left", "OnLeft");
		s.right = Arrow(g, name + " right", "OnRight");
		return s;
	}

	public static string[] Difficulties = { "Child", "0", "Beginner", "1", "Easy", "2", "Medium", "3", "Hard", "4", "Expert", "5", "Master", "6" };

	public static UIRoot Root(GameObject g)
	{
		var r = g.AddComponent<UIRoot>();
		r.manualHeight = Screen.height;
		return r;
	}
}
