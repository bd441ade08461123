/*
 * Drives whole games through a Session: commands go in as text lines, the screen comes back as
 * Show's text, and the tests check Rules state, statistics, rating and the log. OnePlayer and
 * TwoPlayers walk from home into the game. Arrange swaps the opening discs for a diagram, and
 * Board prints dataBoard in the same orientation, so expected boards read like diagrams, row 7
 * first.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Relies on the one-player panel's defaults; the Rules returned is the one in the freshly
	/// loaded ingame scene.
	/// </summary>
	public static Rules OnePlayer(Session s)
	{
		s.Run("click One Player", "click Play");
		Assert.Equal("ingame", Host.scene);
		return Session.Find<Rules>();
	}

	/// <summary>
	/// Setup commands run on the two-player panel before Play, e.g. clock selector steps.
	/// </summary>
	public static Rules TwoPlayers(Session s, params string[] setup)
	{
		s.Run("click Two Players");
		s.Run(setup);
		s.Run("click Play");
		Assert.Equal("ingame", Host.scene);
		return Session.Find<Rules>();
	}

	/// <summary>Replaces the discs by a diagram: rows from the top (row 7) down, W white, B black, '.' empty.</summary>
	public static Rules Arrange(bool whiteToPlay, params string[] rows)
	{
		var r = Session.Find<Rules>();
		// Old discs are destroyed and li emptied first, so counts and scores come only from the
		// diagram.
		foreach (var p in r.li) Object.Destroy(p.gameObject);
		r.li.Clear();
		// GetMethod returns null when no such private instance method exists, and Invoke on it
		// then throws.
		var addPawn = typeof(Rules).GetMethod("addPawn", BindingFlags.NonPublic | BindingFlags.Instance);
		for (int y = 0; y < 8; y++)
			for (int x = 0; x < 8; x++)
			{
				// rows[0] is the top row, y 7: a diagram starting "W......." puts white at (0, 7).
				char c = rows[7 - y][x];
				if (c != '.') addPawn.Invoke(r, new object[] { x, y, c == 'W' ? Piece.Color.White : Piece.Color.Black });
			}
		r.reset();
		r.WhiteToPlay = whiteToPlay;
		return r;
	}

	static string Board(Rules r)
	{
		// Rows run from y 7 down to y 0, so start has black at (3,4) and (4,3), white at (4,4) and
		// (3,3).
		return string.Join("/", Enumerable.Range(0, 8).Select(y => string.Concat(Enumerable.Range(0, 8).Select(x =>
			r.dataBoard[x][7 - y] == null ? '.' : r.dataBoard[x][7 - y].color == Piece.Color.White ? 'W' : 'B'))));
	}

	const string start = "......../......../......../...BW.../...WB.../......../......../........";

	[Fact]
	public void TapPlaysALegalMoveAndTheComputerAnswers()
	{
		using (var s = new Session())
		{
			var r = OnePlayer(s);
			// White at (3,5) flanks (3,4) against (3,3), making 4-1; the computer's reply leaves
			// 3-3 with six discs and White to move again.
			s.Run("click board " + Session.Square(3, 5));
			string screen = s.Show();
			Assert.Contains("disc game/White 3-5", screen);
			Assert.Contains("label white score: 3", screen);
			Assert.Contains("label black score: 3", screen);
			Assert.Equal(6, r.li.Count);
			Assert.True(r.WhiteToPlay);
			Assert.Empty(s.Errors());
		}
	}

	[Fact]
	public void AGameAgainstTheComputerIsPlayedToItsEndWithTheHints()
	{
		using (var s = new Session())
		{
			OnePlayer(s);
			s.Run("click Menu", "click Legal moves", "click Back");
			string screen = s.Show();
			// The loop gives up after sixty rounds; a round with no white hint only waits, for the
			// computer's turn or a pass.
			for (int turn = 0; turn < 60 && !screen.Contains("button Play again"); turn++)
			{
				var hint = screen.Split('\n').FirstOrDefault(l => l.StartsWith("disc hints/White "));
				if (hint == null) s.Run("wait 3");
				else
				{
					var square = hint.Substring("disc hints/White ".Length).Split('-');
					s.Run("click board " + Session.Square(int.Parse(square[0]), int.Parse(square[1])));
				}
				screen = s.Show();
			}
			var r = Session.Find<Rules>();
			int white = r.score(true), black = r.score(false);
			string title = white > black ? "you win" : white < black ? "you lose" : "draw";
			Assert.Contains("label " + title + " title", screen);
			Assert.Equal(1, StatPart.nbgames());
			Assert.Equal(white > black ? 1 : 0, StatPart.nbwon());
			Assert.Empty(s.Errors());
		}
	}

	[Fact]
	public void CapturesGoInAllEightDirectionsAndStopAtAnEmptySquareOrTheEdge()
	{
		using (var s = new Session())
		{
			TwoPlayers(s);
			// (3,3) is ringed by black in all eight directions, each line closed by white two
			// squares out, so all eight black discs turn.
			var r = Arrange(true,
				"........",
				"........",
				".W.W.W..",
				"..BBB...",
				".WB.BW..",
				"..BBB...",
				".W.W.W..",
				"........");
			s.Run("click board " + Session.Square(3, 3));
			Assert.Equal("......../......../.W.W.W../..WWW.../.WWWWW../..WWW.../.W.W.W../........", Board(r));
			s.Run("click New game");

			// From (3,3) only the upward line is closed by white; the leftward line runs into the
			// edge and the rightward one into the empty (5,3), so only (3,4) turns.
			r = Arrange(true,
				"........",
				"........",
				"...W....",
				"...B....",
				"BBB.B.W.",
				"........",
				"........",
				"B.......");
			s.Run("click board " + Session.Square(3, 3));
			Assert.Equal("......../......../...W..../...W..../BBBWB.W./......../......../B.......", Board(r));
		}
	}

	[Fact]
	public void TapsOnAnOccupiedSquareOffTheBoardOrCapturingNothingChangeNothing()
	{
		using (var s = new Session())
		{
			var r = TwoPlayers(s);
			// (3,3) holds white, 45 1250 falls outside the board, and the empty corner (0,0)
			// flanks nothing.
			s.Run("click board " + Session.Square(3, 3), "click board 45 1250", "click board " + Session.Square(0, 0));
			Assert.Equal(start, Board(r));
			Assert.True(r.WhiteToPlay);
			Assert.DoesNotContain("button Undo", s.Show());
		}
	}

	[Fact]
	public void ASideWithNoMoveIsSkippedAndTheTurnStays()
	{
		using (var s = new Session())
		{
			var r = TwoPlayers(s);
			// White's move at (0,5) turns (0,6), leaving black only (7,1), which has no flanking
			// move, so the turn comes back to White at four discs.
			Arrange(true, "W.......", "B.......", "........", "........", "........", "........", ".......B", ".......W");
			s.Run("click board " + Session.Square(0, 5));
			Assert.True(r.WhiteToPlay);
			Assert.Equal(4, r.score(true));
			Assert.DoesNotContain("label no move", s.Show());
		}
	}

	[Fact]
	public void WhenThePlayerMustPassTheNoticeShowsAndTheComputerPlaysOnToALoss()
	{
		using (var s = new Session())
		{
			var r = OnePlayer(s);
			Arrange(false, "B.......", "W.......", "........", "........", "........", "........", ".......W", ".......B");
			// The tap goes straight to the board's OnClick, past Click's camera check; it places
			// no disc at once, and frames then run until the computer moves.
			UICamera.lastTouchPosition = new Vector2(45, 775);
			r.board.SendMessage("OnClick");
			Assert.Equal(4, r.li.Count);
			for (int i = 0; i < 300 && r.li.Count == 4; i++) Host.Frame();
			Assert.False(r.WhiteToPlay);
			Assert.Contains("label no move", s.Show());
			s.Run("wait 4");
			Assert.Contains("label you lose title: Lost !", s.Show());
			// Both result tests take 1199 as a fresh session's rating before its first game; the
			// label shows the signed change.
			Assert.True(eloManager.eloPoint() < 1199);
			Assert.Contains("label you lose points: " + (eloManager.eloPoint() - 1199) + " points", s.Show());
			Assert.Equal(1, StatPart.nbgames());
			Assert.Equal(0, StatPart.nbwon() + StatPart.nbdraw());
		}
	}

	[Fact]
	public void WinsAndDrawsOpenTheirScreensAndTheThirdWinAsksForARating()
	{
		using (var s = new Session())
		{
			OnePlayer(s);
			// White at (0,0) turns (1,0), making 3-3 with no move left for either side: a draw.
			Arrange(true, ".....BBB", "........", "........", "........", "........", "........", "........", ".BW.....");
			s.Run("click board " + Session.Square(0, 0));
			Assert.Contains("label draw title: Draw !", s.Show());
			Assert.Contains("label draw points: -12 points", s.Show());
			Assert.Equal(1199 - 12, eloManager.eloPoint());
			Assert.Equal(1, StatPart.nbdraw());
			for (int win = 1; win <= 3; win++)
			{
				int before = eloManager.eloPoint();
				// Stepping the difficulty once on the end screen carries into every later game,
				// whose computer shows as Beginner.
				if (win == 1) s.Run("click new difficulty right");
				s.Run("click Play again");
				Assert.Equal(start, Board(Session.Find<Rules>()));
				Assert.Contains("label black name: Beginner", s.Show());
				Arrange(true, "........", "........", "........", "........", "........", "........", "........", ".BW.....");
				s.Run("click board " + Session.Square(0, 0));
				string screen = s.Show();
				Assert.Contains("label you win title: You win !", screen);
				Assert.Contains("label you win points: +" + (eloManager.eloPoint() - before) + " points", screen);
				Assert.True(eloManager.eloPoint() > before);
				// The rating question appears with the third win only.
				Assert.Equal(win == 3, screen.Contains("label rate question"));
			}
			Assert.Equal(3, StatPart.nbwon());
			s.Run("click rate");
			Assert.True(s.Logged("OpenURL https://play.google.com/store/apps/details?id=com.renrivan.game.Reversi2"));
			Assert.DoesNotContain("label rate question", s.Show());
		}
	}

	[Fact]
	public void UndoTakesBackTheMoveAndTheComputersReply()
	{
		using (var s = new Session())
		{
			var r = OnePlayer(s);
			// Undo takes back both the player's move and the computer's reply, returning to the
			// start position.
			s.Run("click board " + Session.Square(3, 5));
			Assert.Equal(6, r.li.Count);
			s.Run("click Undo");
			Assert.Equal(start, Board(r));
			Assert.True(r.WhiteToPlay);
			Assert.Contains("label white score: 2", s.Show());
		}
	}

	[Fact]
	public void LegalMovesAreShownAndHidden()
	{
		using (var s = new Session())
		{
			OnePlayer(s);
			s.Run("click Menu", "click Legal moves");
			// White has four legal moves in the opening position.
			Assert.Equal(4, s.Show().Split('\n').Count(l => l.StartsWith("disc hints/White")));
			s.Run("click Legal moves");
			Assert.DoesNotContain("disc hints/", s.Show());
		}
	}

	[Fact]
	public void ClocksGainTheTimePerMovePauseInTheMenuAndEndTheGameWhenOut()
	{
		using (var s = new Session())
		{
			// One step right sets 60 seconds a game and 2 seconds a move.
			var r = TwoPlayers(s, "click game clock right", "click time per move right");
			Assert.Equal(60, PlayerScript.initialTime);
			Assert.Equal(2, PlayerScript.timeAddon);
			s.Run("click board " + Session.Square(3, 5));
			Assert.InRange(r.player1.remaining, 59f, 60f);
			// Black's clock runs from White's move; if the menu's 30 seconds counted, Black's 60
			// would run out before the next check.
			s.Run("click Menu", "wait 30", "click Back", "wait 30");
			Assert.DoesNotContain("Time Over", s.Show());
			s.Run("wait 30");
			// Thirty more seconds take Black past 60, so White wins on time.
			Assert.Contains("label you win title: Whites Wins !\\n(Time Over)", s.Show());
		}
	}

	[Fact]
	public void TheMenuSetsSoundClockBoardAndPieces()
	{
		using (var s = new Session())
		{
			var r = OnePlayer(s);
			s.Run("click Menu");
			string menu = s.Show();
			// The in-game menu lists its controls in this order and has no difficulty selector.
			Assert.Contains("selector piece set: pieces_flat\nbutton piece set left\nbutton piece set right\nbutton Back\nbutton Statistics\nbutton Home\nbutton Moves\n", menu);
			Assert.DoesNotContain("difficulty", menu);
			s.Run("click Sound", "click Clock", "click board texture right", "click piece set right");
			Assert.Equal(0f, AudioListener.volume);
			Assert.DoesNotContain("label white clock", s.Show());
			Assert.Equal("green", r.board.mainTexture.name);
			Assert.Equal("3D pieces", r.PiecesPack.replacement.name);
			Assert.Empty(s.Errors());
		}
	}

	[Fact]
	public void TheMenuLeadsToStatisticsAndHomeWithAConfirmation()
	{
		using (var s = new Session())
		{
			OnePlayer(s);
			s.Run("click Menu", "click Home");
			Assert.Contains("label confirm question", s.Show());
			s.Run("click stay");
			Assert.DoesNotContain("label confirm question", s.Show());
			// The back key in the game opens the same confirmation.
			s.Run("key escape");
			Assert.Contains("label confirm question", s.Show());
			s.Run("click leave");
			Assert.Equal("home", Host.scene);
			// In the menu the back key closes it, so Menu is tapped again.
			s.Run("click One Player", "click Play", "click Menu", "key escape", "click Menu", "click Statistics");
			Assert.Equal("stats", Host.scene);
		}
	}

	[Fact]
	public void SaveWritesTheGameAndSaysSo()
	{
		using (var s = new Session())
		{
			OnePlayer(s);
			s.Run("click board " + Session.Square(3, 5), "click Save");
			Assert.Contains("label saved message: Game saved", s.Show());
			Assert.Equal(1, SavedGame.nai());
			var saved = new SavedGame(0);
			Assert.Equal(2, saved.moves.Count);
			Assert.Equal(Piece.Color.White, saved.piecesColors[3][5]);
		}
	}

	[Fact]
	public void TheMovesListStepsFromTheFirstMoveToTheLast()
	{
		using (var s = new Session())
		{
			OnePlayer(s);
			s.Run("click board " + Session.Square(3, 5), "click Menu", "click Moves");
			string screen = s.Show();
			Assert.Contains("label move number: 1", screen);
			Assert.Contains("label move 1 d6: d6", screen);
			Assert.Equal(5, screen.Split('\n').Count(l => l.StartsWith("disc replay/")));
			s.Run("click Last");
			Assert.Equal(6, s.Show().Split('\n').Count(l => l.StartsWith("disc replay/")));
			s.Run("click First");
			Assert.Equal(5, s.Show().Split('\n').Count(l => l.StartsWith("disc replay/")));
			s.Run("click Next", "click Close");
			Assert.DoesNotContain("disc replay/", s.Show());
			Assert.Empty(s.Errors());
		}
	}
}
