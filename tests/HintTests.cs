/*
 * Drives stage A levels through Play's command lines, such as "swipe X Z dir", "wait seconds",
 * "click name" and "fps n", and then checks the live scene and GameManager.State. Each test opens
 * a level with Play.Level inside a using block, so Dispose resets the engine, deletes the data
 * folder and fails the test if any exception was logged. The static helpers search the scene again
 * on each read, because restarts and level loads replace the managers and tiles. The tests cover
 * spending and earning hints, the hint offer, tutorial help pages, the level clock, stars and the
 * low frame-rate warning.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Issue 5: hints, tutorial help, timed levels, star levels, low frame-rate warning.</summary>
public class HintTests
{
	/// <summary>
	/// Read afresh each time: a reload builds a new LevelsManager, and a cached one would be the
	/// destroyed instance.
	/// </summary>
	static LevelsManager Lm { get { return Object.FindObjectOfType<LevelsManager>(); } }
	static GameAA State { get { return GameManager.State; } }
	/// <summary>
	/// Single throws unless exactly one hand exists, so every read of Hand also asserts there is
	/// one hint hand.
	/// </summary>
	static Vector3 Hand { get { return Object.FindObjectsOfType<HandManager>().Single().transform.position; } }
	/// <summary>
	/// Play.Find skips objects inactive in the hierarchy, so this is false for a hidden panel as
	/// well as a destroyed one.
	/// </summary>
	static bool Active(Play play, string name) { return play.Find(name) != null; }
	static string Help { get { return Object.FindObjectOfType<HelpManager>().text.text; } }
	/// <summary>
	/// Matches the tile whose local position is exactly (x, 0, z); a tile still sliding sits at no
	/// cell and Single throws, which is why reads follow a wait.
	/// </summary>
	static string Tile(int x, int z) { return Object.FindObjectOfType<TileManager>().TileObjects.Single(t => t.transform.localPosition == new Vector3(x, 0, z)).name; }

	[Fact]
	public void HintSpendsOneResetsTheBoardAndTheHandLeadsOnlyTheHintedMoves()
	{
		// Level 8 begins with three hints, and its hinted moves are "1 1 left" then "1 0 up".
		using (var play = Play.Level(8))
		{
			// The swipe changes tile 0,0 first, so the hint's board reset shows as that tile
			// returning to VerticalTile.
			play.Do("swipe 0 0 up", "wait 1");
			Assert.NotEqual("VerticalTile", Tile(0, 0));
			play.Do("click buttons.hint");
			// Three hints less the one spent; the hint also clears the move count.
			Assert.Equal(2, State.AvailableHints);
			Assert.Equal(0, State.Moves);
			Assert.Equal("VerticalTile", Tile(0, 0));
			Assert.True(State.IsHintMode);
			// The hand starts over tile 1,1 and half a second later has slid left along z = 1,
			// tracing the first hinted move.
			Assert.Equal(new Vector3(1f, 0.25f, 1f), Hand);
			play.Do("wait 0.5");
			Assert.True(Hand.x < 0.5f && Hand.z == 1f);

			// Another tile, or the hinted one in another direction, does not move.
			play.Do("swipe 1 0 up", "wait 1", "swipe 1 1 right", "wait 1");
			// Neither another tile nor the hinted tile swiped the wrong way counts a move while
			// the hint is shown.
			Assert.Equal(0, State.Moves);
			play.Do("swipe 1 1 left", "wait 1");
			Assert.Equal(1, State.Moves);
			// After the first hinted move the hand moves on to tile 1,0 and rises in z, showing
			// the upward second step.
			Assert.True(Hand.x == 1f && Hand.z > 0.5f);

			// A restart mid-hint and a new hint start the hinted moves over at the first step.
			play.Do("click buttons.pause", "wait 1", "click buttons.restart", "wait 2");
			Assert.False(State.IsHintMode);
			play.Do("click buttons.hint", "wait 0.1");
			Assert.Equal(1, State.AvailableHints);
			Assert.True(Hand.x < 1f && Hand.z == 1f);
			// Completing the path ends hint mode and destroys the hand.
			play.Do("swipe 1 1 left", "wait 1", "swipe 1 0 up", "wait 1");
			Assert.True(State.IsPathComplete);
			Assert.False(State.IsHintMode);
			Assert.Empty(Object.FindObjectsOfType<HandManager>());
		}
	}

	[Fact]
	public void NoHintsLeftOpensTheAdPanelWhenAnAdIsReadyElseTheShop()
	{
		using (var play = Play.Level(8))
		{
			// With the count at 0, the button opens the ad panel and pauses instead of entering
			// hint mode.
			State.AvailableHints = 0;
			play.Do("click buttons.hint", "wait 1");
			Assert.True(Active(play, "panels.ad") && Active(play, "buttons.adClose"));
			Assert.True(State.IsPaused);
			Assert.False(State.IsHintMode);
			// Watching the video grants one hint and closes the panel and the pause together.
			play.Do("click ads.button", "wait 1");
			Assert.Equal(1, State.AvailableHints);
			Assert.False(Active(play, "panels.ad") || State.IsPaused);
			// The video is spent for a day, so the next request offers the shop.
			State.AvailableHints = 0;
			play.Do("click buttons.hint", "wait 1");
			Assert.True(Active(play, "panels.goShop") && !Active(play, "panels.ad"));
		}
		// adReady false turns Advertisement.AdAvailable off, so the empty request skips the ad and
		// opens the shop offer, whose button loads World.
		using (var play = Play.Level(8, false))
		{
			State.AvailableHints = 0;
			play.Do("click buttons.hint", "wait 1");
			Assert.False(Active(play, "panels.ad"));
			Assert.True(Active(play, "panels.goShop") && Active(play, "buttons.goShopClose"));
			play.Do("click buttons.goShop", "wait 3");
			Assert.Equal("World", SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void TheHintOfferOpensOnTheFifthEntryOrRestartAndClosingItResetsTheCount()
	{
		using (var play = Play.Level(8))
		{
			// Entering the level already counts as one restart.
			Assert.Equal(1, State.GameRestarts);
			// Each restart follows a swipe because buttons.restart2 is off while no move has been
			// made.
			for (int i = 0; i < 3; i++) play.Do("swipe 0 0 up", "wait 1", "click buttons.restart2", "wait 2");
			Assert.Equal(4, State.GameRestarts);
			Assert.False(Active(play, "panels.hint"));
			// The fifth entry or restart opens the offer, paused, with the ad panel shown but
			// without its close button.
			play.Do("swipe 0 0 up", "wait 1", "click buttons.restart2", "wait 1");
			Assert.True(Active(play, "panels.hint") && State.IsPaused);
			Assert.True(Active(play, "panels.ad") && !Active(play, "buttons.adClose"));
			play.Do("click buttons.hintClose", "wait 1.5");
			// Closing the offer sets the count back to 0, not 1.
			Assert.Equal(0, State.GameRestarts);
			Assert.False(Active(play, "panels.hint") || Active(play, "panels.ad") || State.IsPaused);

			// The offer's own hint button spends a hint and starts the hinted moves.
			State.GameRestarts = 4;
			play.Do("swipe 0 0 up", "wait 1", "click buttons.restart2", "wait 1", "click buttons.hint2", "wait 1");
			Assert.Equal(2, State.AvailableHints);
			Assert.True(State.IsHintMode && !State.IsPaused);
			Assert.False(Active(play, "panels.hint"));
			Assert.Single(Object.FindObjectsOfType<HandManager>());
		}
	}

	[Fact]
	public void AHintPickupAddsAHintWhenTheBoyWalksOverIt()
	{
		using (var play = Play.Level(8))
		{
			// An empty GameObject with a HintManager acts as a pickup over tile 1,1 at the boy's
			// height.
			var pickup = new GameObject("HintPickup");
			pickup.transform.position = new Vector3(1f, TileManager.nino.position.y, 1f);
			pickup.AddComponent<HintManager>();
			play.Do("wait 1");
			// Its presence alone adds nothing; only the boy walking the solved path over 1,1 adds
			// the fourth hint.
			Assert.Equal(3, State.AvailableHints);
			play.Do("swipe 1 1 left", "wait 1", "swipe 1 0 up", "wait 5");
			Assert.Equal(4, State.AvailableHints);
			// Unity's overloaded == reports a destroyed object as null, so this checks the pickup
			// was destroyed when collected.
			Assert.True(pickup == null);
		}
	}

	[Fact]
	public void TutorialHelpShowsThePageAndClosingStartsAFreeHint()
	{
		using (var play = Play.Level(1))
		{
			Assert.True(Active(play, "panels.help") && State.IsPaused);
			Assert.Equal("Swipe a row or column to slide its tiles until the path joins the boy to the girl.", Help);
			// Closing the help starts a free hint at once: the hand is already over tile 2,2 and
			// the count stays 3.
			play.Do("click buttons.helpClose");
			Assert.Equal(new Vector3(2f, 0.25f, 2f), Hand);
			play.Do("wait 0.1");
			// After closing, the help panel is destroyed, not hidden.
			Assert.True(Lm.panels.help == null);
			Assert.True(State.IsHintMode && !State.IsPaused);
			Assert.Equal(3, State.AvailableHints);
		}
		// Once the level is done it shows no help; a level without a page destroys its panel.
		using (var play = Play.Level(1, true, true))
		{
			// complete = true marks Level-0-1 done before it opens, so no help, pause or hint mode
			// appears.
			Assert.False(Active(play, "panels.help") || State.IsPaused || State.IsHintMode);
			// Here the panel is kept but inactive, unlike after a close.
			Assert.True(Lm.panels.help != null);
		}
		// Level 7 has no help page, so its panel is destroyed on load.
		using (var play = Play.Level(7))
			Assert.True(Lm.panels.help == null);
	}

	[Theory]
	[InlineData(4)]
	[InlineData(5)]
	public void HelpOnLevelsFourToSixArmsTheOfferForTheNextRestartOrPastTheTarget(int level)
	{
		using (var play = Play.Level(level))
		{
			// The page text comes from the localization key "Help/Level-0-" plus the number, so
			// the check follows the current language.
			Assert.Equal(I2.Loc.ScriptLocalization.Get("Help/Level-0-" + level), Help);
			play.Do("click buttons.helpClose", "wait 1");
			// On these levels closing help gives no free hint and opens no offer yet.
			Assert.False(State.IsHintMode || Active(play, "panels.hint"));
			// On level 4 one swipe-and-restart opens the offer; on level 5 three moves leave it
			// shut and the fourth opens it.
			if (level == 4) play.Do("swipe 0 0 up", "wait 1", "click buttons.restart2", "wait 1");
			else
			{
				for (int i = 0; i < 3; i++) play.Do("swipe 0 2 right", "wait 1");
				Assert.False(Active(play, "panels.hint"));
				play.Do("swipe 0 2 right", "wait 1");
			}
			Assert.True(Active(play, "panels.hint"));
			// Whichever way it opened, the offer's restart threshold then reads 5.
			Assert.Equal(5, Lm.restartsToShowHint);
		}
	}

	[Fact]
	public void TimedLevelCountsDownBlinksRedEndsAtZeroAndAHintRefillsTheClock()
	{
		using (var play = Play.Level(7))
		{
			string start = play.Find("labels.targetTime").GetComponent<UnityEngine.UI.Text>().text;
			Assert.Matches("^00:2[0-9]$", start);
			// Five paused seconds plus 0.4 s before the resume takes effect leave the label
			// unchanged: the clock stops while paused.
			play.Do("click buttons.pause", "wait 5", "click buttons.resume", "wait 0.4");
			UnityEngine.UI.Text time = Lm.labels.targetTime;
			Assert.Equal(start, time.text);
			play.Do("wait 10");
			// Still white ten seconds in; seven seconds later it is red and the last one-shot
			// played is the ticking clip.
			Assert.Equal(Color.white, time.color);
			play.Do("wait 7");
			Assert.Equal(Color.red, time.color);
			AudioSource music = Object.FindObjectOfType<AudioManager>().GetComponent<AudioSource>();
			Assert.Equal("audios.tictac", music.OneShots.Last().name);
			play.Do("wait 10");
			// At zero the level ends: label 00:00, music stopped, the game-over panel with its
			// hint button, an ad panel without its close button and the top panel hidden.
			Assert.True(State.IsGameOver);
			Assert.Equal("00:00", time.text);
			Assert.False(music.isPlaying);
			Assert.True(Active(play, "panels.gameOver") && Active(play, "buttons.goHint"));
			Assert.True(Active(play, "panels.ad") && !Active(play, "buttons.adClose"));
			Assert.False(Active(play, "panels.top"));

			// The game-over hint spends one hint, restarts the music and resets the clock to 00:30
			// in white.
			play.Do("click buttons.goHint", "wait 2");
			Assert.False(State.IsGameOver || Active(play, "panels.gameOver"));
			Assert.True(music.isPlaying);
			Assert.Equal(2, State.AvailableHints);
			Assert.Equal("00:30", time.text);
			Assert.Equal(Color.white, time.color);
			play.Do("swipe 1 0 left", "wait 1", "swipe 1 0 up", "wait 1", "swipe 1 1 left", "wait 2");
			Assert.True(State.IsPathComplete && !State.IsGameOver);
		}
		// With no ad ready, running out of time shows the shop offer without its close button.
		using (var play = Play.Level(7, false))
		{
			play.Do("wait 30");
			Assert.True(Active(play, "panels.goShop") && !Active(play, "buttons.goShopClose"));
		}
	}

	[Fact]
	public void StarsRideTheirTilesAndTheWinPanelLightsTheCollectedOnesKeepingTheBest()
	{
		using (var play = Play.Level(13))
		{
			play.Do("click buttons.helpClose", "swipe 1 0 left", "wait 1");
			StarManager[] stars = Object.FindObjectsOfType<StarManager>();
			Assert.Equal(3, stars.Length);
			// Each star keeps its parent tile's x and z, so stars travel with the tiles they sit
			// on.
			Assert.All(stars, s => Assert.Equal(new Vector2(s.transform.parent.position.x, s.transform.parent.position.z), new Vector2(s.transform.position.x, s.transform.position.z)));
			// Star levels show a star counter in place of the move target.
			Assert.True(Active(play, "bars.stars") && !Active(play, "bars.target"));
			Assert.Equal("0", Lm.labels.stars.text);
			play.Do("swipe 0 1 down", "wait 1", "swipe 1 0 left", "wait 22");
			Assert.True(Active(play, "panels.win"));
			Assert.Equal(3, Lm.stars.Count(s => s.activeSelf));
			Assert.Equal(3, State.LevelProps[State.CurrentLevelPropsID].Stars);

			// A run that misses a star lights fewer and keeps the best; the star bar shows the best.
			play.Do("click buttons.winRestart", "wait 6");
			// After the restart the star label shows the saved best, 3, rather than this run's 0.
			Assert.Equal("3", Lm.labels.stars.text);
			play.Do("click buttons.hint", "swipe 1 0 left", "wait 1", "swipe 0 1 down", "wait 1");
			// Destroying one star before the last move makes this run collect two.
			Object.Destroy(Object.FindObjectsOfType<StarManager>().First().gameObject);
			play.Do("swipe 1 0 left", "wait 22");
			Assert.Equal(2, Lm.stars.Count(s => s.activeSelf));
			// The saved best stays 3 though this run lit only 2.
			Assert.Equal(3, State.LevelProps[State.CurrentLevelPropsID].Stars);
		}
	}

	[Fact]
	public void LowFrameRateWarningPausesAndOffersShadowsOffThenStaysAwayForSixteenLoads()
	{
		using (var play = Play.Level(8))
		{
			// Two seconds at 10 fps open the warning and pause the game.
			play.Do("fps 10", "wait 2");
			Assert.True(Active(play, "panels.warning") && State.IsPaused);
			Assert.Equal(16, State.Hints);
			// Accepting turns shadows off in both the saved state and the scene's light, and
			// destroys the panel.
			play.Do("click buttons.okWarning", "wait 0.1");
			Assert.False(State.ShadowOnOff);
			Assert.Equal(LightShadows.None, Object.FindObjectOfType<Light>().shadows);
			Assert.True(Lm.panels.warning == null && !State.IsPaused);
		}
		// A new Play starts on a new data folder, so nothing from the block above carries over;
		// here hint mode alone keeps the warning away.
		using (var play = Play.Level(8))
		{
			play.Do("click buttons.hint", "fps 10", "wait 3");
			Assert.False(Active(play, "panels.warning") || State.IsPaused);
		}
		using (var play = Play.Level(8))
		{
			// Declining leaves shadows on but closes the panel the same way.
			play.Do("fps 10", "wait 2", "click buttons.closeWarning", "wait 5");
			Assert.True(State.ShadowOnOff);
			Assert.True(Lm.panels.warning == null && !State.IsPaused);
			// Going home and reopening level 8 at low frame rate lowers State.Hints from 16 to 15
			// and shows no warning.
			play.Do("fps 30", "click buttons.pause", "wait 1", "click buttons.home", "wait 4", "click Level-8", "fps 10", "wait 12");
			Assert.Equal(15, State.Hints);
			Assert.False(Active(play, "panels.warning") || State.IsPaused);
		}
	}
}
