// The game screen (scene "ingame") as its scene file held it. The board fills the screen's width:
// the square of column c and row r (0 to 7, from the bottom left) is at screen pixel (45 + 90c, 325 + 90r).
using System.Collections.Generic;
using UnityEngine;
using static Build;

static class InGame
{
	/// <summary>
	/// Builds the ingame scene in one pass. Later steps read fields set by earlier ones, so the
	/// order matters. The main camera and board come before the piece prefabs, the prefabs before
	/// the moves list that reuses one of them, and every player and button before Layout.InGame,
	/// which runs last.
	/// </summary>
	public static void Scene()
	{
		var root = Obj("game", null);
		// Sets the root's UIRoot.manualHeight to Screen.height, the same height the cameras made
		// by Cam cover.
		Root(root);
		var rules = root.AddComponent<Rules>();
		// Both lists start empty here; nothing in this scene fills them.
		rules.li = new List<Piece>();
		rules.cases = new List<GameObject>();
		var ui = rules.ui = new UIObjects();

		// Cam puts this camera on layer 0, so its culling and tap masks are both 1 << 0 = 1. The
		// board below inherits layer 0 from it through Obj, so this camera sees and takes taps on
		// the board.
		var main = rules.mainCamera = Cam(root, "main camera", 0);
		var board = Obj("board", main.gameObject);
		// Makes the board one screen width square. For example, a screen 720 wide gives 720 / 8 =
		// 90 pixels a square, the 90 in the pixel formula of the file's heading.
		board.transform.localScale = new Vector3(Screen.width, Screen.width, 1);
		rules.board = board.AddComponent<UITexture>();
		// Both textures are made here. Wood is shown at first, and green reaches the game only as
		// a value of the board texture selector further down.
		var wood = new Texture2D(1320, 1320) { name = "wood" };
		var green = new Texture2D(1320, 1320) { name = "green" };
		rules.board.mainTexture = wood;
		// The collider lets the main camera deliver taps on the board to BoardScript.
		board.AddComponent<BoxCollider>();
		var boardScript = board.AddComponent<BoardScript>();
		boardScript.r = rules;
		boardScript.piecesCamera = main;

		// Only the flat atlas becomes the pack's replacement. The 3D atlas reaches the game
		// through Disc and the piece set selector.
		rules.PiecesPack = Host.Prefab(new GameObject("pieces atlas")).AddComponent<UIAtlas>();
		var flat = Host.Prefab(new GameObject("flat pieces"));
		var angled = Host.Prefab(new GameObject("3D pieces"));
		rules.PiecesPack.replacement = flat.AddComponent<UIAtlas>();
		// This must come before Disc, which reads this UIAtlas with GetComponent and would get
		// null without it.
		angled.AddComponent<UIAtlas>();
		rules.piecePrefab = Disc("disc", rules.PiecesPack, angled);
		rules.pieceAlphaPrefab = Disc("hint", rules.PiecesPack, angled);
		ui.piecesAlphaContainer = Obj("hints", root);
		rules.sounds = Obj("sounds", root).AddComponent<Sounds>();
		// The AudioSource goes on the same object as Sounds.
		rules.sounds.pris = rules.sounds.gameObject.AddComponent<AudioSource>();

		// The root was made with no layer, so it stays on the default layer 0. The HUD therefore
		// names layer 8 itself, and its children inherit it, so this camera (mask 1 << 8 = 256)
		// sees them and takes their taps.
		rules.UICamera = ui.boundBottomUICamera = Cam(root, "ui camera", 8);
		var hud = Obj("hud", root, 0, 0, 8);
		// These two points sit on the bottom and top edges of the ui camera's view, whose
		// orthographicSize is Screen.height / 2. For example, a height of 1280 puts them at -640
		// and 640. Screen.height is an int, so an odd height is rounded toward zero.
		ui.bottom_point_ref = Obj("bottom", hud, 0, -Screen.height / 2);
		var top = Obj("top", hud, 0, Screen.height / 2);
		// Both players share the same top point as their bound.
		rules.player1 = Player(hud, "white", true, rules, top);
		rules.player2 = Player(hud, "black", false, rules, top);
		// Every HUD button sends its message to the root, where Rules lives. The Save, Stats and
		// Home buttons start inactive.
		ui.undoButton = Button(hud, "Undo", root, "OnClickBackIngame");
		ui.settingsButton = Button(hud, "Menu", root, "OnClickMenu");
		ui.saveButton = Inactive(Button(hud, "Save", root, "OnSaveGame"));
		ui.statsButton = Inactive(Button(hud, "Stats", root, "onGotoStats"));
		ui.homeButton = Inactive(Button(hud, "Home", root, "onGotoHome"));
		ui.SavedMessage = Label(hud, "saved message", "Game saved").gameObject;
		ui.nomoveText = Label(hud, "no move", "No legal move: you pass");
		ui.goodJob = EndScreen(hud, "you win", "You win !", root);
		// Each end screen's eloManager gets only the label matching its outcome: won here, then
		// lost and draw below.
		ui.goodJob.points.gameObject.AddComponent<eloManager>().wonLabel = ui.goodJob.points;
		ui.badJob = EndScreen(hud, "you lose", "Lost !", root);
		ui.badJob.points.gameObject.AddComponent<eloManager>().lostLabel = ui.badJob.points;
		ui.nullJob = EndScreen(hud, "draw", "Draw !", root);
		ui.nullJob.points.gameObject.AddComponent<eloManager>().drawLabel = ui.nullJob.points;

		UICamera cam;
		// The confirm dialog is a panel on layer 10 with its own camera. It is filled first and
		// only then made inactive.
		var confirm = Panel("confirm dialog", root, 10, out cam).AddComponent<dialogQuit>();
		confirm.mycam = cam;
		confirm.gameObject.AddComponent<AdsShower>().adsIndex = 1;
		Label(confirm.gameObject, "confirm question", "Leave this game?");
		// These buttons target the dialog object itself, not the root.
		Button(confirm.gameObject, "stay", confirm.gameObject, "onCancel");
		Button(confirm.gameObject, "leave", confirm.gameObject, "onHome");
		ui.backConfirm = Inactive(confirm.gameObject);

		// The rate dialog follows the same pattern on layer 11.
		var rate = ui.rate = Panel("rate dialog", root, 11, out cam).AddComponent<dialogRate>();
		rate.mycam = cam;
		Label(rate.gameObject, "rate question", "Do you like Reversi 2? Rate it!");
		Button(rate.gameObject, "rate", rate.gameObject, "rate");
		Button(rate.gameObject, "later", rate.gameObject, "hide");
		Inactive(rate.gameObject);

		// The menu is open in the scene: Rules.Start hides it at once.
		var menu = ui.settingsScript = Sliding<SettingsScript>("menu", root, 9, main);
		menu.gameObject.AddComponent<AdsHider>();
		var m = ui.settings = menu.gameObject;
		// The pref keys and defaults are: legal moves off, sound and clock on. Changes go to the
		// root.
		Checkbox(m, "Legal moves", "showLegalMoves", root, "OnShowLegalMoves", false);
		Checkbox(m, "Sound", "OnSound", root, "OnSound", true);
		Checkbox(m, "Clock", "showTimer", root, "OnShowTimer", true);
		// Arguments after the pref key must come in sprite-name and value pairs. An odd count
		// makes Build.Selector read past the end of the array.
		Selector(m, "board texture", "OnChangeDamier", "board", "board_wood", wood, "board_green", green);
		// The values are the two atlas prefab objects, not their UIAtlas components.
		Selector(m, "piece set", "OnChangePieces", "pieces", "pieces_flat", flat, "pieces_3d", angled);
		Button(m, "Back", root, "OnClickBackUI");
		Button(m, "Statistics", root, "onGotoStats");
		Button(m, "Home", root, "onGotoHome");
		Button(m, "Moves", root, "onShowReplay");

		// This must come after piecePrefab is set, because the moves list keeps it.
		ui.replayObject = MovesList(root, rules.piecePrefab);
		// Runs last because it reads the main camera, the board, both players and the save
		// controls built above.
		Layout.InGame(rules, ui.SavedMessage, ui.saveButton);
	}

	static GameObject Disc(string name, UIAtlas atlas, GameObject angled)
	{
		var g = new GameObject(name);
		var p = g.AddComponent<Piece>();
		p.ui = g.AddComponent<UISprite>();
		p.ui.atlas = atlas;
		// Reads the UIAtlas that the caller has already added to the angled object.
		p.angledAtlas = angled.GetComponent<UIAtlas>();
		return Host.Prefab(g);
	}

	static PlayerScript Player(GameObject hud, string side, bool white, Rules rules, GameObject top)
	{
		var g = Obj(side + " player", hud);
		var p = g.AddComponent<PlayerScript>();
		p.white = white;
		p.rules = rules;
		p.bound = top;
		p.bg = g.AddComponent<UISprite>();
		p.name = Label(g, side + " name", "");
		// The score starts at 2, the disc count each side has at the start of Reversi.
		p.score = Label(g, side + " score", "2");
		p.label = Label(g, side + " clock", "");
		return p;
	}

	/// <summary>
	/// Builds an end screen. It has two sounds on inactive child objects, a New game button for the
	/// root, and a next level group whose difficulty selector reports its changes to itself.
	/// </summary>
	static GoodJobScript EndScreen(GameObject hud, string name, string title, GameObject root)
	{
		var g = Obj(name, hud);
		var j = g.AddComponent<GoodJobScript>();
		j.title = Label(g, name + " title", title);
		j.points = Label(g, name + " points", "");
		j.sound1 = Inactive(Obj(name + " sound", g));
		j.sound2 = Inactive(Obj(name + " time over sound", g));
		j.sound1.AddComponent<AudioSource>();
		j.sound2.AddComponent<AudioSource>();
		j.button = Button(g, "New game", root, "OnNewGame");
		j.difficulty = Obj("next level", g);
		// Difficulties alternates text key and value, so the selector gets seven levels, valued 0
		// to 6.
		TextSelector(j.difficulty, "new difficulty", "onChangeDifficulty", "difficulty", Difficulties);
		Button(j.difficulty, "Play again", root, "OnPlayNewDifficulty");
		return j;
	}

	static movsListScript MovesList(GameObject root, GameObject piecePrefab)
	{
		UICamera cam;
		// The moves panel is on layer 12 with its own camera. Obj passes layer 12 on to every
		// child created under it.
		var g = Panel("moves", root, 12, out cam);
		var m = g.AddComponent<movsListScript>();
		m.camera = cam;
		m.gameObjectTween = g;
		m.piecePrefab = piecePrefab;
		// The small board sits 200 above the panel's centre and is scaled to 320 square. The moves
		// list sits 200 below it.
		m.board = Obj("small board", g, 0, 200).AddComponent<UITexture>();
		m.board.transform.localScale = new Vector3(320, 320, 1);
		m.pannelPieces = Obj("replay", g);
		m.bg = Obj("moves background", g).AddComponent<UISprite>();
		m.movesContainer = Obj("moves container", g, 0, -200);
		m.spriteSelected = Obj("selection", m.movesContainer).AddComponent<UISlicedSprite>();
		m.anchorSelected = m.spriteSelected.gameObject.AddComponent<UIAnchor>();

		// The row has no parent, so Obj cannot give it a layer; layer 12 is set here instead, and
		// its labels and sprites inherit it.
		var row = new GameObject("move row") { layer = 12 };
		row.AddComponent<UIAnchor>();
		var ps = row.AddComponent<MovePresentationScript>();
		ps.counter = Label(row, "move number", "");
		ps.lbl1 = Label(row, "white move", "");
		ps.lbl2 = Label(row, "black move", "");
		ps.lbl1.gameObject.AddComponent<TextScale>();
		ps.lbl2.gameObject.AddComponent<TextScale>();
		ps.s1 = Obj("first disc", row).AddComponent<UISprite>();
		ps.s2 = Obj("second disc", row).AddComponent<UISprite>();
		m.movesModel = Host.Prefab(row);

		Button(g, "Close", root, "onHideReplay");
		// The navigation buttons send to the panel, where movsListScript lives. Close goes to the
		// root.
		Button(g, "First", g, "onFst");
		Button(g, "Previous", g, "onPrev");
		Button(g, "Next", g, "onNext");
		Button(g, "Last", g, "onLst");
		// The panel is returned already inactive.
		return Inactive(g).GetComponent<movsListScript>();
	}
}
