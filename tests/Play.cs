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

	public GameObject Find(string name)
	{
		return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(Data)) Directory.Delete(Data, true);
	}
}
