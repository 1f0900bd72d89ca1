/// <summary>
/// Holds a unique id and the id of its description text.
/// </summary>
public class RedemptionItem
{
	public string UniqueId; 
	public string DescriptionTextId; 
	
	public RedemptionItem()
	{
	}
	
	public RedemptionItem(string id, string textId)
	{
		UniqueId = id;
		DescriptionTextId = textId;
	}
}
