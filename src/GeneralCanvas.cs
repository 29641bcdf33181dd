using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Kept from scene to scene: loads the saved game data and saves it, and holds the rate and
/// video-ad countdowns that AdMan runs.
/// </summary>
public class GeneralCanvas : MonoBehaviour
{
	public static GeneralCanvas instance;
	public GameData gameDataObject;
	public float rateTimer = 120f;
	public float videoAdTimer = 750f;

	void Awake()
	{
		instance = this;

		// A first start has no save file yet.
		if(File.Exists(SavePath()))
		{
			using(FileStream file = File.OpenRead(SavePath()))
			{
				gameDataObject = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(file);
			}
		}
		else
		{
			gameDataObject = new GameData();
		}
	}
	static string SavePath()
	{
		return Path.Combine(Application.persistentDataPath, "GameData.xml");
	}
	public void SaveGameDataToFile(GameData data)
	{
		using(FileStream file = File.Create(SavePath()))
		{
			new XmlSerializer(typeof(GameData)).Serialize(file, data);
		}
	}
	/// <summary>
	/// True when 5 hours or more have passed since the last video-ad credit, or there was none.
	/// </summary>
	public bool CanVideoAdsBeShown()
	{
		return DateTime.Now - gameDataObject.lastVideoAdTime >= TimeSpan.FromHours(5);
	}
	public void ResetVideoAdsTime()
	{
		gameDataObject.lastVideoAdTime = DateTime.Now;
		SaveGameDataToFile(gameDataObject);
	}
}

/// <summary>
/// What the game saves.
/// </summary>
public class GameData
{
	public bool fullVersionBool;
	public bool userRated;
	public int messagesCount;
	public int numberOfHints;
	public DateTime lastVideoAdTime;
}
