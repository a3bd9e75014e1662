// Stand-in for NGUI's UIDragScrollView: names the scroll view an item belongs to.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
