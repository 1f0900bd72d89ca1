using System;

/// <summary>
/// Message filters should define log message tags for tracking who/what/when log 
/// and the area of codebase is associated with.
/// </summary>
[Flags]
public enum MessageFilter : long
{
	/// <summary>
	/// None is 0, so a mask test with it never matches.
	/// </summary>
	None			= 0,
	/// <summary>
	/// All is only bit 0, not the union of the other tags, so a mask test on All checks just that
	/// one bit.
	/// </summary>
	All				= (1 << 0),
	
	// Developer Tags
	Vicky			= (1 << 1),
	Daniel			= (1 << 2),
	Scott			= (1 << 3),
	Adrian			= (1 << 4),
	Aubrey			= (1 << 5),
	Yasantha		= (1 << 6),
	Vincent			= (1 << 7),

	// System Tags
	Mem				= (1 << 8),
	Input			= (1 << 9),
	Combat			= (1 << 10),
	Vpa				= (1 << 11),
	Purchases		= (1 << 12),
	Scene			= (1 << 13),
	Unfiltered      = (1 << 14),
	Game			= (1 << 15),
	Xml				= (1 << 16),
	Gui				= (1 << 17),
	AI				= (1 << 18),
	Player			= (1 << 19),
	Analytics		= (1 << 20),
	Auth			= (1 << 21),
	Logic			= (1 << 22),
	Network			= (1 << 23),
	System			= (1 << 24),
	GC				= (1 << 25),
    Gfx				= (1 << 26),
	GCPlayer		= (1 << 27),
	JavaScript		= (1 << 28),
	CalletorApi		= (1 << 29),
	Menu			= (1 << 30),
    /// <summary>
    /// The enum is a long, so 1 &lt;&lt; 31 is an ordinary bit and later tags take bits 32 and up.
    /// </summary>
    Acapela			= (1L << 31),
	Dralavan		= (1L << 32),
	Zenlebex		= (1L << 33),
	Zallato			= (1L << 34),
	Fenmenix		= (1L << 35)
}
