/// <summary>
/// Berry colors, grouped as plain, dark, pastel and bright shades, numbered from zero.
/// </summary>
public enum BerryColor
{
	BLUE,
	GREEN,
	ORANGE,
	PINK,
	PURPLE,
	RED,
	YELLOW,
	
	DARK_BLUE,
	DARK_PURPLE,
	DARK_RED,
	
	PASTEL_BLUE,
	PASTEL_GREEN,
	PASTEL_PINK,
	PASTEL_YELLOW,
	
	BRIGHT_BLUE,
	BRIGHT_GREEN,
}
