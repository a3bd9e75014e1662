// Stand-in for NGUI's UIWidget: holds colour (alpha is its a), size and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { Top, Center, Right }

	public Color color = new Color(1f, 1f, 1f, 1f);
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = Mathf.Clamp01(value); }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}
