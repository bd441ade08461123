// The host's part of the example: scene registration, the frames after each command, taps, keys and the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Example
{
	/// <summary>Game seconds run after each command, enough for the screen to settle.</summary>
	public const float settle = 3f;

	/// <summary>
	/// Scenes are registered before the first Load, and the settle wait lets the loading scene run
	/// before any command.
	/// </summary>
	public static void Start()
	{
		Scenes.Register();
		Host.Load("loading");
		Wait(settle);
	}

	public static void Wait(float seconds)
	{
		// Steps by Host.step until seconds is reached, so a zero or negative wait runs no frame;
		// it stops early once the game quits.
		for (float t = 0; t < seconds && !Host.quit; t += Host.step) Host.Frame();
	}

	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Run(string line)
	{
		// Empty entries are dropped, so extra spaces change nothing and a blank line prints
		// nothing.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		string rest = string.Join(" ", w.Skip(1));
		string output = "";
		switch (w[0])
		{
			case "click": output = Click(w.Skip(1).ToArray()); break;
			case "key":
				if (rest != "escape") return "unknown key " + rest + "\n";
				Host.PressKey(KeyCode.Escape);
				break;
			case "wait":
				float seconds;
				// The invariant culture keeps the decimal point a dot on any locale; wait and show
				// skip the extra settle.
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait needs a number of seconds\n";
				Wait(seconds);
				return "";
			case "show": return Show();
			default: return "unknown command " + w[0] + " (click NAME [X Y], key escape, wait SECONDS, show)\n";
		}
		Wait(settle);
		return output;
	}

	static string Click(string[] w)
	{
		int n = w.Length;
		float x = 0, y = 0;
		// The last two words are a position only if there are three or more words and both parse:
		// "board 45 1250" is board at (45, 1250).
		bool at = n >= 3 && float.TryParse(w[n - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(w[n - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
		string name = string.Join(" ", at ? w.Take(n - 2) : w);
		int index = 1;
		int hash = name.LastIndexOf('#');
		// "Back#2" picks the second active Back, as Show numbers them; TryParse leaves 0 on
		// failure, hence the reset to 1.
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
		else index = 1;
		var g = Host.Objects().Where(o => o.activeInHierarchy && o.name == name).Skip(index - 1).FirstOrDefault();
		if (g == null) return "no active object named " + name + "\n";
		// Reachable means some enabled, active UICamera has the object's layer bit in its event
		// mask.
		bool reached = Host.Objects().Any(o => o.activeInHierarchy && o.GetComponent<UICamera>() is UICamera c
			&& c.enabled && (c.eventReceiverMask.value & (1 << g.layer)) != 0);
		if (!reached) return name + " cannot be tapped: another screen is in front of it\n";
		if (at) UICamera.lastTouchPosition = new Vector2(x, y);
		g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return "";
	}

	/// <summary>The screen as text: labels, buttons, checkboxes, sprite selectors and visible discs.</summary>
	public static string Show()
	{
		var s = new StringBuilder("scene " + Host.scene + "\n");
		// Repeated names get "#k" from the second on, e.g. Back, Back#2, matching Click's lookup.
		var seen = new System.Collections.Generic.Dictionary<string, int>();
		foreach (var g in Host.Objects().Where(o => o.activeInHierarchy))
		{
			int k;
			seen.TryGetValue(g.name, out k);
			seen[g.name] = ++k;
			string name = k > 1 ? g.name + "#" + k : g.name;
			var label = g.GetComponent<UILabel>();
			// Near-transparent or empty labels are skipped; newlines are escaped so each entry
			// stays on one line.
			if (label != null && label.enabled && label.alpha > 0.01f && label.text != "")
				s.Append("label " + name + ": " + label.text.Replace("\n", "\\n") + "\n");
			if (g.GetComponent<UIButtonMessage>() != null || g.GetComponent<MoreGamesButton>() != null
				|| g.GetComponent<UnityEngine.UI.Button>() != null)
				s.Append("button " + name + "\n");
			var box = g.GetComponent<UICheckbox>();
			if (box != null) s.Append("checkbox " + name + ": " + (box.isChecked ? "on" : "off") + "\n");
			var selector = g.GetComponent<selectorScript>();
			if (selector != null) s.Append("selector " + name + ": " + selector.sprite.spriteName + "\n");
			var piece = g.GetComponent<Piece>();
			// Discs are listed as parent/name, e.g. "disc game/White 3-5".
			if (piece != null && piece.ui != null && piece.ui.alpha > 0.01f)
				s.Append("disc " + g.transform.parent.name + "/" + g.name + "\n");
		}
		return s.ToString();
	}
}
