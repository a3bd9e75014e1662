/*
 * Moves a coverage value between 0 and 1 over a given time and then calls a callback; FadeOut and
 * FadeIn both start from the current value, so a reversed fade carries on from where the last one
 * stopped. Each fade takes a new number, and an older coroutine stops at its next frame without
 * calling its callback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面のフェード
/// マスクテクスチャで画面を覆う割合(0:覆わない～1:全部覆う)を時間で変えて、終わったらコールバックを呼ぶ
/// </summary>
public class FadeCamera : SingletonMonoBehaviour<FadeCamera>
{
	/// <summary>覆っている割合(0～1)</summary>
	private float m_fadeRate = 0f;

	/// <summary>フェード番号(新しいフェードが始まったら古いフェードは止まる)</summary>
	private int m_fadeNo = 0;

	/// <summary>
	/// マスクテクスチャを差し替える
	/// </summary>
	public void UpdateMaskTexture(Texture i_texture)
	{
		Renderer _renderer = GetComponent<Renderer>();
		if (_renderer != null)
		{
			_renderer.material.mainTexture = i_texture;
		}
	}

	/// <summary>
	/// フェードアウト(画面を覆う)。終わったらi_actionを呼ぶ
	/// </summary>
	public void FadeOut(float i_time, Action i_action)
	{
		StartCoroutine(_Fade(m_fadeRate, 1f, i_time, i_action));
	}

	/// <summary>
	/// フェードイン(画面を出す)。終わったらi_actionを呼ぶ
	/// </summary>
	public void FadeIn(float i_time, Action i_action)
	{
		StartCoroutine(_Fade(m_fadeRate, 0f, i_time, i_action));
	}

	private IEnumerator _Fade(float i_from, float i_to, float i_time, Action i_action)
	{
		int _no = ++m_fadeNo;
		float _elapsed = 0f;
		// With a time of zero or less the loop is skipped, and the value and callback are applied
		// at once.
		while (_elapsed < i_time)
		{
			yield return null;
			// 後から別のフェードが始まった
			if (_no != m_fadeNo)
			{
				yield break;
			}
			_elapsed += Time.deltaTime;
			// For a 1.4 s fade out from 0, the rate is 0.5 after 0.7 s; Clamp01 keeps a long last
			// frame from overshooting 1.
			m_fadeRate = Mathf.Lerp(i_from, i_to, Mathf.Clamp01(_elapsed / i_time));
		}
		m_fadeRate = i_to;

		if (i_action != null)
		{
			i_action();
		}
	}
}
