/*
 * Runs a scripted camera fly-in after a cutscene. This object is snapped to a fixed pose, then
 * tweened to a destination pose while the cutscene camera controller follows it and fog, field of
 * view and far clip ease back to normal. The call order is OnCutsceneEnd or StartTransition, then
 * StartRealTransition 1.8 seconds later, then OnTransitionEnd when the move tween completes.
 * Player control stays locked from the start of the move until OnTransitionEnd deactivates this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathCameraToPosition : CalletorBehaviour
{

	public	Vector3	CameraWorldPosition;
	public	Vector3	CameraWorldRotationEuler;
	public 	int		TransitionDuration;
	
	public float 	FOV;

	// Timer to wait until the player control is back
	// in seconds
	public float 	fDelay = 2.0f;
	 
	 
	private Vector3	mCamDestPos;
	private Quaternion 	mCamDestRot;
	 
	private bool	mTransitioning;
	public 	GameObject	PageTransition;
	 
	private Vector3 mTargetPos;
	private float 	mCamDestFOV;
	
	private float mLookAtCoeff;
	private float mBigVal 			= 250.0f;
	
	private float mFogStart;
	private float mFogEnd;
	private float mFarClipPlane;

	// Use this for initialization
	void Start () 
	{
		// The original fog and draw distances are kept so the fly-in can widen them to mBigVal and
		// ease them back.
		mFogStart = NightTimeController.Get.GetOriginalValues().FogStart;
		mFogEnd = NightTimeController.Get.GetOriginalValues().FogEnd;
		mFarClipPlane = NightTimeController.Get.GetOriginalValues().DrawDistance;
	}

	private void OnEnable()
	{
		transform.position = CameraWorldPosition;
		transform.rotation = Quaternion.Euler(CameraWorldRotationEuler);
		
		if(NightTimeController.Get == null) return;
		
		mFogStart = NightTimeController.Get.GetOriginalValues().FogStart;
		mFogEnd = NightTimeController.Get.GetOriginalValues().FogEnd;
		mFarClipPlane = NightTimeController.Get.GetOriginalValues().DrawDistance;
	}

	// Update is called once per frame
	void Update ()
	{	
		if(!mTransitioning)
		{
			// Until a transition starts, the destination tracks wherever the main camera is, so
			// that is where the fly-in ends unless StartRealTransition overrides it.
			mCamDestPos = CameraManager.MainCamera.transform.position;
			mCamDestRot = CameraManager.MainCamera.transform.rotation;
			mCamDestFOV = CameraManager.MainCamera.fieldOfView;
		}
		else
		{
			Vector3 mLookToTarget = (mTargetPos - transform.position).normalized;
			// mLookAtCoeff rises from 0 to 1 during the final four seconds, blending the view from
			// the travel direction toward the target.
			Vector3 mLookDir = Vector3.Lerp(transform.forward, mLookToTarget, mLookAtCoeff);
			
			CameraManager.Get().TheCutsceneCameraController.SetFromPosition(transform.position);
			CameraManager.Get().TheCutsceneCameraController.SetToPosition(transform.position + mLookDir);
		}
	}
	 
	public void OnCutsceneEnd()
	{
		DebugUtils.Log("Cutscene Ended");
		StartTransition();
	}
	 
	public void	StartTransition()
	{
		Instantiate (PageTransition); 
		
		// Invoke and the iTween callbacks reach methods by name, so renaming StartRealTransition,
		// OnTransitionEnd, UpdateAuxTween or TakeStartPicture silently breaks the sequence.
		Invoke("StartRealTransition", 1.8f);
		

		CameraManager.Get().SetCameraMode(CameraMode.CutScene);
		
		transform.position = CameraWorldPosition;
		transform.rotation = Quaternion.Euler(CameraWorldRotationEuler);
		
		CameraManager.MainCamera.transform.position = transform.position;
		CameraManager.MainCamera.transform.rotation = transform.rotation;
		
		CameraManager.MainCamera.fieldOfView = FOV;
		
		// Setting this stops Update from overwriting the destination pose captured on the previous
		// frame.
		mTransitioning = true;
	}
	 
	public void	StartRealTransition()
	{
		
		//Technically we should make the cam move to this position but whatever this works!
		if(UserProfileManager.Get.IsArchieHatched() == true)
		{
			// Target should be archie
			mTargetPos = PlayerManager.Get().PlayerBehavior.transform.position + CameraManager.Get().reverseDirectControllerCamera_3.TargetOffset;
		}
		else
		{
			// Target should be cerasinops egg
			var cameraGo = HatchingCutsceneHandler.Get().GetHatchingCutsceneElement(PlayerManager.DinosaurType.Cerasinops, HatchCutsceneElement.eCamera);
			
			if (cameraGo != null)
			{
				// If no egg camera is found, the target keeps its previous value and the
				// destination stays the captured camera pose.
				mTargetPos = cameraGo.transform.position + (cameraGo.transform.forward * 1);
				mCamDestPos	= cameraGo.transform.position;
				mCamDestRot = cameraGo.transform.rotation;
				mCamDestFOV = 30;
			}
		}
		
		// With TransitionDuration 10 and fDelay 2, the move runs from 2 to 12.1 seconds after this
		// call, while the ValueTo below runs from 6 to 10 seconds.
		iTween.MoveTo( gameObject,
					   iTween.Hash(
								"position", 	mCamDestPos,
								"looktarget", 	mTargetPos,
								"looktime", 	TransitionDuration - 4f,
								"delay", 		fDelay,
								"time", 		TransitionDuration + 0.1f,
								"orienttopath", true,
								"lookahead", 	0.2f,
								"easetype",		iTween.EaseType.easeInOutCubic,
								"oncomplete", 	"OnTransitionEnd"));
		
		iTween.ValueTo(gameObject,
					   iTween.Hash(
								   "from", 0.0f,
								   "to", 1.0f,
								   "time", 4,
								   "delay", TransitionDuration - 4,
								   "easetype", iTween.EaseType.easeInOutCubic,
								   "onupdate", "UpdateAuxTween"
								  )
					  );
	
		CameraManager.MainCamera.farClipPlane = mBigVal;
		
		ControlSystem.IsControlLocked = true;
		
		PlayerManager.Get().PlayerBehavior.DisableAttractMode(true);
		PlayerManager.Get().PlayerBehavior.SuspendAttractMode(true);
		
		// The screenshot is taken only if the transition is still running when this fires.
		Invoke("TakeStartPicture", Random.Range(4.0f, 7.0f));
		
		mLookAtCoeff = 0.0f;
	}
	 
	public void OnTransitionEnd()
	{
		if(UserProfileManager.Get.IsArchieHatched() == true)
		{
			CameraManager.Get().SetCameraMode( CameraMode.ReverseDirectSteadyCameraParameters_3 );
		}
		else
		{
			EggCutsceneTrigger trigger = HatchingCutsceneHandler.Get().FindEggCutsceneTrigger(PlayerManager.DinosaurType.Cerasinops);
			if (trigger != null)
				trigger.TriggerEggCutscene();
		}
		
		mTransitioning = false;
		
		ControlSystem.IsControlLocked = false;
		
		DebugUtils.AssertMessage(InputManager.Get() != null, "Error !!! - Can not Find Input manager Singleton instance please contact Pat! ");
		
		InputManager.Get().IsInputLocked = false;	
		
		
		PlayerManager.Get().PlayerBehavior.DisableAttractMode(false);
		
		CameraManager.MainCamera.fieldOfView = mCamDestFOV;
		
		
		CameraManager.MainCamera.farClipPlane = mFarClipPlane;
		
		// Deactivating means OnEnable snaps back to the start pose the next time this object is
		// enabled.
		gameObject.SetActive(false);
	}
	 
	public void UpdateAuxTween(float fCoeff)
	{

		// fCoeff 0 gives the widened values and 1 the originals, so halfway, a fog end going from
		// 250 back to 50 sits at 150.
		RenderSettings.fogEndDistance 		= Mathf.Lerp(mBigVal, mFogEnd, fCoeff);
		RenderSettings.fogStartDistance 	= Mathf.Lerp(mBigVal, mFogStart, fCoeff);
		

		CameraManager.MainCamera.fieldOfView 	= Mathf.Lerp(FOV, mCamDestFOV, fCoeff);
		CameraManager.MainCamera.farClipPlane 	= Mathf.Lerp(mBigVal, mFarClipPlane, fCoeff);
		
		mLookAtCoeff = fCoeff;
	}
	
	public void TakeStartPicture()
	{
		if(mTransitioning)
		{
			List<Transform> lHeadTargetList = new List<Transform>();
			
			StorybookEntryMetaData xMeta 	= new StorybookEntryMetaData();
			string xCaption 				= ChapterManager.Get().GetChapterStartCaption();
			
			
			xMeta.StorybookEvent	= eStorybookEvent.eVisual;
			xMeta.StorybookItem 	=  eInteractionType.eNarrativeEvent;
			
			StorybookManager.Get.TakeScreenShot(xCaption, TransitionDuration, lHeadTargetList, xMeta, true, true);
		}
	}
}
