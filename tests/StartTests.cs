/*
 * Two xUnit tests run the game through a Play session and scripted commands, then start it again
 * to check that what one run saves is what the next run loads.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartCreatesDataAndASecondStartLoadsIt()
	{
		using (var play = new Play())
		{
			play.Do("wait 6");
			Assert.Equal("World", SceneManager.GetActiveScene().name);
			GameAA aa = GameManager.State;
			Assert.Equal(6, aa.Islands.Count);
			Assert.True(aa.Islands[0].Unlock);
			Assert.False(aa.Islands[1].Unlock);
			Assert.True(aa.Islands[4].Comingsoon && aa.Islands[5].Comingsoon);
			Assert.Equal(99, aa.Stages.Count);
			Assert.Equal("AC", aa.Stages[28].Name);
			Assert.Equal(7, aa.Stages[28].IdWorld);
			Assert.Equal("", aa.Stages[29].Name);
			Assert.True(aa.Stages[0].Unlock);
			Assert.False(aa.Stages[1].Unlock);
			Assert.Equal(3, aa.AvailableHints);
			Assert.Equal("English", aa.Language);
			Assert.True(File.Exists(Path.Combine(play.Data, "GameAA.xml")));

			// Setting hints to 7 and saving before the restart shows that the second start loads
			// the file, since freshly created data would give 3 again.
			aa.AvailableHints = 7;
			DataManager.Save();
			play.Start();
			play.Do("wait 6");
			Assert.Equal(7, GameManager.State.AvailableHints);
		}
	}

	[Fact]
	public void PlayFileSolvesTheFirstLevelAndTheNextRunStartsFromIt()
	{
		using (var play = new Play())
		{
			// Each line of play.txt, read from the test binaries folder, is passed to Do as a
			// command, and the returned output is searched for the win label and the level
			// summary.
			string output = play.Do(File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "play.txt")));
			Assert.Contains("labels.winBestMoves \"1\"", output);
			Assert.Contains("levels: 0-1*3/1 0-2+", output);

			play.Start();
			play.Do("wait 6");
			Assert.True(GameManager.State.LevelProps.Find(p => p.Name == "Level-0-1").LevelComplete);
			Assert.True(GameManager.State.LevelProps.Find(p => p.Name == "Level-0-2").LevelUnlock);
		}
	}
}
