/*
 * One alternative staging of a cutscene under a CutsceneHandler parent: a set of
 * CutsceneItemHandler children, one of which carries the camera. EnableObjects(true) subscribes to
 * the camera item's AnimationFinished, activates and plays every item, and for T-rex variations
 * starts the sting music and sound. EnableObjects(false) unsubscribes and deactivates the items.
 * When the camera animation ends, the parent's HandleCutsceneFinished is called.
 */
using UnityEngine;

public class CutsceneVariation : CalletorBehaviour
{
	private CutsceneHandler mCutscenehandler;
	public bool isTRex;
    public Transform SoundSource;

	public CutsceneItemHandler CameraCutsceneItem
	{
		get;
		set;
	}
	
	public CutsceneItemHandler[] CutsceneItems
	{
		get;
		set;
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		
		CutsceneItems = this.GetComponentsInChildren<CutsceneItemHandler>();
		// The CutsceneHandler must be on the direct parent.
		mCutscenehandler = transform.parent.GetComponent<CutsceneHandler>();
		
		foreach (CutsceneItemHandler cutsceneItemHandler in CutsceneItems)
		{
			// The first item with a Camera becomes the camera item. EnableObjects relies on such
			// an item existing.
			if(cutsceneItemHandler.gameObject.camera != null)
			{
				CameraCutsceneItem = cutsceneItemHandler;
				break;
			 }
		 }
	}
	
	void Start()
	{
		// Items start hidden until the parent handler picks this variation.
		EnableObjects(false);
	}
	
	public void EnableObjects(bool enabled)
	{
		if(enabled == true)
		{
			// Subscribing before the items play ensures the handler is in place before the finish
			// coroutine can raise the event.
			CameraCutsceneItem.AnimationFinished += new CutsceneItemHandler.AnimationFinishedHandler(HandleAnimationFinished);
		}
		else
		{
			// Removing with a new delegate instance works because delegates to the same method on
			// the same target compare equal.
			CameraCutsceneItem.AnimationFinished -= new CutsceneItemHandler.AnimationFinishedHandler(HandleAnimationFinished);
		}
		
		foreach (CutsceneItemHandler cutsceneItemHandler in CutsceneItems)
		{
			// Items are activated before PlayAnimation because Unity cannot start a coroutine on
			// an inactive GameObject.
			cutsceneItemHandler.gameObject.SetActive(enabled);
			
			if(enabled == true)
			{
				cutsceneItemHandler.PlayAnimation();
			}
		}
		
		// Called once per variation, so a T-rex variation plays its music and sound a single time.
		if (enabled == true && isTRex)
		{
			SoundandMusic();
		}
	}
	
	private void HandleAnimationFinished(object sender)
	{		
		if (mCutscenehandler != null)
			mCutscenehandler.HandleCutsceneFinished();
        else
            DebugUtils.Log("_cutscenehandler is Null!");

        // Reverses the FadeDownBoatMusic call in SoundandMusic.
        if (isTRex)
        {                         
            MusicManager.Get().FadeUpBoatMusic();
        }
	}
    void SoundandMusic()
    {
        MusicManager.Get().FadeDownBoatMusic();
        PlaylistController.InstanceByName("PlaylistControllerCutscenes").FadeToVolume(1.0f, 0.0f, null);
        PlaylistController.InstanceByName("PlaylistControllerCutscenes").TriggerPlaylistClip("Music_TRexSting");
        MasterAudio.PlaySound3DFollowTransform("AdultTRexRiverEvent", SoundSource);
    }
}
