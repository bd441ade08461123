// Stand-in for the maker's services plug-ins (ads, analytics, achievements, sharing, sign-in, cross-promotion):
// not rebuilt. Each call is logged through Debug.Log; nothing goes to a network.
using System;
using UnityEngine;
using UnityEngine.Events;

public class PluginScript
{
	public static PluginScript Instance = new PluginScript();

	static void Log(string what) { Debug.Log("[PluginScript] " + what); }

	/// <summary>The store page that share offers.</summary>
	public string googlshare { get { return "https://play.google.com/store/apps/details?id=" + getPName(); } }

	/// <summary>The application's package name.</summary>
	public string getPName() { return "com.renrivan.game.Reversi2"; }

	public void track(string url) { Log("track " + url); }
	public void submitScore(string board, int score) { Log("submitScore " + board + " " + score); }
	public void submitAchievement(string name) { Log("submitAchievement " + name); }
	public void showPub(int index, int x, int y) { Log("showPub " + index); }
	public void hidePub(int index) { Log("hidePub " + index); }
	public void OnPrivacy() { Log("OnPrivacy"); }
	public void showMagmaFacebook() { Log("showMagmaFacebook"); }
	public void share(string text, string title, string subject, string url) { Log("share \"" + text + "\" title \"" + title + "\" subject \"" + subject + "\" " + url); }
	public void showPromo() { Log("showPromo"); }
	public void showOtherGames() { Log("showOtherGames"); }
	public void showMoreGames() { Log("showMoreGames"); }
	public void InterstitielShow() { Log("InterstitielShow"); }
	public void showAsk4Rate() { Log("showAsk4Rate"); }
}

namespace AndroidPlugin
{
	public static class Core
	{
		public static bool IsAmazon() { return false; }
	}

	/// <summary>Sign-in keeps only the state that signIn and signOut set.</summary>
	public static class GameServices
	{
		static bool signedIn;
		public static bool isSignedIn() { return signedIn; }
		public static void signIn() { Debug.Log("[GameServices] signIn"); signedIn = true; }
		public static void signOut() { Debug.Log("[GameServices] signOut"); signedIn = false; }

		public static class Achievements
		{
			public static void show() { Debug.Log("[GameServices] Achievements.show"); }
		}

		public static class Leaderboards
		{
			public static void showAll() { Debug.Log("[GameServices] Leaderboards.showAll"); }
		}
	}
}

/// <summary>Cross-promotion: no app of the day is ever loaded here, so onloaded is never raised.</summary>
public class AppOfTheDayU5
{
	public static AppOfTheDayU5 Instance = new AppOfTheDayU5();
	public event Action<Texture> onloaded;
	public void addOnLoaded(Action<Texture> handler) { onloaded += handler; }
	public void Clicked() { Debug.Log("[AppOfTheDayU5] Clicked"); }
}

public class AdvancedButton : MonoBehaviour
{
	public UnityEvent onClick = new UnityEvent();
}
