/*
 * Covers saved games end to end: games saved through the screens or written directly by Saved are
 * listed and loaded per mode after a restart, read back field by field, and deleted with later
 * files moved down and counters lowered. The last test checks that an unfinished game is offered
 * after a restart and can be dismissed. Each test uses a new Session, so it starts with its own
 * empty data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SavedGameTests
{
	/// <summary>
	/// Saves the current game, then goes home through the menu and confirms leaving.
	/// </summary>
	static void Leave(Session s)
	{
		s.Run("click Save", "click Menu", "click Home", "click leave");
	}

	/// <summary>
	/// Writes a one-move game with a white disc at column 3, row 5 on an otherwise empty board,
	/// calling incrUID before save; aiLvl and pvp let tests tell the games apart.
	/// </summary>
	static SavedGame Saved(int aiLvl, bool pvp)
	{
		var g = new SavedGame { moves = new List<Move> { new Move(null, 3, 5, 0, Piece.Color.White) }, aiLvl = aiLvl, pvp = pvp, date = DateTime.Now.ToBinary() };
		g.piecesColors = Enumerable.Range(0, 8).Select(x => new Piece.Color[8]).ToArray();
		g.piecesColors[3][5] = Piece.Color.White;
		g.incrUID();
		g.save();
		return g;
	}

	/// <summary>
	/// Counts the lines in Show's text that start with "button saved game", one per listed row.
	/// </summary>
	static int Rows(string screen) { return screen.Split('\n').Count(l => l.StartsWith("button saved game")); }

	[Fact]
	public void SavedGamesAreListedByModeAndOneIsLoadedAfterARestart()
	{
		using (var s = new Session())
		{
			GameTests.OnePlayer(s);
			s.Run("click board " + Session.Square(3, 5));
			Leave(s);
			// A second one-player game, one difficulty step higher, so the list shows both Child
			// and Beginner.
			s.Run("click One Player", "click New game", "click difficulty right", "click Play", "click board " + Session.Square(3, 5));
			Leave(s);
			GameTests.TwoPlayers(s);
			s.Run("click board " + Session.Square(3, 5));
			Leave(s);
			s.Restart();
			s.Run("click One Player", "click Load");
			string screen = s.Show();
			// Three games were saved, but one is two-player, so the one-player list shows two
			// rows.
			Assert.Equal(2, Rows(screen));
			Assert.Contains("label level: Child", screen);
			Assert.Contains("label level#2: Beginner", screen);
			Assert.Contains("label date: " + DateTime.Now.ToShortDateString(), screen);
			var rows = Host.Objects().Select(g => g.GetComponent<ReplayScript>()).Where(r => r != null && r.gameObject.activeInHierarchy).ToList();
			Assert.All(rows, r => Assert.Equal(6, r.board_go2.transform.GetComponentsInChildren<UISprite>().Length));
			// The second row is the Beginner game; loading it sets difficulty 1, has the computer
			// play black and restores 6 pieces.
			s.Run("click saved game(Clone)#2", "click Load");
			var rules = Session.Find<Rules>();
			Assert.Equal(1, Rules.difficulty);
			Assert.True(Rules.AIPlayBlack && !Rules.AIPlayWhite);
			Assert.Equal(6, rules.li.Count);
			Assert.Contains("button Undo", s.Show());
			Assert.Empty(s.Errors());
		}
	}

	[Fact]
	public void ALoadedTwoPlayerGameKeepsItsClocks()
	{
		using (var s = new Session())
		{
			GameTests.TwoPlayers(s, "click game clock right");
			s.Run("click board " + Session.Square(3, 5), "wait 10");
			Leave(s);
			// Reads uid 0 straight from its file; after one move and a 10-second wait, white's
			// saved time lies between 55 and 58.
			var saved = new SavedGame(0);
			Assert.InRange(saved.timeWhite, 55f, 58f);
			s.Restart();
			s.Run("click Two Players", "click Load", "click saved game(Clone)");
			// Time at the load click, so black's clock can be checked against the seconds spent
			// since loading.
			float loading = Time.time;
			s.Run("click Load", "wait 5");
			Assert.False(Session.Find<Rules>().WhiteToPlay);
			string screen = s.Show();
			Assert.Contains("label white clock: " + txtFormat.timerMinutes(saved.timeWhite), screen);
			string black = screen.Split('\n').Single(l => l.StartsWith("label black clock: 00:"));
			// The last two characters are black's seconds; they must equal the saved black time
			// minus the time since loading, within one second.
			Assert.InRange(int.Parse(black.Substring(black.Length - 2)), saved.timeBlack - (Time.time - loading) - 1, saved.timeBlack - (Time.time - loading) + 1);
		}
	}

	[Fact]
	public void ASavedGameReadsBackAsItWasSaved()
	{
		using (var s = new Session())
		{
			var g = Saved(4, false);
			// Fields changed after Saved and written again, so the read-back checks the
			// overwritten file.
			g.timeWhite = 12.5f;
			g.playedWhite = true;
			g.save();
			var read = new SavedGame(g.uid);
			Assert.Equal(new[] { 3, 5 }, new[] { read.moves[0].x, read.moves[0].y });
			Assert.Equal(4, read.aiLvl);
			Assert.Equal(12.5f, read.timeWhite);
			Assert.True(read.playedWhite);
			Assert.False(read.pvp);
			Assert.Equal(g.date, read.date);
			Assert.Equal(Piece.Color.White, read.piecesColors[3][5]);
			Assert.Equal(Piece.Color.None, read.piecesColors[0][0]);
		}
	}

	[Fact]
	public void DeletingMovesTheLaterFilesDownAndLowersTheCounters()
	{
		using (var s = new Session())
		{
			Saved(0, false);
			Saved(1, true);
			Saved(2, false);
			var replay = new GameObject("row").AddComponent<ReplayScript>();
			replay.game = new SavedGame(0);
			// Deleting uid 0 of three: the count falls to 2, the ai and pvp counts to 1 each, the
			// pvp game moves to uid 0, the level 2 game to uid 1, and file 2 is gone.
			SavedGame.delete(replay);
			Assert.Equal(2, SavedGame.globalUid());
			Assert.Equal(1, SavedGame.nai());
			Assert.Equal(1, SavedGame.npvp());
			Assert.True(new SavedGame(0).pvp);
			Assert.Equal(2, new SavedGame(1).aiLvl);
			Assert.False(File.Exists(Path.Combine(s.dir, "checkers_data_2.bin")));
		}
	}

	[Fact]
	public void DeletingTwoGamesInOneVisitRemovesExactlyThoseAndTheLastReturnsHome()
	{
		using (var s = new Session())
		{
			Saved(0, false);
			Saved(1, false);
			Saved(2, false);
			s.Run("click One Player", "click Load", "click saved game(Clone)", "click Erase");
			Assert.Contains("label delete question", s.Show());
			// Erase only asks; delete confirms. Two games go in this one visit.
			s.Run("click delete", "click saved game(Clone)", "click Erase", "click delete");
			Assert.Equal(1, Rows(s.Show()));
			// Only the level 2 game is left, now at uid 0, and its row reads Easy.
			Assert.Contains("label level: Easy", s.Show());
			Assert.Equal(2, new SavedGame(0).aiLvl);
			s.Run("click saved game(Clone)", "click Erase", "click cancel");
			// Cancel keeps the game.
			Assert.Equal(1, SavedGame.nai());
			// the row is still selected: a first tap unselects it
			s.Run("click saved game(Clone)", "click saved game(Clone)", "click Erase", "click delete");
			// Deleting the last game returns to the home scene and the uid counter drops to 0.
			Assert.Equal("home", Host.scene);
			Assert.Equal(0, SavedGame.globalUid());
		}
	}

	/// <summary>The computer's native AI reads the player's discs in me and its own in other.</summary>
	static void AssertMasks(Rules r)
	{
		// Each disc sets bit caseX + caseY * 8, so column 3, row 5 is bit 43; a disc is the
		// player's when it is white and the computer plays black, or black and the computer does
		// not.
		ulong player = 0, computer = 0;
		foreach (var p in r.li)
			if ((p.color == Piece.Color.White) == Rules.AIPlayBlack) player |= 1UL << (p.caseX + p.caseY * 8);
			else computer |= 1UL << (p.caseX + p.caseY * 8);
		Assert.Equal(player, r.me);
		Assert.Equal(computer, r.other);
	}

	[Fact]
	public void AGamePlayedAsBlackIsLoadedAndContinuedWithEachSidesDiscsInItsMask()
	{
		using (var s = new Session())
		{
			Saved(0, false);
			s.Run("click One Player", "click Load", "click saved game(Clone)", "click Load");
			// Saved wrote a white disc, so the player is black; the masks are checked after
			// loading and again after continuing from a restart.
			Assert.True(Rules.AIPlayWhite);
			AssertMasks(Session.Find<Rules>());
			s.Run("click board " + Session.Square(4, 5));
			s.Restart();
			s.Run("click continue");
			Assert.True(Rules.AIPlayWhite);
			AssertMasks(Session.Find<Rules>());
		}
	}

	[Fact]
	public void AnUnfinishedGameIsOfferedAgainAfterARestartAndCanBeDismissed()
	{
		using (var s = new Session())
		{
			GameTests.OnePlayer(s);
			s.Run("click board " + Session.Square(3, 5));
			s.Restart();
			Assert.Contains("label continue question", s.Show());
			// While the continue question is shown, the menu button cannot be tapped.
			Assert.Contains("One Player cannot be tapped", s.Run("click One Player"));
			s.Run("click continue");
			var rules = Session.Find<Rules>();
			Assert.Equal(6, rules.li.Count);
			Assert.True(rules.WhiteToPlay);
			s.Restart();
			s.Run("click dismiss");
			Assert.DoesNotContain("label continue question", s.Show());
			// After dismissing, a new one-player game starts with the 4 opening discs.
			Assert.Equal(4, GameTests.OnePlayer(s).li.Count);
			GameTests.Arrange(true, "........", "........", "........", "........", "........", "........", "........", ".BW.....");
			// After these taps on the arranged position, no continue question appears on the next
			// restart.
			s.Run("click board " + Session.Square(0, 0), "click board " + Session.Square(3, 5));
			s.Restart();
			Assert.DoesNotContain("label continue question", s.Show());
		}
	}
}
