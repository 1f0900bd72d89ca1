/*
 * Loads a word list, one entry per line, from a text resource and rejects any input whose
 * lower-cased text contains one of the entries. Awake sets the static Get.
 */
using UnityEngine;
using System;


public class ProfanityFilter : CalletorBehaviour
{
	public static ProfanityFilter Get { get; private set; }

	private string[] mProfanityList;

	protected override void Awake()
	{
		base.Awake();
		Get = this;
		LoadTextFile();
	}
	
	public bool ValidateProfanity(string inputString)
	{
		foreach(string profanity in mProfanityList)
		{
			// Only the input is lower-cased, so an entry with capitals never matches; matching is
			// by substring, so entries inside longer words also match.
			if (inputString.ToLower().Contains(profanity))
				return false;
		}
		
		return true;
	}
	
	void LoadTextFile()
	{
		string path = "Shared/Text/ProfanityList";
		var text = Resources.Load<TextAsset>(path);
		var delimiters = new char[] { '\r', '\n' };
		mProfanityList = text.text.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
	}
}
