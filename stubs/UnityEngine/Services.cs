// Stand-ins for the services that are not rebuilt here: Unity Ads (initialised, always ready, Show answers
// Finished to the callback on the next frame), Unity Analytics (logs each event), RemoteSettings (answers the
// default) and the Android Java bridge (logs each call with its arguments). Each logs what the game asked of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_className;
		public AndroidJavaObject(string className, params object[] args) { m_className = className; }
		public void Call(string methodName, params object[] args)
		{
			Engine.Log("Android " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public static class RemoteSettings
	{
		public static bool GetBool(string key) { return false; }
		public static bool GetBool(string key, bool defaultValue) { return defaultValue; }
		public static float GetFloat(string key) { return 0f; }
		public static float GetFloat(string key, float defaultValue) { return defaultValue; }
		public static int GetInt(string key) { return 0; }
		public static int GetInt(string key, int defaultValue) { return defaultValue; }
		public static string GetString(string key) { return ""; }
		public static string GetString(string key, string defaultValue) { return defaultValue; }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; Engine.Log("Ads initialized " + gameId); }
		public static bool IsReady(string placementId) { return isInitialized; }
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Engine.Log("Ads show " + placementId);
			Engine.InvokeNextFrame(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var parts = new List<string>();
			if (eventData != null) foreach (var p in eventData) parts.Add(p.Key + "=" + p.Value);
			Engine.Log("Analytics " + customEventName + " {" + string.Join(", ", parts) + "}");
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Only the namespace is imported by the game (IGestureDetector.cs).</summary>
	internal static class Namespace { }
}

namespace UnityEngine.Rendering
{
	/// <summary>Only the namespace is imported by the game (MaterialQuadGnm.cs).</summary>
	internal static class Namespace { }
}
