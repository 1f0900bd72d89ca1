/*
 * Holds one string, which the constructor stores unchanged in a public field.
 */
using System.Xml.Serialization;

public class BRIMENIXQuestion
{
	public string mData;
	
	public BRIMENIXQuestion(string data)
	{
		mData = data;
	}
}
