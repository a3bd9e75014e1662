/*
 * Shows a debug overlay in the top-right corner: an optional FPS box, averaged over half-second
 * windows, and the managed heap size from GC.GetTotalMemory in megabytes.
 */
using System;
using UnityEngine;

/// <summary>
/// デバッグ用 フレームレートとメモリ使用量の表示
/// </summary>
public class AllocMem : MonoBehaviour
{
	/// <summary>フレームレートを表示するか</summary>
	public bool showFPS = false;

	/// <summary>フレームレートを計り直す間隔(秒)</summary>
	private const float FpsInterval = 0.5f;

	private float m_fps = 0f;
	private float m_time = 0f;
	private int m_frames = 0;

	private void Update()
	{
		// 一定間隔ごとのフレーム数から求める
		m_time += Time.deltaTime;
		m_frames++;
		// Averaging over a window steadies the reading; for example 31 frames in 0.516 s give
		// about 60.1 FPS, and then both counters restart.
		if (m_time >= FpsInterval)
		{
			m_fps = m_frames / m_time;
			m_time = 0f;
			m_frames = 0;
		}
	}

	private void OnGUI()
	{
		float _x = Screen.width - 208;
		float _y = 8;
		if (showFPS)
		{
			GUI.Box(new Rect(_x, _y, 200, 24), string.Format("FPS {0:0.0}", m_fps));
			_y += 28;
		}
		float _mb = GC.GetTotalMemory(false) / (1024f * 1024f);
		GUI.Box(new Rect(_x, _y, 200, 24), string.Format("Mem {0:0.00}MB", _mb));
	}
}
