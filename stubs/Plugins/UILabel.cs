// Stand-in for NGUI's UILabel: a widget holding its text.
public class UILabel : UIWidget
{
	public string text = "";
}
