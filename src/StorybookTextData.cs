/*
 * Holds per-object storybook event data, plus static name, gender and target values used to fill
 * caption tokens. QueryStorybook copies those values from an entry's metadata and asks the
 * Brimenix interaction manager for story text matching the entry's caption. Append later passes
 * the stored values to the tale writer, so it uses whatever was last queried or set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class StorybookTextData : CalletorBehaviour
{
	public eStorybookEvent StorybookEvent;
    public eInteractionType StorybookItem;
    public string          Colour;

    public string		   TextIndex;
    public int			   Variations;
	
	/// <summary>
	/// Static, so every instance and the static methods share the last values set.
	/// </summary>
	static string		   sName;
	static eDinoGender	   sGender;
	static string  		   sTarget;

	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	static StorybookTextData sStoryBookTextData = null;
	public static StorybookTextData Get()
	{
		return sStoryBookTextData;
	}

	public void SetName( string name )
	{
		sName = name;
	}

	public void SetGender( eDinoGender Gender )
	{
		sGender = Gender;
	}

	public void SetTarget( string target )
	{
		sTarget = target;
	}

	protected override void Awake()
	{
		if ( sStoryBookTextData == null )
		{
			sStoryBookTextData = this;
		}
	}

    /// <summary>
    /// StorybookTrigger passes this as the game-event caption for its screenshot.
    /// </summary>
    public string GetGameEventCaption()
    {
        return TextIndex;
    }

	// Replace keywords with captured data
	public static string Append( string xString )
	{
		return StorybookManager.Get.TaleWriter.ParseAndReplaceTokens( xString, sName, sGender, sTarget );
	}

	public static List<List<string>> QueryStorybook( BaseStorybookEntry xEntry )
	{
		sName = xEntry.Metadata.Name;
		sGender = xEntry.Metadata.Gender;
		sTarget = xEntry.Metadata.Target;

		string questionHint = xEntry.Caption;

		List<List<string>> storyText = new List<List<string>>();

		// Looks for storytext element with questionHint specified.
		StoryBookElement storyElement = BRIMENIXInteractionManager.Get().QueryStorybook( questionHint );

		if ( storyElement != null )
		{
			storyText = storyElement.storyText;
		}

		// An empty list, not null, when no element matches the caption.
		return storyText;
	}

	#region Hack for Gender Pronouns

	static bool IsFemale()
	{
		return sGender == eDinoGender.Female;
	}
	#endregion
}
