/*
 * xUnit tests of the game from the splash through World, level select and a level, checking saved
 * state, panels, sprites, colours and audio after scripted commands. Most tests build their data
 * through Saved: it starts once, applies a change to the GameAA state and restarts, so World opens
 * on that data. The other tests start fresh and go to World with ToWorld. Helpers look up scene
 * objects each time they are read, so after a reload they see the new scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 6: start, World, stage choice, unlock island, settings, rate, level select, audio.</summary>
public class WorldTests
{
	static string Scene { get { return SceneManager.GetActiveScene().name; } }
	/// <summary>
	/// Looked up on each get, so after the reset reload it returns a new manager, which the
	/// settings test compares against the old one.
	/// </summary>
	static WorldCameraManager World { get { return UnityEngine.Object.FindObjectOfType<WorldCameraManager>(); } }
	static string Sprite(GameObject g) { return g.GetComponent<Image>().sprite.name; }
	/// <summary>
	/// Reads the shared material of the stage's child named Button; a stage with no material counts
	/// as white, the value expected for a locked stage.
	/// </summary>
	static Color ButtonColour(Play play, string stage)
	{
		Material m = play.Find(stage).transform.Find("Button").GetComponent<Renderer>().sharedMaterial;
		return m == null ? Color.white : m.color;
	}
	/// <summary>
	/// The first AudioSource on the AudioManager is read as the music source, and its OneShots list
	/// is also where the effects are checked.
	/// </summary>
	static AudioSource Music { get { return UnityEngine.Object.FindObjectOfType<AudioManager>().GetComponents<AudioSource>()[0]; } }
	/// <summary>
	/// Gives the clip name of the latest one-shot, or an empty string when none has played, so a
	/// check never meets an empty list.
	/// </summary>
	static string LastEffect { get { return Music.OneShots.Count > 0 ? Music.OneShots.Last().name : ""; } }

	/// <summary>
	/// Each record added is unlocked; the caller sets its stars and completion, which the totals
	/// checks add up.
	/// </summary>
	static void Level(GameAA aa, string name, int stars, bool complete)
	{
		aa.LevelProps.Add(new LevelProps { Name = name, Stars = stars, LevelComplete = complete, LevelUnlock = true });
	}

	/// <summary>A first start, then the change saved and a second start to the bare World screen.</summary>
	static Play Saved(Action<GameAA> change, bool closeReward = true)
	{
		// The first start's wait comes before Restart applies the change; closeReward defaults to
		// true, and only the rate tests pass false.
		var play = new Play();
		play.Do("wait 6");
		return play.Restart(change, closeReward);
	}

	[Fact]
	public void SplashShowsABackgroundThenWorldAndDataFollowsSystemLanguageAndBuildVersion()
	{
		using (var play = new Play(false))
		{
			string levels = Path.Combine(AppContext.BaseDirectory, "levels.json");
			Example.Scenes.Setup(play.Data, levels);
			// The system language is set after the data setup but before scene 0 loads, so the new
			// data takes German.
			Application.systemLanguage = SystemLanguage.German;
			Engine.LoadScene(0);
			play.Do("wait 4.5");
			Assert.Equal("Intro", Scene);
			Assert.StartsWith("backgrounds[", Sprite(play.Find("panel")));
			play.Do("wait 1");
			Assert.Equal("World", Scene);
			Assert.Equal("German", GameManager.State.Language);

			// Another build version re-creates the data; a language the game lacks gives English.
			GameManager.State.AvailableHints = 9;
			DataManager.Save();
			// The hints were saved as 9, and the expected 3 after the reload shows that the data
			// was built again rather than loaded.
			PlayerPrefs.SetFloat("BuildVersion", 0.0005f);
			Example.Scenes.Setup(play.Data, levels);
			Application.systemLanguage = SystemLanguage.Dutch;
			Engine.LoadScene(0);
			Assert.Equal("English", GameManager.State.Language);
			Assert.Equal(3, GameManager.State.AvailableHints);
		}
	}

	[Fact]
	public void WorldSumsProgressColoursStagesAndShowsStartHereUntilTheFirstLevelIsDone()
	{
		using (var play = new Play())
		{
			// A fresh start has no completed level, so the start-here panel shows.
			play.ToWorld();
			Assert.True(World.panels.startHere.activeSelf);
		}
		// Stars are summed over the level records, 3 + 2 + 0 = 5, while TotalLevels counts only
		// the two completed ones.
		using (var play = Saved(aa => { Level(aa, "Level-0-1", 3, true); Level(aa, "Level-0-2", 2, true); Level(aa, "Level-0-3", 0, false);
			aa.Stages[0].Completed = true; aa.Stages[1].Unlock = true; aa.TotalMedals = 4; }))
		{
			Assert.Equal("5", World.labels.stars.text);
			Assert.Equal("4", World.labels.medals.text);
			Assert.Equal(2, GameManager.State.TotalLevels);
			// Completed stage A is green, unlocked but unfinished stage B is blue and carries the
			// ButtonFX clone, and locked stage C has no material, which reads as white.
			Assert.Equal(new Color(0, 1, 0, 1), ButtonColour(play, "Stage-A"));
			Assert.Equal(new Color(0.27f, 0.64f, 1f, 1), ButtonColour(play, "Stage-B"));
			Assert.Equal(Color.white, ButtonColour(play, "Stage-C"));
			Assert.NotNull(play.Find("Stage-B").transform.Find("ButtonFX(Clone)"));
			Assert.Null(play.Find("Stage-A").transform.Find("ButtonFX(Clone)"));
			Assert.False(World.panels.startHere.activeSelf);
		}
	}

	[Fact]
	public void PickerSelectsTheCentredIslandWithItsSkyMusicAndPanels()
	{
		using (var play = new Play())
		{
			play.ToWorld();
			play.Do("scroll 1", "wait 2");
			Assert.Equal(1, GameManager.State.CurrentIslandID);
			Assert.Equal(UnityEngine.Object.FindObjectOfType<AnimatedPicker>().colors[1], play.Find("Sky").GetComponent<Image>().color);
			Assert.Equal("audios.level2", Music.clip.name);
			Assert.True(World.panels.locked.activeSelf);
			Assert.Equal("150", World.labels.requiredStars.text);
			Assert.Equal("10", World.labels.requiredMedals.text);
			Assert.False(World.panels.startHere.activeSelf);
			// Island 1 is locked, so its stage E is not built in the scene.
			Assert.Null(play.Find("Stage-E"));
			// Island 5 is coming soon, and that panel shows instead of the locked one.
			play.Do("scroll 5", "wait 2");
			Assert.True(World.panels.comingsoon.activeSelf && !World.panels.locked.activeSelf);
		}
	}

	[Theory]
	[InlineData(150, true)]
	[InlineData(149, false)]
	public void AnIslandUnlocksAtStartWithThePreviousIslandDoneAndEnoughStars(int stars, bool unlocks)
	{
		// Each record adds one star, so the loop gives exactly `stars` stars. With stage 3
		// completed, 150 meets the island 1 threshold and 149 does not, so only 150 unlocks it at
		// start and moves the picker and music to it.
		using (var play = Saved(aa => { for (int i = 0; i < stars; i++) Level(aa, "Level-9-" + i, 1, true);
			aa.Stages[3].Completed = true; aa.Stages[4].Unlock = true; aa.CurrentStageID = 3; aa.CurrentIslandID = 0; }))
		{
			Assert.Equal(unlocks, GameManager.State.Islands[1].Unlock);
			Assert.Equal(unlocks, play.Find("Stage-E") != null);
			Assert.Equal(unlocks ? 1 : 0, GameManager.State.CurrentIslandID);
			Assert.Equal(unlocks ? "audios.level2" : "audios.level1", Music.clip.name);
		}
	}

	[Fact]
	public void IslandMusicFollowsTheIslandShownNotTheOneSaved()
	{
		// Island 1 is still locked, so the picker shows island 0 and its music plays despite the
		// saved ID.
		using (var play = Saved(aa => aa.CurrentIslandID = 1))
			Assert.Equal("audios.level1", Music.clip.name);
	}

	[Fact]
	public void StageChoiceOpensLevelSelectOrThePreviewAndEscapeClosesOrQuits()
	{
		using (var play = new Play())
		{
			play.ToWorld();
			// Stage C is locked, so pressing it opens the preview, whose text names the stage
			// before it; closing puts back the XXX text.
			play.Do("press Stage-C", "wait 1");
			Assert.True(World.panels.preview.activeSelf);
			Assert.Equal("Stage C", World.labels.stageName.text);
			Assert.Equal("Finish stage B to open this one.", World.labels.stageDesc.text);
			play.Do("click uibuttons.previewClose", "wait 1");
			Assert.False(World.panels.preview.activeSelf);
			Assert.Equal("Finish stage XXX to open this one.", World.labels.stageDesc.text);

			// Escape closes the preview and stages answer again.
			play.Do("press Stage-B", "key Escape", "wait 1");
			Assert.False(World.panels.preview.activeSelf);
			Assert.Equal("Finish stage XXX to open this one.", World.labels.stageDesc.text);

			// Dragging off a stage cancels.
			Camera cam = Camera.main;
			// Mouse down over A, one step, then release over B: A gets an Unpress trigger, and
			// neither the scene nor the preview opens.
			Engine.Mouse(true, cam.WorldToScreenPoint(play.Find("Stage-A").transform.position));
			Engine.Step();
			Engine.Mouse(false, cam.WorldToScreenPoint(play.Find("Stage-B").transform.position));
			play.Do("wait 3");
			Assert.Equal("World", Scene);
			Assert.False(World.panels.preview.activeSelf);
			Assert.Equal("Unpress", play.Find("Stage-A").GetComponent<Animator>().FiredTriggers.Last());

			// With no panel open, Escape on World requests quit; the flag is cleared by hand
			// before the next press.
			play.Do("key Escape");
			Assert.True(Engine.QuitRequested);
			Engine.QuitRequested = false;
			play.Do("press Stage-A", "wait 3");
			Assert.Equal("LevelSelect", Scene);
		}
	}

	[Theory]
	[InlineData(12)]
	[InlineData(5)]
	public void UnlockIslandSpendsMedalsOrOpensTheShop(int medals)
	{
		using (var play = Saved(aa => aa.TotalMedals = medals))
		{
			play.Do("scroll 1", "wait 2", "click uibuttons.unlockIsland", "wait 1");
			// Unlocking costs 10 medals: with 12 medals, 2 are left and island 1 and stage 4 open,
			// while with 5 medals nothing is spent and the shop panel opens.
			bool enough = medals >= 10;
			Assert.Equal(enough, GameManager.State.Islands[1].Unlock);
			Assert.Equal(enough, GameManager.State.Stages[4].Unlock);
			Assert.Equal(enough ? medals - 10 : medals, GameManager.State.TotalMedals);
			Assert.Equal(enough, play.Find("Stage-E") != null);
			Assert.Equal(!enough, World.panels.shop.activeSelf);
		}
	}

	[Fact]
	public void SettingsToggleSoundShadowsAndLanguageAndResetProgress()
	{
		using (var play = Saved(aa => { Level(aa, "Level-0-1", 3, true); aa.TotalMedals = 7; aa.AvailableHints = 9; aa.Stages[0].Completed = aa.Stages[1].Unlock = true; aa.Islands[1].Unlock = true; }))
		{
			WorldCameraManager w = World;
			play.Do("click uibuttons.config", "wait 1");
			Assert.Equal(new[] { "icons.on", "icons.on", "flag-English" }, new[] { w.uibuttons.music, w.uibuttons.shadow, w.uibuttons.language }.Select(b => Sprite(b.gameObject)));
			// Turning the sound off clears SfxOnOff and sets the listener volume to 0; the second
			// music click turns it back on.
			play.Do("click uibuttons.music", "click uibuttons.shadow", "wait 0.1");
			Assert.False(GameManager.State.SfxOnOff || GameManager.State.ShadowOnOff);
			Assert.Equal(0f, AudioListener.volume);
			Assert.Equal("icons.off", Sprite(w.uibuttons.music.gameObject));
			Assert.Equal("icons.off", Sprite(w.uibuttons.shadow.gameObject));
			play.Do("click uibuttons.music", "click uibuttons.language");
			Assert.Equal("flag-Spanish", Sprite(w.uibuttons.language.gameObject));
			Assert.Equal("Etapa", I2.Loc.ScriptLocalization.Get("Stage"));
			// One click moved English to Spanish, and eleven more return to English, so twelve
			// clicks cycle back; the next click leaves Spanish for the reset checks.
			for (int i = 0; i < 11; i++) play.Do("click uibuttons.language");
			Assert.Equal("English", GameManager.State.Language);
			play.Do("click uibuttons.language", "click uibuttons.credits");
			Assert.True(w.panels.credits.activeSelf && !w.panels.props.activeSelf);
			// Reset only opens the confirmation panel, so hints are still 9 until it is confirmed.
			play.Do("click uibuttons.backCredits", "click uibuttons.resetProgress");
			Assert.True(w.panels.progressConfirmation.activeSelf);
			Assert.Equal(9, GameManager.State.AvailableHints);
			// Confirming reloads World with defaults but keeps the chosen language, which the next
			// start's preview text also uses.
			play.Do("click uibuttons.confirmProgress", "wait 3");
			GameAA aa = GameManager.State;
			Assert.Equal("World", Scene);
			Assert.NotSame(w, World);
			Assert.Empty(aa.LevelProps);
			Assert.Equal(new[] { 0, 0, 3 }, new[] { aa.TotalStars, aa.TotalMedals, aa.AvailableHints });
			Assert.Equal(1, aa.Stages.Count(s => s.Unlock));
			Assert.DoesNotContain(aa.Stages, s => s.Completed);
			Assert.Equal(1, aa.Islands.Count(s => s.Unlock));
			Assert.Equal("Spanish", aa.Language);

			// The language is kept for the next start and the preview text follows it.
			play.Start();
			play.ToWorld();
			play.Do("press Stage-B", "wait 1");
			Assert.Equal("Etapa B", World.labels.stageName.text);
		}
	}

	[Fact]
	public void ShadowButtonIsDisabledWithoutShadowSupport()
	{
		using (var play = new Play())
		{
			// Shadows are reported as unsupported before World is reached, so the toggle shows as
			// disabled and a click leaves ShadowOnOff true.
			SystemInfo.supportsShadows = false;
			play.ToWorld();
			play.Do("click uibuttons.config", "click uibuttons.shadow", "wait 1");
			Assert.True(GameManager.State.ShadowOnOff);
			Assert.Equal("icons.disable", Sprite(World.uibuttons.shadow.gameObject));
			Assert.True(World.labels.shadowSupport.gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void RatePanelAfterMoreThanTenVisitsRateKeepsItAwayCloseResets()
	{
		// Restarting with RateTime 10 and the reward left open brings up the rate panel.
		using (var play = Saved(aa => aa.RateTime = 10, false))
		{
			Assert.True(World.panels.rate.activeSelf);
			play.Do("click uibuttons.rate", "wait 1");
			Assert.Contains("play.google.com/store/apps/details", Application.LastOpenedURL);
			// Rating opens the store page and sets RateTime to -99999; closing the panel instead
			// sets it to 0.
			Assert.Equal(-99999, GameManager.State.RateTime);
			Assert.False(World.panels.rate.activeSelf);
		}
		using (var play = Saved(aa => aa.RateTime = 10, false))
		{
			play.Do("click uibuttons.closeRate", "wait 1");
			Assert.Equal(0, GameManager.State.RateTime);
			Assert.False(World.panels.rate.activeSelf);
		}
	}

	[Fact]
	public void LevelSelectShowsLockedUnlockedAndClearedLevelsAndOpensOne()
	{
		// Level 0-1 is cleared with 3 stars, and 0-5 has an unlocked record. Level 3 has no
		// record, so it keeps its own sprite, and clicking it plays the disabled click.
		using (var play = Saved(aa => { Level(aa, "Level-0-1", 3, true); Level(aa, "Level-0-5", 0, false); }))
		{
			play.Do("press Stage-A", "wait 3");
			Assert.Equal(new Color(0f, 0.5f, 1f), play.Find("background").GetComponent<Image>().color);
			Assert.Equal("Stage A", play.Find("stageName").GetComponent<Text>().text);
			Assert.Equal("icons.cleared", Sprite(play.Find("Level-1")));
			Assert.Equal("icons.star3", Sprite(play.Find("Level-1").transform.parent.Find("Stars").gameObject));
			Assert.Equal("icons.unlock", Sprite(play.Find("Level-2")));
			Assert.Equal("Level-3", Sprite(play.Find("Level-3")));
			Assert.Equal("icons.unlock", Sprite(play.Find("Level-5")));
			Assert.NotEqual("audios.clickDisable", LastEffect);
			Assert.False(Music.isPlaying);
			play.Do("click Level-3", "wait 1");
			Assert.Equal("audios.clickDisable", LastEffect);
			Assert.Equal("LevelSelect", Scene);
			// Both Escape and the back button lead back to World, where the island 0 music
			// returns.
			play.Do("key Escape");
			play.ToWorld();
			Assert.Equal("World", Scene);
			Assert.Equal("audios.level1", Music.clip.name);
			play.Do("press Stage-A", "wait 3", "click back");
			play.ToWorld();
			Assert.Equal("World", Scene);
			// Level 1 of stage A opens scene Level1 with Level-0-1 as the current level, and music
			// plays again.
			play.Do("press Stage-A", "wait 3", "click Level-1", "wait 3");
			Assert.Equal("Level1", Scene);
			Assert.Equal("Level-0-1", GameManager.State.CurrentLevelName);
			Assert.True(Music.isPlaying);
		}
	}

	[Fact]
	public void ALevelOfAnotherWorldOpensThatWorldsSceneAndMusic()
	{
		using (var play = Saved(aa => { aa.Islands[1].Unlock = true; aa.Stages[4].Unlock = true; }))
		{
			// The first level of stage E maps to Level-4-1 and opens scene Level2 with the second
			// island's music.
			play.Do("scroll 1", "wait 2", "press Stage-E", "wait 3");
			Assert.Equal("icons.unlock", Sprite(play.Find("Level-1")));
			play.Do("click Level-1", "wait 3");
			Assert.Equal("Level2", Scene);
			Assert.Equal("Level-4-1", GameManager.State.CurrentLevelName);
			Assert.Equal("audios.level2", Music.clip.name);
		}
	}

	[Fact]
	public void SoundOffKeepsMusicAndEffectsSilent()
	{
		using (var play = Saved(aa => aa.SfxOnOff = false))
		{
			// With SfxOnOff saved as false, no music or one-shot plays, even while moving to
			// island 1 and opening the settings.
			Assert.False(Music.isPlaying);
			Assert.Equal(0f, AudioListener.volume);
			play.Do("scroll 1", "wait 2", "click uibuttons.config");
			Assert.False(Music.isPlaying);
			Assert.Empty(Music.OneShots);
			// Sound on plays the music of the island shown.
			play.Do("wait 1", "click uibuttons.music", "wait 0.1");
			Assert.True(Music.isPlaying);
			Assert.Equal("audios.level2", Music.clip.name);
		}
	}
}
