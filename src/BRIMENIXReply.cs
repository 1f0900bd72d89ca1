/*
 * RESPONSE STRUCTURE
 */

using UnityEngine;

/// <summary>
/// Success starts false and both reply strings start empty, not null.
/// </summary>
public class BRIMENIXReply
{
    public bool mSuccess = false;
    public string mPhoneticReply = string.Empty;
    public string mTextualReply = string.Empty;
}
