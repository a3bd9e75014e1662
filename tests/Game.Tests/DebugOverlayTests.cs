using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The debug overlays: the End key, the FPS and log views, the log file.</summary>
public class DebugOverlayTests
{
	[Fact]
	public void EndKeyShowsTheFpsAndTheLogClearEmptiesTheLogEndHidesBothAndTheLogFileIsWritten()
	{
		string path = GameHost.NewDataPath();
		GameHost.Boot(path);
		Assert.Empty(GUI.Lines);

		GameHost.Do("key End");
		GameHost.Run(0.6f);
		Assert.Contains(GUI.Lines, l => l.StartsWith("FPS ") && l != "FPS 0.0");
		Assert.Contains(GUI.Lines, l => l.StartsWith("Mem "));
		Assert.Contains(GUI.Lines, l => l.Contains("アクティブシーン(True):SceneMain"));

		GameHost.Do("click クリア");
		GameHost.Run(0.1f);
		Assert.Contains("[クリア]", GUI.Lines);
		Assert.DoesNotContain(GUI.Lines, l => l.Contains("アクティブシーン"));

		GameHost.Do("key End");
		GameHost.Run(0.1f);
		Assert.Empty(GUI.Lines);
		Assert.Null(GameHost.Find("AllocMem"));
		Assert.Null(GameHost.Find("DispLog"));

		// Assert.Single also requires exactly one log file for this boot.
		string[] files = Directory.GetFiles(Path.Combine(path, "AppData"), "Log*.txt");
		Assert.Contains("ChangeScene(\"SceneMain\")", File.ReadAllText(Assert.Single(files)));
		GameHost.NoExceptions();
	}
}
