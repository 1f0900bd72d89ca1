/*
 * Builds one word entry from an asset file name: underscores become spaces for the displayed Word,
 * and the raw name is kept as SpriteName.
 */
using System.Text;

public class BRIMENIXWord
{
    public BRIMENIXWord()
    {
    }

    public BRIMENIXWord(string fileName, string type)
    {
        GetWordFromFileName(fileName);
        WordType = type;
        SpriteName = fileName;
    }

    public string SpriteName { get; set; }
    public string Word { get; set; }
    public string WordType { get; set; }

    void GetWordFromFileName(string fileName)
    {
        StringBuilder stringBuilder = new StringBuilder(fileName);
        // Example: "can_i" gives Word "can i", while SpriteName stays "can_i".
        stringBuilder = stringBuilder.Replace('_', ' ');

        Word = stringBuilder.ToString();
    }
}
