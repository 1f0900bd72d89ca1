/*
 * Drives an avatar's reaction to aggrovation. SetAggrovationLevel writes the level to the
 * Animator's Aggrometer integer and flags a change. Update waits until the animator leaves Idle
 * before clearing that parameter. If the level equals KickOffLevel, input is locked and a timer
 * runs out the rest of the current clip. After that, the parent ChaseEvent gets this avatar and is
 * passed to ChaseManager, and input is unlocked.
 */
using UnityEngine;

public class ChaseDinoAvatar : CalletorBehaviour
{ 
	//Cached
	private Animator           mAnimator;                                      // Reference to the players Main Animator controller
	
	// [State Vars]
	private int				   mAggrovationLevel;
	private bool			   mAggrovationChanged;
	
	private bool			   mStartRace;
	private float			   mDelayTimer;
	public float			   mDelayRaceStart;
	
	public int				   KickOffLevel = 3;
	
	// [Animation Hashes]
	static int IdleStateHash = Animator.StringToHash("Base Layer.Idle");	
	
	protected override void Awake()
	{
		base.Awake();
		// - Cache the Component References.
        mAnimator = GetComponent<Animator>();
	}
		
	void Start ()
	{
	}
	
	void Update ()
	{
		if(mAggrovationChanged)
		{
			AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
			// Waiting for a state other than Idle means a transition has taken the Aggrometer
			// value before it is reset to 0.
			if(stateInfo.nameHash != IdleStateHash)
			{
				mAnimator.SetInteger("Aggrometer", 0);
				mAggrovationChanged = false;
				
				if(mAggrovationLevel == KickOffLevel)
				{
					mStartRace 		= true;
					// This is the clip time left: a 2 s clip at normalizedTime 0.25 gives 2 - 0.5
					// = 1.5 s of delay.
					mDelayTimer 	=  stateInfo.length - stateInfo.normalizedTime * stateInfo.length;
					// Input stays locked during the reaction animation; ChaseEvent.StartEvent
					// unlocks it, or the avatar does when no chase starts.
					InputManager.Get().IsInputLocked = true;
				}
			}
		}

		if(mStartRace )
		{
			mDelayTimer -= Time.deltaTime;
			if(mDelayTimer <= 0)
			{
				mStartRace = false;

				DebugUtils.Log("Come On Then - Chase Initiated");

				//Chase Event code
				ChaseEvent chaseEvent = GetComponentInParent<ChaseEvent>();
				DebugUtils.Log("Found Chase Event in Parent");
				if( chaseEvent != null)
				{
					chaseEvent.SetAvatar(this);
					ChaseManager.Get().StartChase(chaseEvent);

					DinoNavigationHandler playerNavHandler = PlayerManager.Get().PlayerBehavior.GetComponent<DinoNavigationHandler>();
					if(playerNavHandler != null)
					{
						playerNavHandler.SetControlPreset(eControlSystem_Preset.SmashCops);
					}
				}
				// Input is unlocked here even when no ChaseEvent was found, so a missing parent
				// never leaves the player locked.
				InputManager.Get().IsInputLocked = false;
			}
		}
	}
	
	
	public void CancelIdleSounds()
	{
	}

	public void SetAggrovationLevel(int iLevel)
	{
		mAggrovationChanged = true;
		mAggrovationLevel = iLevel;
		mAnimator.SetInteger("Aggrometer", mAggrovationLevel);
	}
	
	public void ResetAggrovation()
	{
		mAggrovationLevel = 0;
		mAnimator.SetInteger("Aggrometer", 0);
	}
	
	public void Play3DSound(string soundName)
	{
	}
	
}
