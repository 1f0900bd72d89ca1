/*
 * Stores a player profile: name, age, dino data, whether free berries were given, and a newly
 * unlocked dino type. It also maps the age to a band.
 */
using System.Collections.Generic;

public class UserProfile
{
	public string Name
	{
		get;
		set;
	}

	public int Age
	{
		get;
		set;
	}

	public List<DinoData> DinoDataArray
	{
		get;
		set;
	}

	public bool FreeBerriesGiven
	{
		get;
		set;
	}

	public PlayerManager.DinosaurType NewlyUnlockedDinoType
	{
		get;
		set;
	}

	/// <summary>
	/// This constructor leaves DinoDataArray null and every other property at its default.
	/// </summary>
	public UserProfile() { }

	public UserProfile(string name, int age)
	{
		Name = name;
		Age = age;

		FreeBerriesGiven = false;

		DinoDataArray = new List<DinoData>();
	}

	public void SetGaveFreeBerries()
	{
		FreeBerriesGiven = true;
	}

	public ProfileAgeBands GetAgeBand()
	{
		// Age 7 and above gets the older band. Every other age, including 6, gets Age4to5.
		if (Age >= 7)
		{
			return ProfileAgeBands.Age6to7;
		}

		return ProfileAgeBands.Age4to5;
	}

}
