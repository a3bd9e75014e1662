/*
 * Polls mouse button 0 each frame: the press frame raises TouchStart, and each later frame it is
 * held raises Drag, so both never fire in one frame and a release raises nothing. Each raise
 * passes a fresh argument holding the mouse position at that moment.
 */
using System;
using UnityEngine;

/// <summary>
/// タッチ入力
/// 毎フレームInputを見て、押した瞬間はTouchStart、押している間(次のフレームから)はDragを通知する
/// </summary>
public class TouchManager : SingletonMonoBehaviour<TouchManager>
{
	/// <summary>タッチ開始</summary>
	public event EventHandler<CustomInputEventArgs> TouchStart;

	/// <summary>ドラッグ(押している間、移動していてもいなくても)</summary>
	public event EventHandler<CustomInputEventArgs> Drag;

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_Raise(TouchStart);
		}
		else if (Input.GetMouseButton(0))
		{
			_Raise(Drag);
		}
	}

	private void _Raise(EventHandler<CustomInputEventArgs> i_handler)
	{
		// Null when the event has no subscribers; the handler arrives as a parameter, so the check
		// and the call use the same delegate.
		if (i_handler != null)
		{
			i_handler(this, new CustomInputEventArgs(new CustomInput(Input.mousePosition)));
		}
	}
}

/// <summary>
/// 1フレーム分の入力
/// </summary>
public class CustomInput
{
	/// <summary>スクリーン座標</summary>
	public Vector3 ScreenPosition { get; private set; }

	public CustomInput(Vector3 i_screenPosition)
	{
		ScreenPosition = i_screenPosition;
	}
}

/// <summary>
/// TouchManagerのイベント引数
/// </summary>
public class CustomInputEventArgs : EventArgs
{
	public CustomInput Input { get; private set; }

	public CustomInputEventArgs(CustomInput i_input)
	{
		Input = i_input;
	}
}
