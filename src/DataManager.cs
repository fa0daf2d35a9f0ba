using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps the shared state (GameManager.State, every saved field) in one XML file under persistentDataPath.
/// </summary>
public static class DataManager
{
	static readonly XmlSerializer serializer = new XmlSerializer(typeof(GameAA));

	static string FilePath {
		get { return Path.Combine(Application.persistentDataPath, "GameAA.xml"); }
	}

	public static void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using (var stream = File.Create(FilePath)) {
			serializer.Serialize(stream, GameManager.State);
		}
	}

	/// <summary>
	/// Replaces the state with the saved one; without a saved file the state stays as it is.
	/// </summary>
	public static void Load()
	{
		if (!File.Exists(FilePath))
			return;
		using (var stream = File.OpenRead(FilePath)) {
			GameManager.State = (GameAA)serializer.Deserialize(stream);
		}
	}
}
