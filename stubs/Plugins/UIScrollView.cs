// Stand-in for NGUI's UIScrollView: scrolls the UIPanel on its object vertically over the UIGrid
// inside it. Scrolling moves the object up by as much as the panel's clipOffset moves down, so
// the items stay put on the screen's clip region; scrolled = -clipOffset.y, 0 = the top.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	// One page per unit of delta (a page = the whole cells the panel shows): + back up, - on down.
	public void Scroll(float delta)
	{
		float page = panel.height;
		UIGrid grid = GetComponentInChildren<UIGrid>();
		if (grid != null && grid.cellHeight > 0f)
			page = Mathf.Max(1f, Mathf.Floor(page / grid.cellHeight)) * grid.cellHeight;
		_MoveTo(-panel.clipOffset.y - delta * page);
	}

	// x, y: 0..1 of the scrollable range (0 = top); only the vertical one can move.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		_MoveTo(y * _Range());
	}

	// How far the content can scroll: the grid's active rows beyond the panel's height.
	float _Range()
	{
		UIGrid grid = GetComponentInChildren<UIGrid>();
		if (grid == null) return 0f;
		int rows = 0;
		foreach (Transform t in grid.transform)
		{
			if (t.gameObject.activeSelf) rows++;
		}
		return Mathf.Max(0f, rows * grid.cellHeight - panel.height);
	}

	void _MoveTo(float scrolled)
	{
		UIPanel p = panel;
		scrolled = Mathf.Clamp(scrolled, 0f, _Range());
		float rel = scrolled + p.clipOffset.y;
		Vector2 offset = p.clipOffset;
		offset.y = -scrolled;
		p.clipOffset = offset;
		Vector3 pos = transform.localPosition;
		pos.y += rel;
		transform.localPosition = pos;
	}
}
