// The scenes of the game as their scene files held them: the first scene and home.
using UnityEngine;
using static Build;

/// <summary>
/// Maps each scene name to the method that builds it and holds the builders for loading and home.
/// </summary>
static class Scenes
{
	public static void Register()
	{
		// The name strings are the keys the scenes are registered under.
		Host.AddScene("loading", Loading);
		Host.AddScene("home", Home);
		Host.AddScene("ingame", InGame.Scene);
		Host.AddScene("sceneLoadGame", SavedGames.LoadGame);
		Host.AddScene("stats", SavedGames.Stats);
	}

	/// <summary>
	/// The loading scene is one object on the default layer, with no camera.
	/// </summary>
	static void Loading()
	{
		var g = Obj("loading", null);
		g.AddComponent<LoadSceneScript>();
		g.AddComponent<SoundPreference>();
	}

	/// <summary>
	/// Builds home. The root and its buttons are on layer 8 under one camera. Each sliding panel
	/// and dialog gets its own layer, 9 to 17, and its own camera from Panel, so each camera sees
	/// and takes taps on only its own panel. Every sliding panel blocks the home camera.
	/// </summary>
	static void Home()
	{
		var root = Obj("home", null, 0, 0, 8);
		Root(root);
		var home = root.AddComponent<HomeManager>();
		var cam = Cam(root, "camera", 8);
		var ab = Obj("ab testing", root).AddComponent<ABTesting>();
		// Two groups with equal shares, 1 to 1.
		ab.ngroups = 2;
		ab.repartitions = new[] { 1, 1 };
		ab.version = "1";
		var fonts = Obj("fonts", root).AddComponent<RefFontSelect>();
		fonts.f = Host.Prefab(new GameObject("font")).AddComponent<UIFont>();
		fonts.fontChinese = Host.Prefab(new GameObject("font zh")).AddComponent<UIFont>();
		fonts.fontJA = Host.Prefab(new GameObject("font ja")).AddComponent<UIFont>();
		fonts.fontKO = Host.Prefab(new GameObject("font ko")).AddComponent<UIFont>();
		fonts.fontTH = Host.Prefab(new GameObject("font th")).AddComponent<UIFont>();
		fonts.elseFont = Host.Prefab(new GameObject("font latin")).AddComponent<UIFont>();
		// "app_name" is a text key, and TranslationCCText is attached to the title.
		var title = Label(root, "title", "app_name");
		title.gameObject.AddComponent<TranslationCCText>();
		// The welcome label is added directly rather than through Label, so it sits on the
		// txtFormat object itself.
		var welcome = Obj("welcome", root).AddComponent<txtFormat>();
		welcome.lbl = welcome.gameObject.AddComponent<UILabel>();
		welcome.format = "Welcome to %1$s!";
		welcome.param1 = "app_name";
		welcome.param2 = welcome.param3 = "";
		// These buttons send their messages to the root, where HomeManager lives.
		Button(root, "One Player", root, "SetOnePlayer");
		Button(root, "Two Players", root, "SetTwoPlayers");
		Button(root, "Stats", root, "onClickStats");
		Button(root, "About", root, "onAbout");
		Button(root, "Settings", root, "OnClickSettings");
		Button(root, "Play services", root, "OnClickGameCenter");
		Label(root, "play services status", "Play services").gameObject.AddComponent<playservicesStatusColor>();
		// Share and Facebook are kept because they, Privacy, More games and Other games are handed
		// to Layout.Home as the extras for its bar.
		var share = Button(root, "Share", root, "share");
		var facebook = Button(root, "Facebook", root, "facebook");
		var appOfDay = Button(root, "App of the day", root, "appofday").AddComponent<AppOfTheDay>();
		appOfDay.spriteButton = appOfDay.gameObject.AddComponent<UITexture>();
		// The App of the day texture starts disabled.
		appOfDay.spriteButton.enabled = false;
		var appImage = Obj("App of the day image", root);
		appImage.AddComponent<UnityEngine.UI.RawImage>();
		appImage.AddComponent<UnityEngine.UI.Button>();
		appImage.AddComponent<AppOfTheDayTexture>();
		var privacy = Button(root, "Privacy", root, "onPrivacPolicies");
		var more = Obj("More games", root);
		more.AddComponent<MoreGamesButton>();
		var other = Obj("Other games", root);
		other.AddComponent<MoreGamesButton>().otherGames = true;
		// Must come after the buttons above, because it reparents the extras and looks up buttons
		// by name.
		Layout.Home(root, cam, title, welcome.lbl, new[] { share, facebook, privacy, more, other });

		// Every Sliding panel gets the home camera as the one it blocks.
		var what = Sliding<SettingsHome>("what to do", root, 9, cam);
		home.whatToDo = what.gameObject;
		home.settingsHome = what;
		home.titleWhatToDo = Label(what.gameObject, "what to do title", "");
		Button(what.gameObject, "New game", root, "GotoInGame");
		// The Load button is kept on the panel as loadGame.
		what.loadGame = Button(what.gameObject, "Load", root, "OnShowSaved");
		Inactive(what.gameObject);

		var one = Sliding<SettingsScript>("one player", root, 10, cam);
		one.gameObject.AddComponent<AdsHider>();
		home.settingsOnePlayer = one;
		TextSelector(one.gameObject, "difficulty", "onChangeDifficulty", "difficulty", Difficulties);
		// Play as takes the values 0 (White), 1 (Black) or 2 (Random).
		TextSelector(one.gameObject, "play as", "OnChangePlayAs", "playAs", "White", "0", "Black", "1", "Random", "2");
		Button(one.gameObject, "Play", root, "onPlay");
		Inactive(one.gameObject);

		var two = Sliding<SettingsScript>("two players", root, 11, cam);
		two.gameObject.AddComponent<AdsHider>();
		home.settingsTwoPlayers = two;
		UICamera editorCam;
		// One value editor on layer 12 serves both timer selectors.
		var editor = Panel("value editor", root, 12, out editorCam).AddComponent<dialogScript>();
		editor.mycam = editorCam;
		editor.titre = Label(editor.gameObject, "value editor title", "");
		editor.valeurLbl = Label(editor.gameObject, "value", "");
		Button(editor.gameObject, "+", editor.gameObject, "incr");
		Button(editor.gameObject, "-", editor.gameObject, "decr");
		Button(editor.gameObject, "ok", editor.gameObject, "ok");
		Button(editor.gameObject, "cancel", editor.gameObject, "no");
		Inactive(editor.gameObject);
		// Here each text key equals its value, for example "5" with "5". Off is stored as the
		// string "Off".
		var clock = TextSelector(two.gameObject, "game clock", "onChangeGameTimer", "gameTimer", "Off", "Off", "1", "1", "5", "5", "10", "10", "30", "30");
		var perMove = TextSelector(two.gameObject, "time per move", "OnChangeTimerMoves", "timerMoves", "Off", "Off", "2", "2", "5", "5", "10", "10");
		clock.dialogEdit = perMove.dialogEdit = editor;
		// The add buttons send addValue to the selectors themselves, not to the root.
		Button(two.gameObject, "game clock add", clock.gameObject, "addValue");
		Button(two.gameObject, "time per move add", perMove.gameObject, "addValue");
		Button(two.gameObject, "Play", root, "onPlay");
		Inactive(two.gameObject);

		var sound = Sliding<SettingsHome>("settings", root, 13, cam);
		home.settingsSoundAbout = sound;
		Checkbox(sound.gameObject, "Sound", "OnSound", root, "OnSound", true);
		Inactive(sound.gameObject);

		// Only about, one player and two players use SettingsScript. The what to do and settings
		// panels use SettingsHome.
		var about = Sliding<SettingsScript>("about", root, 14, cam);
		home.aboutGameObject = about.gameObject;
		var aboutText = Obj("about text", about.gameObject).AddComponent<txtFormat>();
		aboutText.lbl = aboutText.gameObject.AddComponent<UILabel>();
		aboutText.format = "%1$s: Reversi against the computer or a friend.";
		aboutText.param1 = "app_name";
		aboutText.param2 = aboutText.param3 = "";
		Inactive(about.gameObject);

		UICamera quitCam;
		var quit = Panel("quit dialog", root, 15, out quitCam).AddComponent<dialogQuit>();
		// quit is set to true here; the in-game confirm dialog leaves it at its default.
		quit.quit = true;
		quit.mycam = quitCam;
		quit.gameObject.AddComponent<AdsShower>().adsIndex = 1;
		home.back = quit.gameObject;
		Label(quit.gameObject, "quit question", "Quit the game?");
		Button(quit.gameObject, "stay", quit.gameObject, "onCancel");
		Button(quit.gameObject, "quit", quit.gameObject, "onHome");
		Inactive(quit.gameObject);

		UICamera continueCam;
		// The continue dialog is the only dialog in home not made inactive.
		var cont = Panel("continue dialog", root, 16, out continueCam).AddComponent<dialogContinue>();
		cont.mycam = continueCam;
		// Shrinks the dialog from full size to zero over 0.3 seconds once enabled. When it
		// finishes, it sends hide_continue_last_game_aux to the dialog.
		var fold = cont.gameObject.AddComponent<TweenScale>();
		fold.from = Vector3.one;
		fold.to = Vector3.zero;
		fold.duration = .3f;
		fold.enabled = false;
		fold.eventReceiver = cont.gameObject;
		fold.callWhenFinished = "hide_continue_last_game_aux";
		cont.tw = fold;
		home.continuer = cont;
		Label(cont.gameObject, "continue question", "Continue the last game?");
		Button(cont.gameObject, "continue", cont.gameObject, "continue_last_game");
		Button(cont.gameObject, "dismiss", cont.gameObject, "hide_continue_last_game");

		UICamera servicesCam;
		var services = Panel("play services", root, 17, out servicesCam).AddComponent<dialogPlayServices>();
		services.mycam = servicesCam;
		services.gray = Color.gray;
		// str looks the key up in TextManager. A key with no entry shows as itself, so this shows
		// "Sign in".
		services.connect = new TranslatedString { key = "Sign in" };
		services.disconnect = new TranslatedString { key = "Sign out" };
		// This tween keeps its default from and to and gets no callWhenFinished, so it sends no
		// message when it finishes.
		services.tw = services.gameObject.AddComponent<TweenScale>();
		services.tw.duration = .3f;
		services.tw.enabled = false;
		services.tw.eventReceiver = services.gameObject;
		services.connection = ServiceLabel(services.gameObject, "connection", "OnSignInSignOut");
		services.achievments = ServiceLabel(services.gameObject, "achievements", "OnAchievments");
		services.leaderboards = ServiceLabel(services.gameObject, "leaderboards", "OnLeaderboards");
		Button(services.gameObject, "close", services.gameObject, "hide");
		home.playServices = services;
		Inactive(services.gameObject);
	}

	/// <summary>
	/// Makes a button whose UILabel, on the same object, is returned. Its text is the given name,
	/// for example "connection".
	/// </summary>
	static UILabel ServiceLabel(GameObject dialog, string name, string functionName)
	{
		var g = Button(dialog, name, dialog, functionName);
		g.AddComponent<TextScale>();
		var l = g.AddComponent<UILabel>();
		l.text = name;
		return l;
	}
}
