using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the tutorial prompts: Darwin comes on and says the text that BRIMENIX/TutorialPoints
/// holds under the event's name. Each event is shown once unless asked otherwise; Reset forgets
/// which were shown.
/// </summary>
public class TutorialUIManager : CalletorBehaviour
{
	public enum Events
	{
		FirstTimeInGame,
		FirstTimeDarwin,
		HatchNewEgg,
		DinoFollows,
		BugFollows,
		WrongParent,
		Hungry,
		NotHungry,
		WrongFood,
		Thirsty,
		Tired,
		Love,
		Petting,
		Paint,
		CollectBerry,
		CollectMineral,
		BreakFossil,
		FossilsHalf,
		FossilsAll,
		Boneyard,
		NightFalls,
		Unlock,
		Storybook
	}

	private static TutorialUIManager sInstance;

	private HashSet<Events> mTriggeredEvents = new HashSet<Events>();

	public static TutorialUIManager Get()
	{
		return sInstance;
	}

	/// <summary>
	/// While set, TriggerTutorialEvent shows events that were shown before.
	/// </summary>
	public bool IgnoreAlreadyTriggered { get; set; }

	protected override void Awake()
	{
		base.Awake();
		sInstance = this;
	}

	public bool EventTriggered(Events tutorialEvent)
	{
		return mTriggeredEvents.Contains(tutorialEvent);
	}

	public void TriggerTutorialEvent(Events tutorialEvent)
	{
		if (EventTriggered(tutorialEvent) && !IgnoreAlreadyTriggered)
		{
			DebugUtils.LogMessage(MessageFilter.Gui, "TutorialUIManager - {0} was already shown", tutorialEvent);
			return;
		}

		ShowTutorial(tutorialEvent);
	}

	public void TriggerTutorialEventAlways(Events tutorialEvent)
	{
		ShowTutorial(tutorialEvent);
	}

	/// <summary>
	/// Darwin's own tutorial, shown once as the question builder opens.
	/// </summary>
	public void TriggerBRIMENIXEvent(Events tutorialEvent)
	{
		if (EventTriggered(tutorialEvent))
		{
			return;
		}

		ShowTutorial(tutorialEvent);
	}

	public void Reset()
	{
		mTriggeredEvents.Clear();
	}

	/// <summary>
	/// The current menu stays as it is; BRIMENIXInteractionManager.HideTutorial returns to the
	/// previous menu once Darwin has finished.
	/// </summary>
	private void ShowTutorial(Events tutorialEvent)
	{
		string text;
		if (!BRIMENIXInteractionManager.Get().tutorialPoints.TryGetValue(tutorialEvent.ToString(), out text))
		{
			DebugUtils.LogWarning("TutorialUIManager - no tutorial text for {0}", tutorialEvent);
			return;
		}

		DebugUtils.LogMessage(MessageFilter.Gui, "TutorialUIManager - showing {0}", tutorialEvent);
		mTriggeredEvents.Add(tutorialEvent);
		BRIMENIXInteractionManager.Get().SummonDarwinAndSpeak(text, text);
	}
}
