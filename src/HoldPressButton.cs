/*
 * Repeats a registered action every intervalAction seconds of real time while the attached button
 * is held, and can optionally fire it once at the moment of pressing.
 */
using UnityEngine;
using System;

/// <summary>
/// UIButtonを拡張して
/// 長押し時間ごとに処理可能に
/// </summary>
[RequireComponent(typeof(UIButton))]
public class HoldPressButton : MonoBehaviour
{
	[SerializeField]
	float intervalAction = 0.2f;
	// 押した当着にアクションを呼ぶ
	[SerializeField]
	private bool callActionFirstPress;

	float nextTime = 0f;

	/// <summary>
	/// 押されているかどうか
	/// </summary>
	public bool pressed { get; private set; }

	Action actionHoldPress;

	private void Update()
	{
		if( pressed && nextTime < Time.realtimeSinceStartup ){
			// Real time ignores Time.timeScale, so repeats continue while the game is paused.
			nextTime = Time.realtimeSinceStartup + intervalAction;

			// アクション実行
			if( actionHoldPress != null ){
				actionHoldPress();
			}
		}
	}

	/// <summary>
	/// 押下状態が変わった時に呼ばれるイベント
	/// </summary>
	private void OnPress (bool pressed)
	{
		this.pressed = pressed;

		// Resetting here delays the first repeat by a full interval after pressing.
		nextTime = Time.realtimeSinceStartup + intervalAction;

		// 押した当着にアクションを呼ぶ
		if( pressed && callActionFirstPress ){
			if( actionHoldPress != null ){
				actionHoldPress();
			}
		}
	}

	/// <summary>
	/// 押している時間ごとに呼びたいアクションを登録できます
	/// </summary>
	public void SetActionHoldPress( Action action ){
		// Replaces any earlier action; null disables it.
		actionHoldPress = action;
	}
}
