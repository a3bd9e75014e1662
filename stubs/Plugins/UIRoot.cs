// Stand-in for NGUI's UIRoot: the virtual screen size the UI is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1136;
	public int manualHeight = 640;
}
