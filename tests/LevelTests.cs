/*
 * Plays stage A levels through Play's commands and checks how tiles slide, wrap and stop, how a
 * win is scored and saved, and how undo, restart, game over, pause and Escape behave. The helpers
 * read the live scene: Swipes pairs each swipe with a one-second wait so the slide ends before the
 * next command, Tile finds the active tile at a grid cell, Props reads a level's saved record and
 * Spawned counts pooled effects. Identity is checked with Assert.Same, so a test follows one tile
 * object from cell to cell. Freezing, auto-rotating and assembling tiles are tested on the levels
 * that hold them.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 4: playing a level, undo and restart, special tiles, pause and the in-level settings.</summary>
public class LevelTests
{
	static GameAA State { get { return GameManager.State; } }

	/// <summary>Swipes ("X Z dir"), each given time to slide.</summary>
	static string Swipes(Play play, params string[] swipes)
	{
		// Each swipe expands to "swipe X Z dir" then "wait 1", and all printed output is joined
		// into one string.
		return play.Do(swipes.SelectMany(s => new[] { "swipe " + s, "wait 1" }).ToArray());
	}

	static GameObject Tile(int x, int z)
	{
		// Only objects with a NextTileManager count as tiles; rounding the local x and z lets a
		// tile that stopped slightly off the grid still match, and First throws when the cell is
		// empty.
		return Engine.LiveObjects().First(g => g.activeInHierarchy && g.GetComponent<NextTileManager>() != null
			&& Mathf.RoundToInt(g.transform.localPosition.x) == x && Mathf.RoundToInt(g.transform.localPosition.z) == z);
	}

	/// <summary>
	/// Returns null when the save has no record of that name, so a property read after it would
	/// throw.
	/// </summary>
	static LevelProps Props(string name) { return State.LevelProps.Find(p => p.Name == name); }
	/// <summary>
	/// Counts by name prefix, so pooled copies whose names carry a suffix still count.
	/// </summary>
	static int Spawned(string pool, string name) { return PoolManager.Pools[pool].transform.Cast<Transform>().Count(t => t.name.StartsWith(name)); }

	[Fact]
	public void SolvingALevelWalksTheBoyToTheGirlAndTheWinPanelOpensTheNextLevel()
	{
		using (var play = Play.Level(14))
		{
			// Two moves prepare the board and the third, given 1.2 s, joins the path.
			Swipes(play, "0 1 up", "3 1 down");
			play.Do("swipe 1 1 left", "wait 1.2");
			Assert.True(State.IsPathComplete);
			// The joined board takes no more swipes.
			play.Do("swipe 1 1 left", "swipe 0 0 up", "wait 0.1");
			Assert.Equal(3, State.Moves);
			var path = UnityEngine.Object.FindObjectOfType<TileManager>().Path;
			// The path runs from (1,0,-1) to (4,0,2), both outside the 0 to 3 cells the Tile
			// helper reads.
			Assert.Equal(new Vector3(1, 0, -1), path.First());
			Assert.Equal(new Vector3(4, 0, 2), path.Last());
			Assert.Equal(1, Spawned("FX", "FX_Firework"));
			play.Do("wait 3");
			Assert.Equal(1.1f, TileManager.nino.GetComponent<Animator>().GetFloat("Speed"));

			play.Do("wait 16");
			// Sixteen more seconds let the pair meet, fire Win on both Animators and open the win
			// panel.
			Assert.True(State.TheyMet && State.ShowWin);
			Assert.True(Vector3.Distance(TileManager.nino.position, TileManager.nina.position) <= 0.5f);
			Assert.Equal(1, Spawned("FX", "FX_Heart"));
			Assert.Contains("Win", TileManager.nino.GetComponent<Animator>().FiredTriggers);
			Assert.Contains("Win", TileManager.nina.GetComponent<Animator>().FiredTriggers);
			// The camera flew down from its board view (height 12.5) to the close-up.
			Assert.Equal(4.2f, Camera.main.transform.position.y, 1);
			Assert.NotNull(play.Find("panels.win"));
			Assert.True(Enumerable.Range(0, 3).All(i => play.Find("stars[" + i + "]") != null));
			Assert.Equal("3", play.Find("labels.winTotalMoves").GetComponent<Text>().text);
			LevelProps done = Props("Level-0-14");
			// Three moves here give 3 stars and a best of 3, but no medal.
			Assert.True(done.LevelComplete && done.Stars == 3 && done.BestMoves == 3 && !done.LevelCompleteWithMedal);
			// Winning unlocks the next level's record.
			Assert.True(Props("Level-0-15").LevelUnlock);

			play.Do("click buttons.next", "wait 3");
			Assert.Equal("Level1", SceneManager.GetActiveScene().name);
			Assert.Equal("Level-0-15", State.CurrentLevelName);
			// The next level loads in the same Level1 scene, its freezing tile at 1,1 starting at
			// 2 moves.
			Assert.Equal(2, Tile(1, 1).GetComponent<NextTileManager>().toFreezeMoves);
		}
	}

	[Fact]
	public void ASwipeShiftsTheRunOneCellAndWrapsTheEndTileUpToAStillTile()
	{
		using (var play = Play.Level(14))
		{
			// The four tiles of row z = 3, kept to compare by identity later.
			GameObject[] row = Enumerable.Range(0, 4).Select(x => Tile(x, 3)).ToArray();
			GameObject a = Tile(0, 2), b = Tile(1, 2);
			// Left: the leftmost wraps to the end of the run, which the still tile at 2,2 ends.
			play.Do("swipe 1 2 left", "swipe 0 3 right", "wait 1");
			// The run is cells 0 and 1, ended by the still tile at 2: b shifts to 0 and a wraps to
			// the run's end at 1.
			Assert.Same(b, Tile(0, 2));
			Assert.Same(a, Tile(1, 2));
			Assert.Equal(1, State.Moves);
			Assert.Same(row[0], Tile(0, 3));
			// A run blocked at once by the still tile, or by the board's edge, and the still tile itself move nothing.
			GameObject still = Tile(2, 2);
			Swipes(play, "3 2 left", "3 2 right", "2 2 up");
			Assert.Equal(1, State.Moves);
			Assert.Same(still, Tile(2, 2));
			// Right: the rightmost wraps to the first slot.
			Swipes(play, "1 3 right");
			// Worked example: row [r0, r1, r2, r3] swiped right becomes [r3, r0, r1, r2].
			Assert.Equal(new[] { row[3], row[0], row[1], row[2] }, Enumerable.Range(0, 4).Select(x => Tile(x, 3)));
			Assert.Equal(2, State.Moves);
		}
	}

	[Fact]
	public void WinPanelScoresStarsByMovesAndKeepsTheBest()
	{
		using (var play = Play.Level(9))
		{
			// Target 3: four moves give 2 stars (0.75), five give 1.
			Swipes(play, "2 1 down", "0 1 right", "0 1 up", "0 0 up");
			play.Do("wait 20");
			// stars[2] is missing and stars[1] shown, so two stars are lit.
			Assert.Null(play.Find("stars[2]"));
			Assert.NotNull(play.Find("stars[1]"));
			Assert.True(Props("Level-0-9").Stars == 2 && Props("Level-0-9").BestMoves == 4);
			// Four moves, above the target, earn no medal.
			Assert.Equal(0, State.TotalMedals);

			LevelsManager first = UnityEngine.Object.FindObjectOfType<LevelsManager>();
			play.Do("click buttons.winRestart", "wait 3");
			// The win panel's restart reloads the scene: a new LevelsManager and moves back at 0.
			Assert.NotSame(first, UnityEngine.Object.FindObjectOfType<LevelsManager>());
			Assert.Equal(0, State.Moves);
			Swipes(play, "2 1 down", "0 1 right", "0 1 right", "0 1 right", "0 1 down");
			play.Do("wait 20");
			Assert.Null(play.Find("stars[1]"));
			Assert.NotNull(play.Find("stars[0]"));
			// The panel shows this run's 5 beside the best 4, and the saved record keeps 2 stars
			// and 4 moves.
			Assert.Equal("5", play.Find("labels.winTotalMoves").GetComponent<Text>().text);
			Assert.Equal("4", play.Find("labels.winBestMoves").GetComponent<Text>().text);
			Assert.True(Props("Level-0-9").Stars == 2 && Props("Level-0-9").BestMoves == 4);
		}
	}

	[Fact]
	public void FewerMovesThanTheTargetEarnAMedalOncePerLevel()
	{
		using (var play = Play.Level(6))
		{
			play.Do("wait 1", "click buttons.helpClose", "wait 1");
			// Level-0-6's target is one more than its three hint moves.
			Swipes(play, "0 0 right", "2 1 down", "0 0 right");
			play.Do("wait 20");
			// Three moves, one under the target, earn one medal, the medal panel and three stars.
			Assert.Equal(1, State.TotalMedals);
			Assert.NotNull(play.Find("panels.medal"));
			Assert.True(Props("Level-0-6").LevelCompleteWithMedal && Props("Level-0-6").Stars == 3);

			play.Do("click buttons.winRestart", "wait 3");
			Swipes(play, "0 0 right", "2 1 down", "0 0 right");
			play.Do("wait 20");
			// Winning again the same way adds no medal and shows no medal panel.
			Assert.Equal(1, State.TotalMedals);
			Assert.Null(play.Find("panels.medal"));
		}
	}

	[Fact]
	public void WinningLevel16CompletesTheStageAndNextGoesToWorld()
	{
		using (var play = Play.Level(16))
		{
			// Winning level 16 completes stage A (index 0) and unlocks index 1; its next button
			// then goes to World.
			Swipes(play, "0 3 right", "0 3 right", "1 1 left", "0 2 down");
			play.Do("wait 20");
			Assert.True(State.Stages[0].Completed && State.Stages[1].Unlock);
			play.Do("click buttons.next", "wait 3");
			Assert.Equal("World", SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void UndoPutsBackTheLastMoveAndIsOffAtNoMovesAndInHintMode()
	{
		using (var play = Play.Level(11))
		{
			// At zero moves both undo and the in-level restart are off.
			Assert.False(play.On("buttons.undo") || play.On("buttons.restart2"));
			GameObject[] row = Enumerable.Range(0, 4).Select(x => Tile(x, 0)).ToArray();
			Swipes(play, "1 0 left");
			Assert.True(play.On("buttons.undo") && play.On("buttons.restart2"));
			play.Do("click buttons.undo", "wait 0.1");
			// Undo puts each tile of row 0 back in its cell, clears the move and turns undo off
			// again.
			Assert.Equal(row, Enumerable.Range(0, 4).Select(x => Tile(x, 0)));
			Assert.Equal(0, State.Moves);
			Assert.False(play.On("buttons.undo"));

			// In hint mode only the hinted move (0,2 right) goes, and undo and restart stay off.
			play.Do("click buttons.hint", "wait 1");
			// In hint mode a swipe off the hinted move counts nothing.
			Swipes(play, "1 0 left");
			Assert.Equal(0, State.Moves);
			Swipes(play, "0 2 right");
			Assert.Equal(1, State.Moves);
			// After the hinted move both buttons stay off, although a move was made.
			Assert.False(play.On("buttons.undo") || play.On("buttons.restart2"));
		}
	}

	[Fact]
	public void RestartPutsTheBoardBackAsItBeganAndShowsTheTitle()
	{
		using (var play = Play.Level(15))
		{
			var tiles = UnityEngine.Object.FindObjectOfType<TileManager>().TileObjects;
			// Each tile's name, local position and rotation joined into one string per tile.
			var start = tiles.Select(t => t.name + t.transform.localPosition + t.transform.localRotation.eulerAngles).ToList();
			GameObject freeze = Tile(1, 1);
			// The freezing tile moves once (2 -> 1), the auto-rotating tile turns.
			Swipes(play, "1 1 left", "1 0 right");
			Assert.Equal(1, freeze.GetComponent<NextTileManager>().toFreezeMoves);
			play.Do("click buttons.restart2", "wait 0.1");
			// The same tile objects are back at their start values, so restart2 resets the level
			// in place, unlike the win panel's restart which loads a new LevelsManager.
			Assert.Equal(start, tiles.Select(t => t.name + t.transform.localPosition + t.transform.localRotation.eulerAngles));
			Assert.Equal(2, freeze.GetComponent<NextTileManager>().toFreezeMoves);
			Assert.Equal(TileType.DownRight, Tile(1, 0).GetComponent<NextTileManager>().type);
			Assert.Equal(0, State.Moves);
			// The stage title is not up at 0.1 s but is by 1.2 s.
			Assert.Null(play.Find("panels.stageLevel"));
			play.Do("wait 1.2");
			Assert.NotNull(play.Find("panels.stageLevel"));
			Assert.False(play.On("buttons.undo"));
		}
	}

	[Fact]
	public void AfterGameOverSwipesDoNothingAndItsRestartReloadsTheLevel()
	{
		using (var play = Play.Level(7))
		{
			// Level 7's clock runs out within 31 s and ends the game.
			play.Do("wait 31");
			Assert.True(State.IsGameOver);
			// Swipes after game over count nothing.
			Swipes(play, "1 0 left");
			Assert.Equal(0, State.Moves);
			LevelsManager first = UnityEngine.Object.FindObjectOfType<LevelsManager>();
			// The game-over restart reloads the level, giving a new LevelsManager and clearing
			// game over.
			play.Do("click buttons.goRestart", "wait 3");
			Assert.NotSame(first, UnityEngine.Object.FindObjectOfType<LevelsManager>());
			Assert.False(State.IsGameOver);
		}
	}

	[Fact]
	public void FreezingTileFreezesAtZeroStopsRunsAndUndoUnfreezesIt()
	{
		using (var play = Play.Level(15))
		{
			GameObject freeze = Tile(1, 1);
			NextTileManager tile = freeze.GetComponent<NextTileManager>();
			// Two moves of the freezing tile, left then down, take its count from 2 to 0 and leave
			// it frozen at 0,0.
			Swipes(play, "1 1 left", "0 1 down");
			Assert.Equal(0, tile.toFreezeMoves);
			Assert.True(freeze.GetComponent<Animator>().GetBool("Freeze"));
			Assert.Same(freeze, Tile(0, 0));
			// Frozen, it takes no swipe and stops its column, so the count stays 2.
			Swipes(play, "0 0 up", "0 1 down");
			Assert.Equal(2, State.Moves);
			Assert.Same(freeze, Tile(0, 0));

			// Undo gives back one count, unfreezes it and returns it to 0,1.
			play.Do("click buttons.undo", "wait 0.1");
			Assert.Equal(1, tile.toFreezeMoves);
			Assert.False(freeze.GetComponent<Animator>().GetBool("Freeze"));
			Assert.Same(freeze, Tile(0, 1));
			// Frozen again, the run to its right leaves it and the auto-rotating corner turns.
			Swipes(play, "0 1 down", "1 0 right");
			Assert.Same(freeze, Tile(0, 0));
			Assert.Equal("DownLeftTile", Tile(2, 0).name);
			play.Do("wait 0.5");
			Assert.True(State.IsPathComplete);
		}
	}

	[Fact]
	public void AutoRotatingTileTurnsOnEachMoveAndUndoTurnsItBack()
	{
		using (var play = Play.Level(12))
		{
			GameObject corner = Tile(0, 2);
			// Sliding row 2 left wraps the corner from 0,2 to 2,2 and turns it from UpRightTile to
			// DownRightTile, yaw 180.
			Swipes(play, "1 2 left");
			Assert.Same(corner, Tile(2, 2));
			Assert.Equal("DownRightTile", corner.name);
			Assert.Equal(TileType.DownRight, corner.GetComponent<NextTileManager>().type);
			Assert.Equal(180f, corner.transform.eulerAngles.y, 1);
			// Undo turns it back to UpRightTile at yaw 90.
			play.Do("click buttons.undo", "wait 0.1");
			Assert.Equal("UpRightTile", corner.name);
			Assert.Equal(90f, corner.transform.eulerAngles.y, 1);
		}
		using (var play = Play.Level(8))
		{
			// A straight piece turns forward again on undo: Vertical, Horizontal, Vertical.
			GameObject straight = Tile(1, 1);
			Swipes(play, "1 1 left");
			Assert.Equal("HorizontalTile", straight.name);
			play.Do("click buttons.undo", "wait 0.1");
			Assert.Equal("VerticalTile", straight.name);
			Assert.Equal(180f, straight.transform.eulerAngles.y, 1);
		}
	}

	[Fact]
	public void AssemblingTileIsPartialAfterOneMoveAndCompleteAfterTwo()
	{
		using (var play = Play.Level(10))
		{
			GameObject part = Tile(1, 1);
			NextTileManager tile = part.GetComponent<NextTileManager>();
			// Unbuilt, it takes no swipe and stops its row: only the row below moves.
			Swipes(play, "1 1 left", "0 1 right", "1 0 left");
			// Only the third swipe, on row 0, moved anything.
			Assert.Equal(1, State.Moves);
			// One move in, Assemble is 1 with the collider off; the second move makes it 2 and
			// enables the collider.
			Assert.Equal(1, part.GetComponent<Animator>().GetInteger("Assemble"));
			Assert.False(part.GetComponent<Collider>().enabled);
			Swipes(play, "1 0 right");
			Assert.Equal(2, part.GetComponent<Animator>().GetInteger("Assemble"));
			Assert.True(part.GetComponent<Collider>().enabled);
			Swipes(play, "1 1 left");
			// Built, the tile now slides with its row.
			Assert.Same(part, Tile(0, 1));

			// Each undo takes back one assembly step: 2 with the collider on, then 1 with it off.
			play.Do("click buttons.undo", "wait 0.1");
			Assert.True(tile.movesToAssemble == 2 && part.GetComponent<Collider>().enabled);
			play.Do("click buttons.undo", "wait 0.1");
			Assert.Equal(1, tile.movesToAssemble);
			Assert.False(part.GetComponent<Collider>().enabled);
		}
	}

	[Fact]
	public void PauseShowsTheLanguageFlagAndSettingsAndResumesAfterHalfASecond()
	{
		using (var play = Play.Level(11))
		{
			Assert.Equal("Stage A\nLevel 11", play.Find("labels.levelName").GetComponent<Text>().text);
			// Setting the state's language decides which flag the pause panel shows.
			State.Language = "German";
			play.Do("click buttons.pause", "wait 0.1");
			Assert.True(State.IsPaused);
			Assert.Null(play.Find("panels.top"));
			Assert.Equal("flag-German", play.Find("buttons.language").GetComponent<Image>().sprite.name);
			// One click each: the language moves from German to Italian, shadows go off and the
			// listener volume drops to 0.
			play.Do("click buttons.language", "click buttons.shadow", "click buttons.music", "wait 0.1");
			Assert.Equal("Italian", LocalizationManager.CurrentLanguage);
			Assert.Equal("flag-Italian", play.Find("buttons.language").GetComponent<Image>().sprite.name);
			Light light = Object.FindObjectOfType<Light>();
			Assert.True(light.shadows == LightShadows.None && !State.ShadowOnOff);
			Assert.Equal(0f, AudioListener.volume);
			// A second click of each toggle turns them back: hard shadows and volume 1.
			play.Do("click buttons.shadow", "click buttons.music", "wait 0.1");
			Assert.True(light.shadows == LightShadows.Hard && State.ShadowOnOff && AudioListener.volume == 1f);
			// The pause panel covers the board: a swipe under it moves nothing.
			play.Do("swipe 0 2 right", "wait 1");
			Assert.Equal(0, State.Moves);

			// Resume keeps the game paused for about half a second: still paused at 0.3 s, running
			// at 0.6 s, with the pause panel gone and the top panel back.
			play.Do("click buttons.resume", "wait 0.3");
			Assert.True(State.IsPaused);
			play.Do("wait 0.3");
			Assert.False(State.IsPaused);
			Assert.Null(play.Find("panels.pause"));
			Assert.NotNull(play.Find("panels.top"));
			// The title leaves five seconds after it came, and is off two seconds later.
			play.Do("wait 6");
			Assert.Null(play.Find("panels.stageLevel"));

			// With sound off, the next level's pause panel shows the music off icon.
			play.Restart(aa => aa.SfxOnOff = false).OpenLevel(11);
			play.Do("wait 1", "click buttons.pause", "wait 0.1");
			Assert.Equal("icons.off", play.Find("buttons.music").GetComponent<Image>().sprite.name);
		}
	}

	[Fact]
	public void EscapeClosesTheTopmostOverlayAndFocusLossPausesOnlyDuringPlay()
	{
		using (var play = Play.Level(4))
		{
			play.Do("wait 1");
			Assert.NotNull(play.Find("panels.help"));
			// Escape closes only the topmost overlay: first the help, then a second press opens
			// the pause panel and a third resumes at once, without the resume button's half-second
			// delay.
			play.Do("key Escape");
			Assert.True(play.Find("panels.help") == null && !State.IsPaused);
			play.Do("key Escape");
			Assert.True(State.IsPaused && play.Find("panels.pause") != null);
			play.Do("key Escape");
			Assert.False(State.IsPaused);
			// Losing focus pauses during play; the next Escape resumes.
			play.Do("focus off");
			Assert.True(State.IsPaused);
			play.Do("key Escape");

			Swipes(play, "1 1 left");
			// Once the path joins and the pair walk, Escape and focus loss no longer pause.
			play.Do("swipe 0 1 down", "wait 2");
			Assert.True(State.IsPathComplete && !State.TheyMet);
			play.Do("key Escape", "focus off");
			Assert.False(State.IsPaused);
			// On the win panel Escape returns to LevelSelect.
			play.Do("wait 20", "key Escape", "wait 3");
			Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
		}
	}
}
