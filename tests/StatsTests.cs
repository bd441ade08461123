/*
 * Checks the statistics screen and the Elo rating. Three one-player games are ended from arranged
 * positions, then the screen's per-difficulty counts, percentages, today's bar, reset and escape
 * are read back, and the rating after one game is checked for each result at two computer levels.
 */
using UnityEngine;
using Xunit;

public class StatsTests
{
	/// <summary>
	/// Arranges discs only on the last row, with lastRow deciding the outcome, and taps the
	/// top-left square to play it out.
	/// </summary>
	static void Finish(Session s, string lastRow)
	{
		GameTests.Arrange(true, "........", "........", "........", "........", "........", "........", "........", lastRow);
		s.Run("click board " + Session.Square(0, 0));
	}

	[Fact]
	public void TheScreenShowsCountsPercentagesTodaysBarAndEloPerDifficulty()
	{
		using (var s = new Session())
		{
			GameTests.OnePlayer(s);
			Finish(s, ".BW.....");
			s.Run("click Play again");
			Finish(s, ".BW..BBB");
			// The third game is one difficulty higher, so Beginner shows only its loss while Child
			// keeps the win and the draw.
			s.Run("click new difficulty right", "click Play again");
			Finish(s, ".BW.BBBB");
			s.Run("click Stats");
			Assert.Equal("stats", Host.scene);
			string screen = s.Show();
			Assert.Contains("label difficulty value: Beginner", screen);
			Assert.Contains("label lost: 1", screen);
			Assert.Contains("label lost %: 100%", screen);
			Assert.Contains("label elo points: " + eloManager.eloPoint() + " points", screen);
			s.Run("click difficulty left");
			screen = s.Show();
			Assert.Contains("label won: 1", screen);
			Assert.Contains("label drawn: 1", screen);
			Assert.Contains("label lost: 0", screen);
			Assert.Contains("label won %: 50%", screen);
			Assert.Contains("label drawn %: 50%", screen);
			var today = Session.Find<StatPart>();
			Assert.Equal(0, today.daysAgo);
			// Today's bar matches Child's counts: one won, one drawn, none lost.
			Assert.Equal(new[] { 1, 1, 0 }, new[] { today.value_1, today.value_2, today.value_3 });
			s.Run("click difficulty right", "click difficulty right");
			// Two steps right reaches a difficulty with no games, so no won label is shown.
			Assert.DoesNotContain("label won", s.Show());
			s.Run("click Reset", "click confirm reset", "click difficulty left", "click difficulty left");
			Assert.DoesNotContain("label won", s.Show());
			// After the reset neither difficulty lists games, and the rating reads 1199.
			Assert.Contains("label elo points: 1199 points", s.Show());
			s.Run("key escape");
			Assert.Equal("home", Host.scene);
			GameTests.OnePlayer(s);
			// Starting a game after the reset makes the stored game count 1.
			Assert.Equal(1, PlayerPrefs.GetInt("EloNgame"));
			Assert.Empty(s.Errors());
		}
	}

	[Theory]
	[InlineData(0, "won", 1201)]
	[InlineData(0, "draw", 1187)]
	[InlineData(0, "lost", 1172)]
	[InlineData(6, "won", 1226)]
	[InlineData(6, "draw", 1211)]
	[InlineData(6, "lost", 1197)]
	public void EloMovesByTheLevelsDifferenceAndTheResult(int level, string result, int points)
	{
		using (var s = new Session())
		{
			// Each case resets, starts one game rated at the level's Elo and records a win, a draw
			// or nothing for a loss; every result at level 6 gains more than at level 0.
			eloManager.reset();
			eloManager.startGame(eloManager.eloofIA(level));
			if (result == "won") eloManager.won();
			if (result == "draw") eloManager.draw();
			Assert.Equal(points, eloManager.eloPoint());
		}
	}
}
