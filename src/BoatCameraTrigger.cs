/*
 * Switches the camera to look at Target from the boat the first time the player's dino enters this
 * trigger, or back to the default camera mode when ResetCamera is set.
 */
using UnityEngine;

public class BoatCameraTrigger : CalletorBehaviour
{
	public Transform Target;  // where the camera is aimed
    public bool ResetCamera;
	private bool mWatched;
	
	void Start()
	{
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider collider)
	{
		DinoBehavior dino = collider.gameObject.GetComponent<DinoBehavior>();
		
		if(dino == null)
		{
			return;
		}

        if (PlayerManager.Get().PlayerBehavior != dino)
        {
            return;
        }

        // Reset triggers act on every entry; only the look-at path is limited to once, through
        // mWatched.
        if (ResetCamera)
        {
            CameraManager.Get().SetCameraMode(CameraManager.Get().DefaultCameraMode);
            return;
        }
        
        if (Target == null)
        {
            DebugUtils.LogError("BoatCameraTrigger is null");
            return;
        }
		
		if(PlayerManager.Get().PlayerBehavior != dino)
		{
			return;
		}
		
		if(mWatched)
		{
			return;
		}
		
		CameraManager.Get().LookAtTarget = Target;
		CameraManager.Get().SetCameraMode(CameraMode.LookAtFromBoat);

		mWatched = true;
	}
}
