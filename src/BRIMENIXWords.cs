using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Root object that holds the word list for XML serialisation; XmlSerializer needs the
/// parameterless constructor.
/// </summary>
public class BRIMENIXWords
{
    public BRIMENIXWords()
    {
    }

    public BRIMENIXWords(List<BRIMENIXWord> words)
    {
        BrimenixWords = words;
    }

    public List<BRIMENIXWord> BrimenixWords { get; set; }
}
