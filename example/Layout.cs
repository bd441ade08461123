// The layout and animation helpers that the scenes attach: text fitting, sizing to the screen, fades, wobble,
// slides and platform filters, on objects of their own or on the scenes' objects.
using UnityEngine;
using static Build;

static class Layout
{
	/// <summary>
	/// Adds the home screen's effects. It moves the extras under one bar and then attaches
	/// components to objects found by name in Host.Objects, so renaming a button in Scenes.Home
	/// stops it getting its component here.
	/// </summary>
	public static void Home(GameObject root, UICamera cam, UILabel title, UILabel welcome, GameObject[] extras)
	{
		root.AddComponent<uiroot2>().minWidth = Screen.width;
		var logo = Obj("logo", root, 0, 400);
		var sprite = logo.AddComponent<UISprite>();
		var grow = logo.AddComponent<animScript>();
		grow.ObjectSized = sprite;
		grow.camera = cam;
		grow.lenAnim = 1;
		logo.AddComponent<ColorTranslate>();
		var disc = logo.AddComponent<PieceSprite>();
		disc.ui = sprite;
		disc.color_ = Piece.Color.White;
		title.gameObject.AddComponent<BoxCollider>();
		title.gameObject.AddComponent<textCollide>();
		// The shadow label is given the title label.
		Label(root, "title shadow", "").gameObject.AddComponent<LabelShadow>().label = title;
		welcome.gameObject.AddComponent<AlphaScript>().timeAnim = 1;
		welcome.gameObject.AddComponent<textMaxWidthPercent>().w = .8f;
		welcome.gameObject.AddComponent<BoxCollider>();
		welcome.gameObject.AddComponent<autodisableCollider>();
		var tip = Label(root, "tip", "Tap One Player to play against the computer").gameObject.AddComponent<topHide>();
		tip.duration = 5;
		tip.scale = tip.transform;
		// The bar sits 560 below the root's centre.
		var bar = Obj("extras", root, 0, -560);
		bar.AddComponent<alignXAnchors>();
		foreach (var g in extras)
		{
			// Setting transform.parent keeps each object's world position; only its parent
			// changes.
			g.transform.parent = bar.transform;
			g.AddComponent<UIAnchor>();
		}
		var ads = root.AddComponent<AdsSize>();
		ads.audessus = bar;
		ads.camera = ads.clipCamera = cam;
		// The names must match those in Scenes.Home exactly. "Other games" gets two components,
		// and only "Play services" reaches the platform setup below.
		foreach (var g in Host.Objects())
		{
			if (g.name == "One Player") g.AddComponent<Check>();
			if (g.name == "Other games") g.AddComponent<exempleEditor>().k = spritekind.Bar;
			if (g.name == "Other games") g.AddComponent<UISprite>();
			// The three flags are given as they stand.
			if (g.name == "App of the day") g.AddComponent<AvailableOnPlatform>().available = new[] { true, true, false };
			if (g.name != "Play services") continue;
			var platforms = g.AddComponent<EnableAndroid>();
			platforms.plateforme1 = RuntimePlatform.WindowsEditor;
			platforms.plateforme2 = RuntimePlatform.Android;
			platforms.disableAmazon = true;
		}
	}

	/// <summary>
	/// Frames the board. The left border's x is -Screen.width / 2 - 10; for example, 720 gives
	/// -370. Its scale is 10 wide and one screen width tall, the board's own height.
	/// </summary>
	public static void InGame(Rules rules, GameObject savedMessage, GameObject saveButton)
	{
		var frame = Obj("board frame", rules.mainCamera.gameObject);
		var fill = frame.AddComponent<FillWithMargin>();
		fill.board = rules.board;
		fill.borderLeft = Obj("board border", frame, -Screen.width / 2 - 10).AddComponent<UITexture>();
		fill.borderLeft.transform.localScale = new Vector3(10, Screen.width, 1);
		savedMessage.AddComponent<sameposition>().g = saveButton;
		// Each player gets its own disc sprite. The same UISprite is stored in both PieceSprite.ui
		// and PlayerScript.sprite.
		foreach (var p in new[] { rules.player1, rules.player2 })
		{
			// The object is named from the player's name label. That label is set to empty in
			// InGame.Player, so the result is " disc" unless something changes the label first.
			var disc = Obj(p.name.text + " disc", p.gameObject).AddComponent<PieceSprite>();
			disc.ui = p.sprite = disc.gameObject.AddComponent<UISprite>();
			disc.color_ = p.white ? Piece.Color.White : Piece.Color.Black;
		}
	}

	public static void LoadGame(LoadingScript ls, GameObject view)
	{
		// The header and footer are colliders one screen width wide and 80 tall, 600 above and 600
		// below the centre. The loading camera is clipped between them.
		var header = Obj("header", ls.gameObject, 0, 600).AddComponent<BoxCollider>();
		header.size = new Vector3(Screen.width, 80, 1);
		var footer = Obj("footer", ls.gameObject, 0, -600).AddComponent<BoxCollider>();
		footer.size = new Vector3(Screen.width, 80, 1);
		var clip = ls.thisCam.gameObject.AddComponent<CameraClipBetween>();
		clip.cameraRenderTop = clip.cameraRenderBottom = ls.thisCam;
		clip.top = header;
		clip.bottom = footer;
		// The scroll view is clipped to the band from 10% to 90% of the camera's height.
		var percent = view.AddComponent<clipPercent>();
		percent.cam = ls.thisCam;
		percent.top = .9f;
		percent.bottom = .1f;
		percent.right = 1;
		view.AddComponent<nocollidewhenmove>().g = ls.loadGameParent;
		view.AddComponent<BoxCollider>();
		// The view's collider is matched to the header collider.
		view.AddComponent<collidLike>().otherCollider = header;
	}

	/// <summary>
	/// Sizes the chart between the difficulty label, as its top, and day 0's label, as its bottom.
	/// </summary>
	public static void Stats(GameObject root, UICamera cam, UILabel top, UILabel bottom)
	{
		var trophy = Obj("trophy", root, 0, 500);
		trophy.AddComponent<UISprite>();
		trophy.AddComponent<proportions>();
		var chart = Obj("chart", root);
		var size = chart.AddComponent<SpriteSizeBetween1>();
		size.sprite = chart.AddComponent<UISprite>();
		size.cameraRender = cam;
		size.top = top;
		size.bottom = bottom;
	}
}
