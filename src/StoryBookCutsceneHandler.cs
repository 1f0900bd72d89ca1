/*
 * Ends a storybook cutscene: marks it finished, sends OnCutsceneEnd to NotifyOnEnd if one is set
 * (no receiver required), restores the sound listener and sets exploration as the menu to return
 * to.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryBookCutsceneHandler : CutsceneHandler
{
	public GameObject NotifyOnEnd;

	public List<Animation> EmptyPagesAnimations;

	private bool mRegistered;

	public override void HandleCutsceneFinished()
	{
		SetCutsceneFinished();
		if (NotifyOnEnd != null)
		{
			NotifyOnEnd.SendMessage("OnCutsceneEnd", SendMessageOptions.DontRequireReceiver);
		}
				
		mSoundHandler.EnableListener();
		mIsCutScenePlayed = true;

		MenuManager.Get.ForceSetPreviousMenuType(MenuManager.MenuType.ExplorationUI);
	}
} // class StoryBookCutsceneHandler
