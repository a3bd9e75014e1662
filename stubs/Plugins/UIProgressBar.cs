// Stand-in for NGUI's UIProgressBar (base of UISlider): a value in 0..1; a change runs onChange,
// the release of a press runs onDragFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[NonSerialized] public OnDragFinished onDragFinished;
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	// The touch message sent to the pressed object.
	void OnPress(bool pressed)
	{
		if (!pressed && enabled && onDragFinished != null) onDragFinished();
	}
}
