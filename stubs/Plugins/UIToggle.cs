// Stand-in for NGUI's UIToggle: a check box whose value a click flips.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	// The touch message sent to the clicked object.
	void OnClick()
	{
		if (enabled) value = !value;
	}
}
