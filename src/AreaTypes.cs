/// <summary>
/// Kinds of game area; TotalAreas follows Menu, so its value, five, counts the areas including
/// None.
/// </summary>
public enum AreaTypes
{
	None,
	Exploration,
	Paddock,
	StoryBook,
	Menu,
	
	TotalAreas
}
