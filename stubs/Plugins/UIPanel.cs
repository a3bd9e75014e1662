// Stand-in for NGUI's UIPanel: depth, alpha and a vertical clip region (clipHeight, moved by clipOffset).
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public Vector2 clipOffset;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] float clipHeight = 0f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// Height of the clipped area.
	public float height { get { return clipHeight; } }
}
