/*
 * Fields common to every reply: nonzero ErrorId signals failure; SecurityToken replaces the shared
 * token.
 */
using System.Xml.Serialization;

public class WebResponse
{
    public WebResponse()
    {
    }
    
	public int ErrorId { get; set; }	
	public string ErrorMessage { get; set; }	
	public string SecurityToken { get; set; }	
}
