// Stand-in for NGUI's UISprite: a widget (the sprite itself is not kept, as nothing is drawn).
public class UISprite : UIWidget
{
}
