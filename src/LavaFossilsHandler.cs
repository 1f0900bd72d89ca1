/*
 * Shows or hides a collectible fossil once, on the first frame, and plays a timed collection
 * sequence. The first Update hides the collectible, then shows it only when the area-unlockable
 * event named AchievementType is achieved and the pickup named CollectibleName is not. The
 * collection coroutine hides menus, turns off the main camera and its audio listener, and locks
 * controls. It then swaps the collectible for its animation object for five seconds, restores
 * everything, and after a further half second enables the particle effect and reopens the
 * exploration UI.
 */
using UnityEngine;
using System.Collections;

public class LavaFossilsHandler : CalletorBehaviour {
	
	public GameObject CollectAnimationObject;
	public GameObject CollectPrefab;
    public GameObject AnimationObjectParticalEffect;

    private Transform CameraTransform;
    private bool mRotating;
    private AudioListener mMainCameraListener;

    private bool mIsCollectableBeignPicked;

    private AreaUnlockableAchievementEvent mAchievementEvent;

    public string AchievementType = string.Empty;
    public string CollectibleName = string.Empty;

    public bool TestRun;

    /// <summary>
    /// True until the first Update finishes, so the achievement check runs only once and Show does
    /// not animate during that check.
    /// </summary>
    public bool IsFirstTime
    {
        get;
        private set;
    }

	protected override void Awake()
	{
		base.Awake();
        
        IsFirstTime = true;

        CollectPrefab.SetActive(false);
		CollectAnimationObject.SetActive(false);
        mMainCameraListener = CameraManager.MainCamera.GetComponent<AudioListener>();
    }

	// Update is called once per frame
	void Update () {

        // TestRun is cleared before acting, so toggling it in the inspector plays the sequence
        // exactly once.
        if (TestRun)
        {
            TestRun = false;

            if (CollectAnimationObject != null)
            {
                PlayCollectableAnimation();
            }
            else
            {
                CollectPrefab.SetActive(true);
                AnimationObjectParticalEffect.SetActive(true);
            }
        }

        if (!IsFirstTime)
        {
            return;   
        }

        Show(false);

        foreach (AchievementEvent achievementevent in AchievementManager.Get.mAreaUnlockables)
        {
            if (achievementevent.EventName != AchievementType)
            {
                continue;
            }

            if (!achievementevent.CheckIfAchieved())
            {
                continue;
            }

            // The break below leaves only this pickup loop, and the outer loop keeps scanning
            // further matching area events.
            foreach (PickupAchievementEvent pickup in AchievementManager.Get.mPickupAchievementEvents)
            {
                if (pickup.EventName != CollectibleName)
                {
                    continue;
                }

                if (!pickup.CheckIfAchieved())
                {
                    Show(true);

                    IsFirstTime = false;

                    break;
                }
            }
        }

        // Cleared whether or not anything matched, so the check never repeats.
        IsFirstTime = false;
    }

    public void Show(bool enabled)
    {
        CollectPrefab.SetActive(enabled);

        if (enabled)
        {
            AnimationObjectParticalEffect.SetActive(true);
        }

        // Inside the first Update IsFirstTime is still true here, so the collectible appears
        // without the animation, while later calls with true do animate.
        if (enabled 
            && !IsFirstTime)
        {
            PlayCollectableAnimation();
        }
    }

    public void PlayCollectableAnimation()
    {
        // Started by string name, so renaming the coroutine breaks this call.
        StartCoroutine("WaitUntilCollectableAnimationIsOver");
    }

    IEnumerator WaitUntilCollectableAnimationIsOver()
    {
        MenuManager.Get.ShowMenuByType(MenuManager.MenuType.None);
        CameraManager.MainCamera.enabled = false;
        ControlSystem.IsControlLocked = true;

        CollectAnimationObject.SetActive(true);
        CollectPrefab.SetActive(false);

        mMainCameraListener.enabled = false;

        MasterAudio.PlaySound("UI_Pickup_Fossil");

        yield return new WaitForSeconds(5.0f);

        CollectAnimationObject.SetActive(false);
        CollectPrefab.SetActive(true);

        mMainCameraListener.enabled = true;
        CameraManager.MainCamera.enabled = true;
        ControlSystem.IsControlLocked = false;

        yield return new WaitForSeconds(0.5f);

        AnimationObjectParticalEffect.SetActive(true);

        MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
     }

    
}
