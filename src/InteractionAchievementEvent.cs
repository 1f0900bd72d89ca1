/*
 * Achievement for one interaction asset, keyed by its interaction type.
 */
using System;

[Serializable]
public class InteractionAchievementEvent : AchievementEvent
{
	public ActionAsset InteractionAsset;
	
	public int Count;
	
	public InteractionAchievementEvent(ActionAsset xAward)
	{
		InteractionAsset = xAward;		
		EventName = xAward.interactiontype;
		Count = 0;
	}

	public bool CheckIfAchieved()
	{
		// Passes once AchieveCount reaches howMany, and otherwise falls back to the base
		// AchievedTest.
		if (AchieveCount >= InteractionAsset.howMany)
			return true;
		else
			return AchievedTest;
	}
}
