using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game in this process as the host does, each boot as a fresh start of the program:
/// the engine and the game's static fields go back to their first values.</summary>
public static class GameHost
{
	static readonly List<KeyValuePair<FieldInfo, object>> s_statics = Snapshot();
	public static readonly List<string> Log = new List<string>();

	static List<KeyValuePair<FieldInfo, object>> Snapshot()
	{
		var list = new List<KeyValuePair<FieldInfo, object>>();
		var types = new List<Type>();
		foreach (Type t in typeof(GameController).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters) continue;
			types.Add(t);
			if (t.BaseType != null && t.BaseType.IsGenericType) types.Add(t.BaseType);
		}
		foreach (Type t in types)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsLiteral || f.IsInitOnly) continue;
				object v = f.GetValue(null);
				if (v == null || v is string || v.GetType().IsValueType) list.Add(new KeyValuePair<FieldInfo, object>(f, v));
			}
		return list;
	}

	/// <summary>A new data folder for a first start.</summary>
	public static string NewDataPath()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	/// <summary>Starts the program on that data folder and runs it for the given seconds (to the title).</summary>
	public static void Boot(string dataPath, float seconds = 4f)
	{
		foreach (var s in s_statics) s.Key.SetValue(null, s.Value);
		Player.RealTime = false;
		Log.Clear();
		// Before the boot: the first scene's Awake already reads PlayerPrefs and logs.
		Engine.LogHandler = Log.Add;
		Engine.PersistentDataPath = dataPath;
		Player.Boot();
		Run(seconds);
	}

	public static void Run(float seconds) { Player.Command("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
	public static string Do(string command) { return Player.Command(command); }
	public static GameObject Find(string path) { return Engine.FindPath(path); }

	public static GlobalObjects GO { get { return GlobalObjects.Instance; } }
	public static SaveData Data { get { return GO.UD.data; } }

	/// <summary>Reads the save the game wrote to PlayerPrefs, as its next start would.</summary>
	public static SaveData Saved()
	{
		PlayerPrefs.Save();
		var prefs = typeof(PlayerPrefs).GetMethod("Unload", BindingFlags.Static | BindingFlags.NonPublic);
		prefs.Invoke(null, null);
		return FileController.Load<SaveData>("LorlariaAdsData");
	}

	/// <summary>No script threw since the boot.</summary>
	public static void NoExceptions() { Assert.Empty(Engine.Exceptions); }
}
