/*
 * Fills caption text in three stages. Name and target tokens are replaced first, then gender
 * pronoun tokens with localized words. The result is then scanned for query tokens that set
 * interactive or location queries on the Brimenix tumbler view, and the returned text gets a
 * leading space.
 */
using System;
using System.Text;
using UnityEngine;

public class TaleWriter
{
	/// <summary>
	/// Characters that end a #Find_ component name; IndexOfAny returns -1, matching
	/// INVALID_END_INDEX, when none follows.
	/// </summary>
	private readonly char[] END_INDEX_CHARACTERS = {' ', '.', ',', '\'', '!', '?', '\n'};
	private const int       INVALID_END_INDEX = -1;

	private const string TOKEN_PREFIX = "#";
	private const string TOKEN_CHARACTER_NAME = "#Dino_Name";
	private const string TOKEN_CHARACTER_FRIEND = "#Dino_Friend";
	private const string TOKEN_FOSSIL_NAME = "#FossilName";
	private const string TOKEN_MINERAL_NAME = "#MineralName";

	// Capital pronoun tokens
	private const string TOKEN_CAPITAL_HE = "#He";
	private const string TOKEN_CAPITAL_HIS = "#His";
	private const string TOKEN_CAPITAL_HIM = "#Him";
	private const string TOKEN_CAPITAL_HIMSELF = "#Himself";

	// Lower pronoun tokens
	private const string TOKEN_HE = "#he";
	private const string TOKEN_HIS = "#his";
	private const string TOKEN_HIM = "#him";
	private const string TOKEN_HIMSELF = "#himself";

	// Additional tokens that can query Brimenix
	private const string TOKEN_LOVE = "#love";
	private const string TOKEN_WATER = "#water";
	private const string TOKEN_TIRED = "#tired";
	private const string TOKEN_FOOD = "#food";

	// Direct Brimenix to an object that exists in the PDA.
	// Just append the object's unique filename to this token and Brimenix will try locating it.
	private const string TOKEN_FIND_PREFIX = "#Find_";

    /// <summary>
    /// Null or empty input logs an error and returns empty without touching the tumbler view.
    /// </summary>
    public string ParseAndReplaceTokens(string text, string name, eDinoGender gender, string target)
    {
		if (string.IsNullOrEmpty(text))
		{
			DebugUtils.LogError("StoryWriter.ParseAndReplaceTokens() was passed a null or empty string");
			return string.Empty;
		}

		StringBuilder stringBuilder = new StringBuilder(text);

		if (text.Contains(TOKEN_PREFIX))
		{
			stringBuilder = ReplaceNames(stringBuilder, name, target);
        }

		// Checks the original text, not the builder, so a # brought in only by the name or target
		// does not trigger pronoun replacement.
		if (text.Contains(TOKEN_PREFIX))
		{
			stringBuilder = ReplacePronouns(stringBuilder, gender);
		}

		// Query tokens are searched after replacement, so a query token carried in by the name or
		// target also counts.
		InformBrimenixTumblerView(stringBuilder.ToString());

		return " " + stringBuilder.ToString();
    }

	private StringBuilder ReplaceNames(StringBuilder text, string name, string target)
	{
		// Friend, fossil and mineral tokens all take the same target value.
		text.Replace(TOKEN_CHARACTER_NAME, name);
		text.Replace(TOKEN_CHARACTER_FRIEND, target);
		text.Replace(TOKEN_FOSSIL_NAME, target);
		text.Replace(TOKEN_MINERAL_NAME, target);

		// Hack to process the CHARACTER_NAME token twice. That way if FossilName/MineralName contains CHARACTER_NAME,
		// it will still be replaced.
		text.Replace(TOKEN_CHARACTER_NAME, name);

		return text;
	}

	private StringBuilder ReplacePronouns(StringBuilder text, eDinoGender gender)
	{
		// Any gender other than Female gets the masculine words; StringBuilder.Replace is
		// case-sensitive, so capital and lower-case tokens need separate passes.
		if (gender == eDinoGender.Female)
		{
			// Each longer token must be replaced before its prefix: "#Himself" comes before "#Him".
			ReplaceWithLocalizedText(text, TOKEN_CAPITAL_HE, "TALE_WORD_CAPITAL_SHE");
			ReplaceWithLocalizedText(text, TOKEN_CAPITAL_HIS, "TALE_WORD_CAPITAL_HER");
			ReplaceWithLocalizedText(text, TOKEN_CAPITAL_HIMSELF, "TALE_WORD_CAPITAL_HERSELF");
			ReplaceWithLocalizedText(text, TOKEN_CAPITAL_HIM, "TALE_WORD_CAPITAL_HER");

			ReplaceWithLocalizedText(text, TOKEN_HE, "TALE_WORD_SHE");
			ReplaceWithLocalizedText(text, TOKEN_HIS, "TALE_WORD_HER");
			ReplaceWithLocalizedText(text, TOKEN_HIMSELF, "TALE_WORD_HERSELF");
			ReplaceWithLocalizedText(text, TOKEN_HIM, "TALE_WORD_HER");
		}
		else
		{
			ReplaceWithLocalizedText(text, TOKEN_CAPITAL_HE, "TALE_WORD_CAPITAL_HE");
			ReplaceWithLocalizedText(text, TOKEN_CAPITAL_HIS, "TALE_WORD_CAPITAL_HIS");
			ReplaceWithLocalizedText(text, TOKEN_CAPITAL_HIMSELF, "TALE_WORD_CAPITAL_HIMSELF");
			ReplaceWithLocalizedText(text, TOKEN_CAPITAL_HIM, "TALE_WORD_CAPITAL_HIM");

			ReplaceWithLocalizedText(text, TOKEN_HE, "TALE_WORD_HE");
			ReplaceWithLocalizedText(text, TOKEN_HIS, "TALE_WORD_HIS");
			ReplaceWithLocalizedText(text, TOKEN_HIMSELF, "TALE_WORD_HIMSELF");
			ReplaceWithLocalizedText(text, TOKEN_HIM, "TALE_WORD_HIM");
		}

		return text;
	}

	private void InformBrimenixTumblerView(string text)
	{
		// Each need token found sets a query, in the order love, water, tired, food, so with
		// several present food is the last call made.
		if (text.Contains(TOKEN_LOVE))
		{
			BRIMENIXThumblerView.Get.SetInteractiveQuery(PlayerManager.NurturingType.Love);
		}

		if (text.Contains(TOKEN_WATER))
		{
			BRIMENIXThumblerView.Get.SetInteractiveQuery(PlayerManager.NurturingType.Thirst);
		}

		if (text.Contains(TOKEN_TIRED))
		{
			BRIMENIXThumblerView.Get.SetInteractiveQuery(PlayerManager.NurturingType.Tired);
		}

		if (text.Contains(TOKEN_FOOD))
		{
			BRIMENIXThumblerView.Get.SetInteractiveQuery(PlayerManager.NurturingType.Hunger);
		}

		// Search for "#Find_" prefix
		if (text.Contains(TOKEN_FIND_PREFIX))
		{
			// Only the first #Find_ is used. The component runs from just after the prefix to the
			// next end character or the end of the text. For example, 'Go #Find_rock12. Now'
			// starts at 9, stops at '.' at 15 and gives 'rock12'.
			int componentHash = text.IndexOf(TOKEN_FIND_PREFIX) + TOKEN_FIND_PREFIX.Length;
			int nextDelimiter = text.IndexOfAny(END_INDEX_CHARACTERS, componentHash);
			if (nextDelimiter == INVALID_END_INDEX)
			{
				nextDelimiter = text.Length;
			}
			int length = nextDelimiter - componentHash;

			// A prefix followed directly by an end character gives length 0 and sets no query.
			if (length > 0)
			{
				string component = text.Substring(componentHash, length);
				BRIMENIXThumblerView.Get.SetLocationQuery(component);
				DebugUtils.Log("Detected a Find Command!");
			}
		}
	}

	/// <summary>
	/// The localized text for the tag is requested from TextManager on every call.
	/// </summary>
	private void ReplaceWithLocalizedText(StringBuilder text, string token, string textTag)
	{
		text.Replace(token, TextManager.Get.RequestText(textTag));
	}
}
