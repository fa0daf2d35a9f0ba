using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start (example/) does, with a fresh data folder, and plays commands.
/// </summary>
public class Play : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public Play(bool start = true)
	{
		Engine.Echo = false;
		// A device in English, whatever LANG the tests run under.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
		if (start) Start();
	}

	public void Start()
	{
		Example.Program.Start(Data, Path.Combine(AppContext.BaseDirectory, "levels.json"));
	}

	/// <summary>Runs command lines and returns what they print.</summary>
	public string Do(params string[] lines)
	{
		return string.Concat(lines.Select(Example.Program.Run));
	}

	/// <summary>From the splash to the bare World screen (the first daily reward panel closed).</summary>
	public void ToWorld()
	{
		Do("wait 6");
		if (Find("uibuttons.closeReward") != null) Do("click uibuttons.closeReward", "wait 1");
	}

	/// <summary>From the splash into a level of stage A, as a player whose saved progress has it unlocked.</summary>
	public void OpenLevel(int number)
	{
		ToWorld();
		string name = "Level-0-" + number;
		if (!GameManager.State.LevelProps.Exists(p => p.Name == name))
			GameManager.State.LevelProps.Add(new LevelProps { Name = name, LevelUnlock = true });
		Do("press Stage-A", "wait 2.5", "click Level-" + number, "wait 6");
	}

	/// <summary>Level-0-n of stage A from a fresh start, its title, help or offer due; complete: the level done before.</summary>
	public static Play Level(int number, bool adReady = true, bool complete = false)
	{
		var play = new Play();
		UnityEngine.Advertisements.Advertisement.AdAvailable = adReady;
		if (complete)
		{
			play.ToWorld();
			GameManager.State.LevelProps.Add(new LevelProps { Name = "Level-0-" + number, LevelUnlock = true, LevelComplete = true });
		}
		play.OpenLevel(number);
		play.Do("wait 1");
		return play;
	}

	/// <summary>Saves a change to the state and starts the game again on that saved data, as a player's next session.</summary>
	public Play Restart(Action<GameAA> change, bool toWorld = false)
	{
		change(GameManager.State);
		DataManager.Save();
		Start();
		if (toWorld) ToWorld(); else Do("wait 6");
		return this;
	}

	public GameObject Find(string name)
	{
		return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	public bool On(string button) { return Find(button).GetComponent<UnityEngine.UI.Button>().enabled; }

	public void Dispose()
	{
		string[] exceptions = Engine.Logs.Where(l => l.StartsWith("Exception")).ToArray();
		Engine.Reset();
		if (Directory.Exists(Data)) Directory.Delete(Data, true);
		Assert.Empty(exceptions);
	}
}
