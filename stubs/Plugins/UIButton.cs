// Stand-in for NGUI's UIButton: a click on its object runs the onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// The touch message sent to the clicked object.
	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}
