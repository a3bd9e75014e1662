// The host: plays the Unity player's part. It builds each scene's root objects when the game loads it (the
// scenes themselves are not written), starts SceneStart, runs frames at about 30 a second in real time, prints
// the log, and between frames reads commands from standard input, one a line:
//   wait SECONDS | click PATH | touch X Y | drag X1 Y1 X2 Y2 | key NAME | pause | resume | show | quit
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
	/// <summary>Paces the frames in real time (off in tests, which step as fast as they can).</summary>
	public static bool RealTime = true;
	static readonly Stopwatch s_clock = new Stopwatch();

	public static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Boot();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Command(line);
			if (output.Length > 0) Console.Write(output);
		}
		Engine.Quit();
		return 0;
	}

	/// <summary>Starts the player: a clean engine, the scene builder, then SceneStart.</summary>
	public static void Boot()
	{
		Engine.Reset();
		Engine.SceneBuilder = BuildScene;
		Engine.Start("SceneStart");
		s_clock.Restart();
	}

	/// <summary>Builds the root objects of a scene, as the scene file would hold them.</summary>
	public static void BuildScene(string scene)
	{
		if (scene == "SceneStart")
		{
			var start = new GameObject("SceneStart");
			start.AddComponent<SceneStart>();
		}
		else if (scene == "SceneMain")
		{
			var uiRoot = new GameObject("UI Root");
			uiRoot.SetActive(false);
			UIRoot root = uiRoot.AddComponent<UIRoot>();
			uiRoot.transform.localScale = new Vector3(2f / root.manualHeight, 2f / root.manualHeight, 2f / root.manualHeight);
			Engine.Place((GameObject)Resources.Load("Data/NGUI/Prefabs/00_common/MainHeader"), uiRoot.transform, true);
			GameObject farm = Engine.Place((GameObject)Resources.Load("Prefabs/FarmBg"), null, false);
			var main = new GameObject("SceneMain");
			main.SetActive(false);
			main.AddComponent<SceneMain>();
			uiRoot.SetActive(true);
			farm.SetActive(true);
			main.SetActive(true);
		}
		else
		{
			Engine.Log("Player: the scene " + scene + " is not in this build");
		}
	}

	/// <summary>Runs one frame, paced to real time when RealTime is set.</summary>
	public static void Frame()
	{
		Engine.Step();
		if (!RealTime) return;
		double wait = Engine.FrameTime * 1000.0 - s_clock.Elapsed.TotalMilliseconds;
		if (wait > 0) Thread.Sleep((int)wait);
		s_clock.Restart();
	}

	/// <summary>As NGUI's touch: the modal back area, just under the top modal, covers every panel below it.</summary>
	static bool UnderModalBack(GameObject go)
	{
		GameObject back = Engine.FindPath("Back(Clone)");
		for (Transform t = go.transform; back != null && t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null) return panel.depth <= back.GetComponent<UIPanel>().depth;
		}
		return false;
	}

	/// <summary>Carries out one command and answers what it prints.</summary>
	public static string Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		var inv = CultureInfo.InvariantCulture;
		// A command with missing or bad arguments is answered as an unknown one.
		try
		{
			switch (w[0])
			{
				case "wait":
					for (int n = (int)Math.Round(float.Parse(w[1], inv) / Engine.FrameTime); n > 0 && !Engine.QuitRequested; n--) Frame();
					return "";
				case "click":
				{
					string path = line.Trim().Substring(6).Trim();
					GameObject go = Engine.FindPath(path);
					if (go != null && UnderModalBack(go)) return "click: under the modal back at " + path + "\n";
					if (go != null)
					{
						Engine.SendMessage(go, "OnPress", true);
						Engine.SendMessage(go, "OnClick");
						Engine.SendMessage(go, "OnPress", false);
					}
					else if (GUI.Lines.Contains("[" + path + "]")) GUI.Click(path);
					else return "click: nothing active at " + path + "\n";
					Frame();
					return "";
				}
				case "touch":
					Input.SetPointer(new Vector3(float.Parse(w[1], inv), float.Parse(w[2], inv), 0f), true);
					Frame();
					Input.SetPointer(Input.mousePosition, false);
					Frame();
					return "";
				case "drag":
				{
					Vector3 from = new Vector3(float.Parse(w[1], inv), float.Parse(w[2], inv), 0f);
					Vector3 to = new Vector3(float.Parse(w[3], inv), float.Parse(w[4], inv), 0f);
					for (int i = 0; i <= 10; i++)
					{
						Input.SetPointer(from + (to - from) * (i / 10f), true);
						Frame();
					}
					Input.SetPointer(to, false);
					Frame();
					return "";
				}
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					Frame();
					return "";
				case "pause":
					Engine.Pause(true);
					return "";
				case "resume":
					Engine.Pause(false);
					Frame();
					return "";
				case "show":
					return Show();
				case "quit":
					Application.Quit();
					return "";
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) { }
		return "unknown command: " + w[0] + "\n";
	}

	/// <summary>The screen: the active objects with their screen positions, label texts, toggles, sliders,
	/// sound volumes, renderer textures, and the IMGUI lines.</summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		sb.AppendLine("--- scene " + Engine.CurrentScene + " (frame " + Time.frameCount + ")");
		GameObject camObj = GameObject.Find("Main Camera");
		Camera cam = camObj != null ? camObj.GetComponent<Camera>() : null;
		foreach (GameObject root in Engine.Roots()) ShowTree(root, 0, cam, sb);
		foreach (string l in GUI.Lines) sb.AppendLine("gui: " + l);
		sb.AppendLine("---");
		return sb.ToString();
	}

	static void ShowTree(GameObject go, int depth, Camera cam, StringBuilder sb)
	{
		if (!go.activeSelf) return;
		var parts = new List<string> { new string(' ', depth * 2) + go.name };
		if (cam != null && go.GetComponent<Collider2D>() != null)
		{
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			parts.Add(string.Format(CultureInfo.InvariantCulture, "@({0:F0},{1:F0})", p.x, p.y));
		}
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(label.text)) parts.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null) parts.Add("toggle=" + (toggle.value ? "on" : "off"));
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null) parts.Add(string.Format(CultureInfo.InvariantCulture, "slider={0:F2}", slider.value));
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null) parts.Add(string.Format(CultureInfo.InvariantCulture, "volume={0:F2}", audio.volume));
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.material.mainTexture != null && renderer.material.mainTexture.name != "blank") parts.Add("texture=" + renderer.material.mainTexture.name);
		if (go.GetComponent<UIButton>() != null) parts.Add("[button]");
		sb.AppendLine(string.Join(" ", parts));
		foreach (Transform child in go.transform) ShowTree(child.gameObject, depth + 1, cam, sb);
	}
}
