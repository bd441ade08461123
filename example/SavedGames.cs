// The saved games list (scene "sceneLoadGame") and the statistics (scene "stats") as their scene files held them.
using UnityEngine;
using static Build;

/// <summary>
/// Builds the saved games list and the statistics screen.
/// </summary>
static class SavedGames
{
	public static void LoadGame()
	{
		// The root names layer 8 because it has no parent. Its children inherit the layer and so
		// are seen by the one camera on that layer.
		var root = Obj("saved games", null, 0, 0, 8);
		Root(root);
		var ls = root.AddComponent<LoadingScript>();
		// thisCam and cameraLoadGame are the same camera.
		ls.thisCam = ls.cameraLoadGame = Cam(root, "camera", 8);
		var view = Obj("scroll view", root);
		view.AddComponent<UIPanel>();
		ls.dragPannel = view.AddComponent<UIDraggablePanel>();
		ls.loadGameParent = Obj("list", view, 0, 400);
		ls.scrollBar = Obj("scroll bar", root).AddComponent<UIScrollBar>();

		// The row template has no parent, so it sets layer 8 itself. Its collider and
		// UIButtonMessage send selectMe to the row itself.
		var row = new GameObject("saved game") { layer = 8 };
		row.AddComponent<BoxCollider>();
		var tap = row.AddComponent<UIButtonMessage>();
		tap.target = row;
		tap.functionName = "selectMe";
		row.AddComponent<UIAnchor>();
		var rs = row.AddComponent<ReplayScript>();
		rs.date = Label(row, "date", "");
		rs.difficulty = Label(row, "level", "");
		rs.background = Obj("background", row);
		rs.background.AddComponent<UISlicedSprite>();
		rs.background.transform.localScale = new Vector3(600, 120, 1);
		rs.board_go1 = Obj("mini board", row);
		rs.board_go1.AddComponent<UIAnchor>();
		rs.ChessBoard = Obj("mini board texture", rs.board_go1).AddComponent<UITexture>();
		// The mini board texture is 80 square inside the 600 by 120 row background.
		rs.ChessBoard.transform.localScale = new Vector3(80, 80, 1);
		rs.board_go2 = Obj("mini discs", rs.board_go1);
		var disc = new GameObject("mini disc");
		disc.AddComponent<UISprite>().atlas = Host.Prefab(new GameObject("mini atlas")).AddComponent<UIAtlas>();
		rs.piecePrefab = Host.Prefab(disc);
		// The row becomes the prefab from which the list is filled.
		ls.loadGameModele = Host.Prefab(row);

		ls.barre = Obj("bar", root);
		Button(ls.barre, "Load", root, "OnLoadGame");
		Button(ls.barre, "Erase", root, "OnErase");
		Button(ls.barre, "Home", root, "gotoHome");
		// The Load, Erase and Home bar starts inactive.
		Inactive(ls.barre);
		// The delete dialog is a panel on layer 9 whose camera is written straight into ls.delCam.
		// Unlike the bar, it is not made inactive here.
		ls.delgame = Panel("delete dialog", root, 9, out ls.delCam);
		Label(ls.delgame, "delete question", "Delete this game?");
		Button(ls.delgame, "delete", root, "OnDelete");
		Button(ls.delgame, "cancel", root, "OnCancelDelete");
		// Runs last because it reads thisCam and loadGameParent, both set above.
		Layout.LoadGame(ls, view);
	}

	public static void Stats()
	{
		var root = Obj("stats", null, 0, 0, 8);
		Root(root);
		var st = root.AddComponent<StatsScript>();
		var cam = Cam(root, "camera", 8);
		var totals = st.totalContainer = Obj("totals", root);
		st.totalScoreWin = Label(totals, "won", "");
		st.totalScoreLost = Label(totals, "lost", "");
		st.totalScoreDraw = Label(totals, "drawn", "");
		st.totalScoreWinPercent = Label(totals, "won %", "");
		st.totalScoreLostPercent = Label(totals, "lost %", "");
		st.totalScoreDrawPercent = Label(totals, "drawn %", "");
		var level = TextSelector(root, "difficulty", "onChangeDifficulty", "difficulty", Difficulties);
		UILabel today = null;
		// Lays out seven day columns at x = 300 - 100 × d. Day 0 is at 300, on the right, and day
		// 6 is at -300. All sit at y -300.
		for (int d = 0; d < 7; d++)
		{
			var g = Obj("day " + d, root, 300 - 100 * d, -300);
			var p = g.AddComponent<StatPart>();
			p.daysAgo = d;
			p.label = Label(g, "day " + d + " name", "");
			// Keeps the first label only, so today is day 0's label.
			today = today ?? p.label;
			p.box1 = Obj("day " + d + " won", g).AddComponent<UISprite>();
			p.box2 = Obj("day " + d + " drawn", g).AddComponent<UISprite>();
			p.box3 = Obj("day " + d + " lost", g).AddComponent<UISprite>();
			p.bg = Obj("day " + d + " background", g).AddComponent<UISprite>();
			p.bg.transform.localScale = new Vector3(60, 300, 1);
		}
		Layout.Stats(root, cam, level.label, today);
		var elo = Obj("elo", root).AddComponent<eloManager>();
		elo.currentLabel = Label(elo.gameObject, "elo points", "");
		elo.wonLabel = Label(elo.gameObject, "elo if won", "");
		elo.drawLabel = Label(elo.gameObject, "elo if drawn", "");
		elo.lostLabel = Label(elo.gameObject, "elo if lost", "");
		// The reset dialog has no panel or camera of its own. It stays on layer 8 under the root
		// camera.
		st.delgame = Obj("reset dialog", root);
		Label(st.delgame, "reset question", "Reset the statistics?");
		Button(st.delgame, "confirm reset", root, "OnDelete");
		Button(st.delgame, "cancel", root, "OnCancelDelete");
		Inactive(st.delgame);
		Button(root, "Back", root, "onBackButton");
		Button(root, "Reset", root, "onReset");
	}
}
