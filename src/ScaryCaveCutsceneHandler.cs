/*
 * Runs the scary-cave scare when the player's dinosaur enters. After PlayCutScene it shows the
 * matching dinosaur model and locks controls, then after WaitTime it plays one of six random
 * scares and takes a storybook screenshot. HandleCutsceneFinished restores the UI and audio, stops
 * the particles, moves the dinosaur to _respawnPosition and unlocks controls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScaryCaveCutsceneHandler : CutsceneHandler
{
	public Transform _respawnPosition;
	public float WaitTime;

	public GameObject AnimationObject;
	public GameObject CaveMonster1;
	public GameObject CaveMonster2;
	public GameObject CaveMonster3;
	public ParticleSystem mCaveMonster4;
	public ParticleSystem mCaveMonster5;	
	public GameObject CaveMonster6;

	private DinoBehavior mDinoBehavior;
	private ScaryCaveHandler mScaryCaveHandler;

	void Start()
	{
		mScaryCaveHandler = GetComponent<ScaryCaveHandler>();
		// The sound handler comes from this same object; CaveMonsterTiming looks it up again.
		mSoundHandler = GetComponent<CutsceneSoundHandler>();
		DisableAllMonsters();
		StopParticleFX();
	}

	public override void HandleCutsceneFinished()
	{
		if (HideGUI)
		{
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
		}
		mSoundHandler.EnableListener();
		mIsCutScenePlayed = true;
		SetCutsceneFinished();
		StopParticleFX();

		// With no dinosaur stored, the respawn, control unlock and achievement are all skipped.
		if (mDinoBehavior == null)
		{
			DebugUtils.AssertMessage((mDinoBehavior != null), "ScaryCaveCutsceneHandler.HandleAnimationFinished - _dino is null");
			return;
		}

		mDinoBehavior.WarpNavMeshAgentPosition(_respawnPosition.position);
		ControlSystem.IsControlLocked = false;
		AchievementManager.Get.IncrementInteractionAchievement("eScaryCave", 1);
	}

	void OnTriggerEnter(Collider other)
	{ 
		DinoBehavior dino = other.GetComponent<DinoBehavior>();
		if (dino == null)
		{
			return;
		}

		if (dino.IsNPC)
		{
			return;
		}

		mDinoBehavior = dino;
		PlayCutScene();


		// A repeat visit to a play-once cave still reaches PlayCutScene above, but returns before
		// controls are locked or a scare starts.
		if (PlayOnlyOnce && mIsCutScenePlayed == true)
		{
			return;
		}
		mScaryCaveHandler.EnableDino(mDinoBehavior);
		ControlSystem.IsControlLocked = true;
		StartCoroutine("CaveMonsterTiming");
	}

	private void DisableAllMonsters()
	{
		CaveMonster1.SetActive(false);
		CaveMonster2.SetActive(false);
		CaveMonster3.SetActive(false);
		CaveMonster6.SetActive(false);
	}
	
	private void StopParticleFX()
	{
		mCaveMonster4.Stop();
		mCaveMonster5.Stop();
	}

	private IEnumerator CaveMonsterTiming()
	{
		yield return new WaitForSeconds(WaitTime);
		DisableAllMonsters();

		// Random.value picks one of six bands of about a sixth each: 0.1 gives the club tail, 0.4
		// gives CaveMonster3 with the tail swish, and 0.9 gives the mouse.
		float value = Random.value;
		CutsceneSoundHandler xHandler = GetComponent<CutsceneSoundHandler>();

		if (value < 0.166f)
		{
			CaveMonster1.SetActive(true);
			AnimationObject.animation.Play("club tail anim");
			if (xHandler != null)
			{
				xHandler.StartCoroutine("ClubSmash");
			}
		}

		else if (value >= 0.166f && value < 0.333f)
		{
			CaveMonster2.SetActive(true);
			AnimationObject.animation.Play("tail1+2 anim");
			if (xHandler != null)
			{
				xHandler.StartCoroutine("TailSwish");
			}
		}
		else if (value >= 0.333f && value < 0.5f)
		{
			CaveMonster3.SetActive(true);
			AnimationObject.animation.Play("tail1+2 anim");
			if (xHandler != null)
			{
				xHandler.StartCoroutine("TailSwish");
			}
		}
		else if (value >= 0.5f && value < 0.666f)
		{
			mCaveMonster4.Play();
			MasterAudio.PlaySound("ScaryCaveBirds", 1f, null, 0f, null, false, false);
		}
		else if (value >= 0.666f && value < 0.833f)
		{
			mCaveMonster5.Play();
			MasterAudio.PlaySound("ScaryCaveBats", 1f, null, 0f, null, false, false);
		}
		else if (value >= 0.833f)
		{
			// Only this band waits two more seconds before its monster appears.
			yield return new WaitForSeconds(2);
			CaveMonster6.SetActive(true);
			if(xHandler != null)
			{
				xHandler.ScaryCaveMouse();
			}
		}

		// The screenshot is taken whichever scare played.
		List<Transform> targets = new List<Transform>();
		StorybookEntryMetaData metaData = new StorybookEntryMetaData();
		string caption = "Went to the scary cave";

		metaData.StorybookEvent = eStorybookEvent.eVisual;
		metaData.StorybookItem = eInteractionType.eScaryCave;

		StorybookManager.Get.TakeScreenShot(caption, 0.0f, targets, metaData, true);
	}
}
