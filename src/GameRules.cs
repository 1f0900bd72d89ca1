/*
 * Holds game-wide tuning values loaded from the GameRules XML text asset in Resources, such as
 * profile limits, berry tank capacity, starting berries and premade dino names and genders.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRules
{
	public string STORYBOOK_NORTIFICATION_EMAIL_USERNAME ;  
	public string STORYBOOK_NORTIFICATION_EMAIL_PASSWORD ;

	public int NUMBER_OF_MAXIMUM_USER_PROFILES_POSSIBLE  ;
	public int[] MASTER_PIN_NUMBER ;

	public int SPRAY_GUN_TANK_CAPACITY ;
    public List<BerryColor> INITIAL_FREE_BERRY_COLORS;
    public int INITIAL_FREE_BERRY_AMOUNT;

    public List<string> PREMADE_DINO_NAMES;
    public List<eDinoGender> PREMADE_DINO_GENDER;

    public List<PlayerManager.DinosaurType> RECENTLY_RELEASED_DINOS;

	public static GameRules LoadRoundRules()
	{
		string path = "XML/Rules/GameRules";
		TextAsset targetFile = Resources.Load(path) as TextAsset;
		// Each call reads and deserialises the asset again, returning a new object.
		return Serialization.DeserialiseFromTextAsset<GameRules>(targetFile);
	}
}
