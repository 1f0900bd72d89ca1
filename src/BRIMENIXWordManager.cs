/*
 * Holds every question word for the scene as a singleton. Awake deserialises the list from the
 * "words" text asset in Resources, and callers then filter it by type through
 * GetBRIMENIXWordListByType. LoadBRIMENIXWords and WriteToXml form a second path: scan the sprite
 * folders into the list, then write it out as XML to the same Resources file that Awake reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class BRIMENIXWordManager : CalletorBehaviour
{
    /// <summary>
    /// Set in Awake, so Get returns null for any caller that runs before this object's Awake.
    /// </summary>
    private static BRIMENIXWordManager mInstance = null;
    public static BRIMENIXWordManager Get
    {
        get { return mInstance; }
    }

    /// <summary>
    /// The member names must match the stored WordType strings exactly, because filtering compares
    /// against type.ToString().
    /// </summary>
    public enum BRIMENIXWordType
    {
        None = 0,
        Auxiliary_Verbs,
        Subjects,
        Verbs_Adjectives,
    }

    private string filepath;

    private List<BRIMENIXWord> mBRIMENIXWords = new List<BRIMENIXWord>();

    #region Monobehaviour Methods
    protected override void Awake()
    {
        base.Awake();
        mInstance = this;

       
        // WriteToXml writes to this path; it is the words.xml that Resources.Load("words") reads
        // in Awake.
        filepath = Application.dataPath + @"/Resources/words.xml";

        // Replaces the empty list the field starts with.
        mBRIMENIXWords = Serialization.DeserialiseFromTextAsset<BRIMENIXWords>((TextAsset)Resources.Load("words")).BrimenixWords;
    }

    void Start()
    {
    }

    void Update()
    {
    }
    #endregion


    public List<BRIMENIXWord> GetBRIMENIXWordListByType(BRIMENIXWordType type)
    {
        // Each call returns a new list, so a caller may append to it (ConcatenateWords does)
        // without changing mBRIMENIXWords; the word objects themselves are shared.
        List<BRIMENIXWord> wordsByType = new List<BRIMENIXWord>();

        foreach (BRIMENIXWord word in mBRIMENIXWords)
        {
            // This is an exact, case-sensitive string comparison.
            if (word.WordType != type.ToString()) continue;

            wordsByType.Add(word);
        }

        return wordsByType;
    }

    private void LoadBRIMENIXWords()
    {
        string directoryPath = Application.dataPath + @"/UITextures/BRIMENIX";

        var directoryInfo = new DirectoryInfo(directoryPath);
        var directories = directoryInfo.GetDirectories();

        foreach (DirectoryInfo directory in directories)
        {
            string directoryName = directory.Name;
            // Folders with a dot in the name are skipped.
            if (directoryName.Contains(".")) continue;

            string directoryPathOfType = directoryPath + @"/" + directoryName;

            var directoryInfoOfType = new DirectoryInfo(directoryPathOfType);
            var fileInfoOfType = directoryInfoOfType.GetFiles("*.*");

            foreach (FileInfo file in fileInfoOfType)
            {
                string fileName = file.Name;

                // Skips Unity's .meta companion files.
                if (fileName.Contains(".meta")) continue;

                int dotPosition = fileName.IndexOf('.');
                // Cuts at the first dot, so "can_i.png" becomes "can_i"; a name that starts with a
                // dot becomes empty and is skipped below.
                fileName = fileName.Remove(dotPosition);

                if (string.IsNullOrEmpty(fileName)) continue;

                // The folder name becomes WordType, so folders have to be named like
                // BRIMENIXWordType members.
                BRIMENIXWord word = new BRIMENIXWord(fileName, directoryName);
                mBRIMENIXWords.Add(word);
            }
        }
    }

    private void WriteToXml()
    {
        var serializer = new XmlSerializer(typeof(BRIMENIXWords));

        BRIMENIXWords brimenixWords = new BRIMENIXWords(mBRIMENIXWords);

        // File.Create overwrites any existing file at this path.
        using (FileStream stream = File.Create(filepath))
        {
            serializer.Serialize(stream, brimenixWords);
        }
    }
}
