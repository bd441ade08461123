/*
 * Checks the home scene and its panels through a Session: each test starts on home, sends taps and
 * back-key presses as command lines, then reads the screen text, the log of plug-in calls and
 * static settings. After Restart, sound and difficulty are checked again, so those preferences
 * must outlast it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
	[Fact]
	public void StartLoadsHomeTracksAndAppliesTheSavedSound()
	{
		using (var s = new Session())
		{
			Assert.Equal("home", Host.scene);
			// Launch alone logs the home tracking, the promo and the A/B group tracking.
			Assert.True(s.Logged("track /YAR_version_1/Home"));
			Assert.True(s.Logged("showPromo"));
			Assert.True(s.Logged("track ABTesting/group"));
			Assert.True(AndroidPlugin.GameServices.isSignedIn());
			s.Run("click Settings", "click Sound");
			Assert.Equal(0f, AudioListener.volume);
			// A stored group of 0 must be reused after the restart rather than drawn again.
			PlayerPrefs.SetInt("abtesting_group", 0); // the group an earlier launch drew
			PlayerPrefs.Save();
			s.Restart();
			Assert.Equal(0f, AudioListener.volume);
			var ab = Session.Find<ABTesting>();
			Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(0, ab.group));
			Assert.Single(s.log.FindAll(l => l.Contains("signIn")));
			Assert.Empty(s.Errors());
		}
	}

	[Fact]
	public void OnePlayerSetsDifficultyAndSideThenPlays()
	{
		using (var s = new Session())
		{
			// Two steps right from Child give 2 (Easy); stepping play as makes the computer take
			// White.
			s.Run("click One Player", "click difficulty right", "click difficulty right", "click play as right");
			Assert.Equal(2, Rules.difficulty);
			Assert.Equal(2, StatPart.difficulty);
			Assert.True(Rules.AIPlayWhite && !Rules.AIPlayBlack);
			s.Run("click Play");
			string screen = s.Show();
			Assert.Contains("label white name: Easy", screen);
			Assert.Contains("label black name: Player", screen);
			Assert.Equal(5, Session.Find<Rules>().li.Count);
		}
	}

	[Fact]
	public void SelectorsStayWithinTheirValuesAndKeepTheChosenOne()
	{
		using (var s = new Session())
		{
			// Left at the first value stays there; eight right steps stop at Master, the last of
			// Difficulties' seven pairs, value 6.
			s.Run("click One Player", "click difficulty left");
			Assert.Contains("label difficulty value: Child", s.Show());
			for (int i = 0; i < 8; i++) s.Run("click difficulty right");
			Assert.Contains("label difficulty value: Master", s.Show());
			Assert.Equal(6, Rules.difficulty);
			s.Restart();
			s.Run("click One Player");
			Assert.Contains("label difficulty value: Master", s.Show());
			Assert.Equal(6, Rules.difficulty);
		}
	}

	[Fact]
	public void TwoPlayersSetTheClocksWithACustomValueThenPlay()
	{
		using (var s = new Session())
		{
			s.Run("click Two Players");
			// -1 in both stands for no clock before any selector step.
			Assert.Equal(-1, PlayerScript.initialTime);
			Assert.Equal(-1, PlayerScript.timeAddon);
			s.Run("click game clock right", "click time per move right");
			Assert.Equal(60, PlayerScript.initialTime);
			Assert.Equal(2, PlayerScript.timeAddon);
			// The custom dialog starts at 1 and each + adds a minute: 3 minutes, or 180 seconds
			// once ok is tapped.
			s.Run("click game clock add", "click +", "click +");
			Assert.Contains("label value: 3", s.Show());
			// While the dialog is open, no enabled camera takes taps on Play's layer, so Click
			// refuses the tap.
			Assert.Contains("Play cannot be tapped", s.Run("click Play"));
			s.Run("click ok");
			Assert.Contains("label game clock value: 3", s.Show());
			Assert.Equal(180, PlayerScript.initialTime);
			s.Run("click Play");
			Assert.False(Rules.AIPlayWhite || Rules.AIPlayBlack);
			// Two players means neither side is the computer, and Black's clock shows the custom 3
			// minutes.
			Assert.Contains("label black clock: 03:00", s.Show());
		}
	}

	[Fact]
	public void PlayServicesSignOutAndInAndAreGreyedWhenSignedOut()
	{
		using (var s = new Session())
		{
			s.Run("click Play services");
			Assert.Contains("label connection: Sign out", s.Show());
			// Signed out, the achievements tap logs nothing and its label turns grey.
			s.Run("click connection", "click achievements");
			Assert.False(AndroidPlugin.GameServices.isSignedIn());
			Assert.Contains("label connection: Sign in", s.Show());
			Assert.Equal(Color.gray, Session.Find<dialogPlayServices>().achievments.color);
			Assert.False(s.Logged("Achievements.show"));
			s.Run("click connection", "click achievements", "click leaderboards");
			Assert.True(s.Logged("Achievements.show"));
			Assert.True(s.Logged("Leaderboards.showAll"));
			s.Run("click close");
			Assert.DoesNotContain("label connection", s.Show());
		}
	}

	[Fact]
	public void ExtrasShareLinkAndShowTheirPanels()
	{
		using (var s = new Session())
		{
			s.Run("click Share", "click Facebook", "click Privacy", "click More games", "click Other games", "click App of the day");
			// The shared text ends with the store link built from the package name.
			Assert.True(s.Logged("share \"I love playing Reversi 2 ! I highly recommend you download it : https://play.google.com/store/apps/details?id=com.renrivan.game.Reversi2\" title \"Share Reversi 2\""));
			foreach (var call in new[] { "showMagmaFacebook", "OnPrivacy", "showMoreGames", "showOtherGames", "InterstitielShow", "[AppOfTheDayU5] Clicked" })
				Assert.True(s.Logged(call), call);
			s.log.Clear();
			s.Run("click App of the day image");
			Assert.True(s.Logged("[AppOfTheDayU5] Clicked"));
			s.Run("click About");
			Assert.Contains("label about text: Reversi 2: Reversi against the computer or a friend.", s.Show());
			Assert.Empty(s.Errors());
		}
	}

	[Fact]
	public void TheBackKeyWalksBackThroughPanelsThenOffersToQuit()
	{
		using (var s = new Session())
		{
			// Each back key closes the topmost panel (About, Settings, the Two Players panel),
			// then opens the quit question, which another press closes.
			s.Run("click About", "key escape");
			Assert.DoesNotContain("label about text", s.Show());
			s.Run("click Settings", "key escape");
			Assert.DoesNotContain("checkbox Sound", s.Show());
			s.Run("click Two Players", "key escape");
			Assert.DoesNotContain("button Play\n", s.Show());
			s.Run("key escape");
			Assert.Contains("label quit question", s.Show());
			s.Run("key escape");
			Assert.DoesNotContain("label quit question", s.Show());
			s.Run("key escape", "click stay", "key escape", "click quit");
			Assert.True(Host.quit);
		}
	}

	[Fact]
	public void WithSavedGamesOnePlayerAsksWhatToDoFirst()
	{
		using (var s = new Session())
		{
			GameTests.OnePlayer(s);
			// A saved game is needed for the what-to-do dialog to appear.
			s.Run("click board " + Session.Square(3, 5), "click Save", "click Menu", "click Home", "click leave");
			s.Run("click Two Players");
			// Only One Player asks; Two Players does not.
			Assert.DoesNotContain("label what to do title", s.Show());
			s.Run("key escape", "click One Player");
			Assert.Contains("label what to do title: One Player", s.Show());
			Assert.Contains("button Load", s.Show());
			s.Run("click New game");
			Assert.Contains("button Play\n", s.Show());
			// Back from the new-game panel returns to the what-to-do dialog, not to home.
			s.Run("key escape");
			Assert.Contains("label what to do title: One Player", s.Show());
			s.Run("click Load");
			Assert.Equal("sceneLoadGame", Host.scene);
		}
	}

	[Fact]
	public void TextsAreTranslatedFormattedAndTheFontChosen()
	{
		using (var s = new Session())
		{
			Assert.Contains("label title: Reversi 2", s.Show());
			Assert.Contains("label welcome: Welcome to Reversi 2!", s.Show());
			Assert.Equal("font latin", Session.Find<RefFontSelect>().f.replacement.name);
		}
	}

	[Fact]
	public void BannersAreHiddenAndShownAsPanelsAndDialogsOpenAndClose()
	{
		using (var s = new Session())
		{
			s.log.Clear();
			s.Run("click One Player");
			Assert.True(s.Logged("hidePub 0"));
			// After the panel closes and the quit question opens, banner 0 is shown again.
			s.Run("key escape", "key escape");
			Assert.True(s.Logged("showPub 0"));
			s.log.Clear();
			// Closing the quit question with stay hides banner 1.
			s.Run("click stay");
			Assert.True(s.Logged("hidePub 1"));
			s.log.Clear();
			s.Run("click One Player", "click Play");
			Assert.True(s.Logged("showPub 0"));
		}
	}
}
