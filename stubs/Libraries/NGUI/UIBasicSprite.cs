// Stand-in for NGUI's UIBasicSprite: the fill and flip settings shared by sprites and textures. See README.
public class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	public Flip flip = Flip.Nothing;
	public float fillAmount = 1f;
}
