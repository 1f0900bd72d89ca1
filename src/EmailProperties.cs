using UnityEngine;

/// <summary>
/// Request data for CalletorClient.SendEmail; a null object is never sent.
/// </summary>
public class EmailProperties
{	
	public string TemplateName;
	public string ParentAddress;
}
