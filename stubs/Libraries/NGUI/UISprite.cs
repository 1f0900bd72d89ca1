// Stand-in for NGUI's UISprite: keeps the sprite name; drawing is the renderer's. See README.
public class UISprite : UIBasicSprite
{
	public string spriteName;
}
