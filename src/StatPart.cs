/*
 * Shows one daily bar of wins, draws and losses for the current difficulty. It also provides the
 * static PlayerPrefs counters that games update. Keys are built from the static difficulty plus
 * the day, the week or nothing for all-time. "draw_" and "start" prefixes hold the draw and
 * started-game counts. Losses are derived as starts minus wins minus draws. Every enabled bar
 * registers in a shared list and shares one max for scaling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StatPart : MonoBehaviour
{
	/// <summary>
	/// Shared by all bars, so every bar is scaled to the largest total.
	/// </summary>
	public static int max = 0;
	const int bw = 48;
	public int value_1 = 0;
	public int value_2 = 0;
	public int value_3 = 0;
	
	public string labelStr;
	
	public UILabel label;
	public UISprite box1;
	public UISprite box2;
	public UISprite box3;
	public UISprite bg;
	
	public int daysAgo;
	
	private static List<StatPart> list= new List<StatPart>();
	
	public static int difficulty = 0;
	
	public int difficulty_self = -1;
	
	
	public static string prefKey(int ago)
	{
		
		
		DateTime now = DateTime.Now;
		DateTime past = now.AddDays (-ago);
		int day = past.DayOfYear;
		int year = past.Year;
		// For example, difficulty 2 and day of year 36 give "2_score_36_" followed by the year.
		// Keys depend on the static difficulty at the moment of the call.
		string str = difficulty  + "_score_" + day + "_" + year;
		return str;
	}
	
	public static string prefKeyWeek()
	{
		DateTime now = DateTime.Now;
		// DayOfWeek counts from Sunday as 0, so this is the most recent Sunday, and all games in
		// one week share a key.
		DateTime start = now.AddDays (-(int)now.DayOfWeek);

		int day = start.DayOfYear;
		int year = start.Year;
		string str = difficulty + "_scoreWeek_" + day + "_" + year;
		return str;
	}
	
	public static string prefKey()
	{
		string str = difficulty + "_score";
		return str;
	}
	
	void resetVals()
	{
		value_1 = PlayerPrefs.GetInt (prefKey (daysAgo));
		value_2 = PlayerPrefs.GetInt ("draw_" + prefKey (daysAgo));
		// Losses are not stored; they are the games started that day minus wins and draws.
		value_3 = PlayerPrefs.GetInt ("start" + prefKey (daysAgo)) - value_1 - value_2;
		
	}
	void Start()
	{
		resetVals ();
		label.text = TextManager.translate [System.Enum.GetName (typeof(DayOfWeek), DateTime.Now.AddDays (-daysAgo).DayOfWeek)];
		box1.color = Color.green;
		box2.color = Color.blue;
		box3.color = Color.red;
		
	}
	
	void Update()
	{
		// A change of the static difficulty makes each bar reload its counts on its next frame and
		// start max again from its own total.
		if (difficulty != difficulty_self) {
			Debug.Log("changing difficulty (" + difficulty + ")");
			resetVals ();
				
			difficulty_self = difficulty;
			max = value_1 + value_2 + value_3;
			
			
		}
		if (value_1 + value_2 + value_3 > max)
			max = value_1 + value_2 + value_3;
		
		float baseHeight = bg.transform.localScale.y * .35f;
		// Each segment's height is proportional to its count. For example, bg scale y 200 gives a
		// base of 70, and with max 10 and value_1 4 that is 0.001 + 28. The 0.001 keeps the height
		// above zero.
		float height1 = max==0 ? .001f : .001f + value_1 * baseHeight / max;
		float height2 = max==0 ? .001f : .001f + value_2 * baseHeight / max;
		float height3 = max==0 ? .001f : .001f + value_3 * baseHeight / max;
		
		box1.enabled = value_1 == 0 ? false : true;
		box2.enabled = value_2 == 0 ? false : true;
		box3.enabled = value_3 == 0 ? false : true;
		
		//bricolage hack incroyable pour la taille
		box1.transform.localScale = new Vector3 (bw, height1 + 50, 1);
		box2.transform.localScale = new Vector3 (bw, height2 + 50, 1);
		box3.transform.localScale = new Vector3 (bw, height3 + 50, 1);

		
		// Stacks the segments: draws sit on top of wins, and losses sit on top of draws.
		box2.transform.localPosition = box1.transform.localPosition + height1 * Vector3.up;
		box3.transform.localPosition = box2.transform.localPosition + height2 * Vector3.up;
		
		
		// Gives each bar three depth slots that fall as days go back. For example, daysAgo 2 gives
		// depths 54, 55 and 56.
		box1.depth = 60 - daysAgo * 3;
		box2.depth = box1.depth + 1;
		box3.depth = box1.depth + 2;	
	}
		
	public static void won (Rules rules)
	{
		int n = PlayerPrefs.GetInt (prefKey (0));
		PlayerPrefs.SetInt (prefKey (0), n + 1);
		
		n = PlayerPrefs.GetInt (prefKey());
		PlayerPrefs.SetInt (prefKey(), n + 1);
		
		// n is the all-time count before this win, so the rate prompt appears on the 3rd, 6th, 9th
		// win and so on, unless neverask4rate is 1.
		if (n % 3 == 2 && PlayerPrefs.GetInt ("neverask4rate") != 1)
		{
			// Android and the Windows editor use the in-game rate object; other platforms ask the
			// plugin.
			if(Application.platform == RuntimePlatform.Android
			   || Application.platform == RuntimePlatform.WindowsEditor) {
				rules.ui.rate.gameObject.SetActive (true);
			} else {
				if(PluginScript.Instance != null) {
					PluginScript.Instance.showAsk4Rate();
				}
			}
		}
		
		n = PlayerPrefs.GetInt (prefKeyWeek());
		PlayerPrefs.SetInt (prefKeyWeek(), n + 1);
		
		PlayerPrefs.Save ();
		
		eloManager.won();
	}
	
	public static void draw ()
	{
		Debug.Log("draw");
		
		int n = PlayerPrefs.GetInt ("draw_" + prefKey (0));
		PlayerPrefs.SetInt ("draw_" + prefKey (0), n + 1);
		
		n = PlayerPrefs.GetInt ("draw_" + prefKey ());
		PlayerPrefs.SetInt ("draw_" + prefKey (), n + 1);
		
		
		n = PlayerPrefs.GetInt ("draw_" + prefKeyWeek ());
		PlayerPrefs.SetInt ("draw_" + prefKeyWeek (), n + 1);
		PlayerPrefs.Save ();
		
		eloManager.draw();
		
	}
	
	public static void start()
	{
		Debug.Log("new game");
		
		int n = PlayerPrefs.GetInt ("start" + prefKey (0));
		PlayerPrefs.SetInt ("start" + prefKey (0), n + 1);
		
		n = PlayerPrefs.GetInt ("start" + prefKey ());
		PlayerPrefs.SetInt ("start" + prefKey (), n + 1);
		
		
		n = PlayerPrefs.GetInt ("start" + prefKeyWeek());
		PlayerPrefs.SetInt ("start" + prefKeyWeek(), n + 1);
		PlayerPrefs.Save ();
		
		// Passes the AI rating for the current difficulty to the rating manager at game start.
		eloManager.startGame(eloManager.eloofIA(difficulty 	));
	}
	
	public static int percent ()
	{
		int w = PlayerPrefs.GetInt (prefKey ());
		int total = PlayerPrefs.GetInt ("start" + prefKey ());
		
		if (total == 0)
			return -1;
		
		// Integer division truncates: 2 wins out of 3 games give 66. No games give -1.
		return w * 100 / total;
	}
	
	public static int percentWeek ()
	{
		int w = PlayerPrefs.GetInt (prefKeyWeek ());
		int total = PlayerPrefs.GetInt ("start" + prefKeyWeek ());
		if (total == 0)
			return -1;
		return w * 100 / total;
	}
	
	public static int nbgames ()
	{
		return PlayerPrefs.GetInt ("start" + prefKey ());
	}
	
	public static int nbdraw ()
	{
		return PlayerPrefs.GetInt ("draw_" + prefKey ());
	}
	
	public static int nbwon ()
	{
		return PlayerPrefs.GetInt (prefKey ());
	}
	
	public void resetMe()
	{
		Debug.Log("reset " + daysAgo + " " + difficulty_self);
		value_1 = 0;
		value_2 = 0;
		value_3 = 0;
		
		max = 0;
		
		// Resets this bar's day only, for the difficulty currently in the static field.
		PlayerPrefs.SetInt ("start" + prefKey (daysAgo), 0);
		PlayerPrefs.SetInt ("draw_" + prefKey (daysAgo), 0);
		PlayerPrefs.SetInt (prefKey (daysAgo), 0);
		PlayerPrefs.SetInt ("start" + prefKey (daysAgo), 0);
		PlayerPrefs.SetInt ("draw_" + prefKey (daysAgo), 0);
		PlayerPrefs.SetInt (prefKey (daysAgo), 0);

		
		box1.enabled = false;
		box2.enabled = false;
		box3.enabled = false;
		
	}
	
	public static void reset()
	{
		int d = difficulty;
		// Walks difficulties 0 to 9. It clears each registered bar's day and the all-time and
		// current-week counters; earlier weeks are left as they are.
		for (int i=0; i<10; i++) {
			difficulty = i;
			foreach (StatPart val in StatPart.list) {
				val.difficulty_self = i;
				val.resetMe();
				
			}
			PlayerPrefs.SetInt ("start" + prefKeyWeek (), 0);
			PlayerPrefs.SetInt ("start" + prefKey (), 0);
			PlayerPrefs.SetInt (prefKeyWeek (), 0);
			PlayerPrefs.SetInt (prefKey (), 0);
			PlayerPrefs.SetInt ("draw_" + prefKeyWeek (), 0);
			PlayerPrefs.SetInt ("draw_" + prefKey (), 0);
		}
		difficulty = d;
		
		foreach (StatPart val in StatPart.list) {
			// Matching difficulty_self to difficulty stops Update from reloading, so the zeroed
			// bars stay as they are.
			val.difficulty_self = difficulty;
		}
		
		
		
		PlayerPrefs.Save ();
		
	}
	
	void OnEnable()
	{
		// Only enabled bars are in the list, so reset clears only their days.
		StatPart.list.Add (this);
	}
	
	void OnDisable()
	{
		StatPart.list.Remove (this);
	}
}
