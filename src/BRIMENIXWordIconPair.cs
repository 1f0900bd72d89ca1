/// <summary>
/// Holds one entry of the word-to-icon index, pairing a question word with its icon file name.
/// </summary>
public class BRIMENIXWordIconPair
{   
    public string BrimenixWord;
    public string IconFileName;
    
    
    public BRIMENIXWordIconPair(){}
    
    public BRIMENIXWordIconPair(string brimenixWord, string iconFileName)
    {
        BrimenixWord = brimenixWord;
        IconFileName = iconFileName;
    }
}
