/*
 * Keeps one persistent service object that owns wrappers for Unity Analytics and Remote Settings.
 * Awake keeps the first instance, destroys any later duplicate before it initializes, and builds
 * both wrappers. RemoteSettings copies the inspector DefaultSettings pairs into a dictionary at
 * that moment, so later edits to the array are not seen. Each typed getter passes the stored
 * default to Unity's Remote Settings when one exists and parses, and otherwise calls the overload
 * without a default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityService : MonoBehaviour
{
	public Pair[] DefaultSettings;

	[Serializable]
	public struct Pair
	{
		public string Key;
		public string Value;
	}

	public static UnityService instance {get;private set;}

	public Analytics Analytics {get;private set;}
	public RemoteSettings RemoteSettings {get;private set;}

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if(this != instance)
		{
			// Duplicates are destroyed along with their whole GameObject and return before
			// initializing or persisting anything.
			DestroyImmediate(gameObject);
			return;
		}

		this.Initialize();
		DontDestroyOnLoad(gameObject);
	}

	void Initialize()
	{
		this.Analytics = new Analytics(this);	
		this.RemoteSettings = new RemoteSettings(this);
	}
}

public class Analytics
{
	public UnityService UnityService {get;private set;}
	public Analytics(UnityService s)
	{
		this.UnityService = s;
	}

	static public string ValuesToString(Dictionary<string, object> values)
	{
		if(values == null)
		{
			return string.Empty;
		}

		var buffer = new List<string>();
		foreach(var pair in values)
		{
			// Pairs are joined as key:value with commas, so entries a=1 and b=2 become a:1,b:2 in
			// the dictionary's enumeration order.
			buffer.Add(pair.Key + ":" + pair.Value.ToString());
		}

		return string.Join(",", buffer.ToArray());
	}

	public void Report(string tag, Dictionary<string, object> values = null)
	{
		Debug.Log("Logging a event: " + tag + " values => " + ValuesToString(values));
		UnityEngine.Analytics.Analytics.CustomEvent(tag, values);
	}
}

public class RemoteSettings
{
	public UnityService UnityService {get;private set;}
	public Dictionary<string,string> DefaultSettings {get;private set;}
	public RemoteSettings(UnityService s)
	{
		this.UnityService = s;
		this.DefaultSettings = new Dictionary<string, string>();

		foreach(var pair in this.UnityService.DefaultSettings)
		{
			// Indexer assignment means a repeated key keeps the value of its last pair.
			this.DefaultSettings[pair.Key] = pair.Value;
		}
	}

	public string GetString(string key)
	{
		string defaultValue;
		if(this.DefaultSettings.TryGetValue(key, out defaultValue))
		{
			return UnityEngine.RemoteSettings.GetString(key, defaultValue);
		}
		else
		{
			return UnityEngine.RemoteSettings.GetString(key);
		}
	}


	public bool GetBool(string key)
	{
		string defaultValueString;
		bool defaultValue;
		// A default that fails to parse is dropped silently. For example, yes is not a valid bool,
		// so the overload without a default is used.
		if(this.DefaultSettings.TryGetValue(key, out defaultValueString) && bool.TryParse(defaultValueString, out defaultValue))
		{
			return UnityEngine.RemoteSettings.GetBool(key, defaultValue);
		}
		else
		{
			return UnityEngine.RemoteSettings.GetBool(key);
		}
	}

	public float GetFloat(string key)
	{
		string defaultValueString;
		float defaultValue;
		// Floats parse with the invariant culture, so 1.5 reads as 1.5 whatever the device locale.
		if(this.DefaultSettings.TryGetValue(key, out defaultValueString) && float.TryParse(defaultValueString, NumberStyles.Float, CultureInfo.InvariantCulture, out defaultValue))
		{
			return UnityEngine.RemoteSettings.GetFloat(key, defaultValue);
		}
		else
		{
			return UnityEngine.RemoteSettings.GetFloat(key);
		}
	}

	public int GetInt(string key)
	{
		string defaultValueString;
		int defaultValue;
		if(this.DefaultSettings.TryGetValue(key, out defaultValueString) && int.TryParse(defaultValueString, out defaultValue))
		{
			return UnityEngine.RemoteSettings.GetInt(key, defaultValue);
		}
		else
		{
			return UnityEngine.RemoteSettings.GetInt(key);
		}
	}
}
