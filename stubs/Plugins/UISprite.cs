// Stand-in for NGUI's UISprite: a widget holding the name of its sprite.
public class UISprite : UIWidget
{
	public string spriteName = "";
}
