/*
 * Runs the paddock paint mode: one spray-gun tank per berry color in GameManager, filled from the
 * inventory's berries each time the object is enabled, plus a camera that circles the player's
 * dino in 90-degree steps. Paint mode is the active state of this object itself, so turning it off
 * deactivates the object. OnDisable then empties every tank, and OnEnable refills them and centers
 * the scroll view on the first tank with shots. A single instance is reachable through Get, set in
 * Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PaddockDinoPaintManager : CalletorBehaviour
{
    // references
    private static PaddockDinoPaintManager mInstance;
    public GameObject PaintSprayEffect = null;
    public GameObject PaintSprayPrefab;
    public UIScrollView PaintGunScrollView = null;
    public UICenterOnChild PaintGunsCenterHandler;
    public ArrowsBasedScrolViewlWrapper PaintGunsWrapper;

    public PettingGuestureAnimationsHandler PaddocGuestureAnimationHandler;

    // options
    public bool PaintModeActive = false;

    public float fCameraDist = 3.0f;
    public float fCameraHeight = 3.0f;
    public Camera PaddockCamera;
    public GameObject DraggableBerryPrefab;
    public UIGrid Grid;

    public int mCameraAngle;

    private UIWrapContent mPaintSprayWrapper;

    /// <summary>
    /// When set, used to restore PaddockCamera as paint mode ends.
    /// </summary>
    private CameraCache mCamSetup;

    public static PaddockDinoPaintManager Get { get { return mInstance; } }

    private Dictionary<BerryColor, PaintSprayGun> mPaintSprays;

    /// <summary>
    /// Set by LoadPaintSprays, so OnEnable builds the tanks only once, even when Awake skipped them
    /// because GameManager had no berry colors.
    /// </summary>
    private bool mIsInit;
    protected override void Awake()
    {
        base.Awake();

        mInstance = this;

        // Without GameManager the tanks are not built here; OnEnable retries them while mIsInit is
        // false.
        if (GameManager.Get() == null)
        {
            Debug.Log(" GameManager.Get() == NULL so retun with out init paddock color tanks ");
            return;
        }
        if (GameManager.Get().BerryColors != null)
        {
            LoadPaintSprays();
        }
    }

    void Start()
    {
        // Starting with paint mode off deactivates this object, and through OnDisable empties the
        // tanks just filled by OnEnable.
        SetPaintMode(false);
    }

    void OnDisable()
    {
        ClearSprayGuns();
    }

    void OnEnable()
    {
        if (GameManager.Get() == null)
        {
            Debug.LogError(" GameManager.Get() == NULL so retun with out init paddock color tanks ");
            return;
        }
        if (!mIsInit)
        {
            LoadPaintSprays();
        }
        if (InventoryManager.Get() == null)
        {
            Debug.LogWarning(" InventoryManager.Get() == NULL so retun with out calling UpdateBerrySprayGuns() ");
            return;
        }
        // Tanks are rebuilt from scratch on each enable, so their counts match the inventory at
        // that moment.
        UpdateBerrySprayGuns();
        StartCoroutine(CenterFirstNonEmptyTank());

    }


    public void ActivatePaintMode()
    {
        // Each call flips the current mode.
        SetPaintMode(!this.PaintModeActive);
    }

    public void SetPaintMode(bool bActive)
    {
        //animation on pet changes too
        PaddocGuestureAnimationHandler.enabled = !bActive;
        PaintModeActive = bActive;
        if (bActive)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            if (mCamSetup != null)
            {
                mCamSetup.SetCam(ref this.PaddockCamera);
            }

        }
    }

    public void CameraJogForward()
    {
        // The angle grows without wrapping; UpdateCamera uses it as a yaw offset, so 360 and 0
        // give the same view.
        this.mCameraAngle += 90;
    }

    public void CameraJogBackward()
    {
        this.mCameraAngle -= 90;
    }

    public void UpdateCamera()
    {
        DinoBehavior lPlayer = PlayerManager.Get().PlayerBehavior;

        //position
        this.PaddockCamera.transform.position = lPlayer.transform.position + new Vector3(0, fCameraHeight, 0);

        //rotation
        this.PaddockCamera.transform.rotation = Quaternion.LookRotation(lPlayer.transform.forward);
        // The camera starts above the dino, facing the dino's forward turned by mCameraAngle,
        // moves fCameraDist along that direction, then turns back toward the dino. With an angle
        // of 0 it sits in front of the dino, looking back at it.
        this.PaddockCamera.transform.Rotate(0, this.mCameraAngle, 0);

        //move backwards to see the dino
        this.PaddockCamera.transform.position += (this.PaddockCamera.transform.forward) * fCameraDist;
        this.PaddockCamera.transform.rotation = Quaternion.LookRotation(this.PaddockCamera.transform.forward * -1);

    }

    #region all about disabling, scrolling

    public void LockPaintGunScrolling(float duration)
    {
        // deactive mouse movements till it finish the tween
        this.PaintGunScrollView.enabled = false;
        // ActivePaintScroller turns the scroll view back on after duration seconds.
        this.Invoke("ActivePaintScroller", duration);
    }

    public IEnumerator CenterFirstNonEmptyTank()
    {
        if (!this.gameObject.activeSelf)
        {
            DebugUtils.LogMessage(MessageFilter.Yasantha, "Early return from CenterFirstNonEmptyTank()");
            yield return 1;
        }

        Transform centerOn = null;

        // Takes the first tank with shots, in the dictionary's enumeration order.
        foreach (var sprayGun in this.mPaintSprays)
        {
            
            if (sprayGun.Value.NoOfShotsAvailable > 0)
            {
                centerOn = sprayGun.Value.transform;
                break;
            }
        }
        // somehow the grid system will not center properly unless and unitl we wait for some time,// cannonot do a  yield return null,
        if (centerOn != null)
        {
            yield return new WaitForSeconds(0.5f);
            PaintGunsCenterHandler.CenterOn(centerOn);
        }
        yield return 1;
    }

    private void ActivePaintScroller()
    {

        this.PaintGunScrollView.enabled = true;
    }

    #endregion

    #region load/update paintgn tanks on scroll
    void LoadPaintSprays()
    {
        // The dictionary is created before the null check, so later lookups find an empty map
        // instead of null.
        mPaintSprays = new Dictionary<BerryColor, PaintSprayGun>();
        if (GameManager.Get().BerryColors == null)
        {
            return;
        }
        foreach (var color in GameManager.Get().BerryColors)
        {
            GameObject sprayGunGo = Instantiate(PaintSprayPrefab) as GameObject;
            // Each gun is placed under the centering handler, named after its color, and indexed
            // by color for UpdateBerrySprayGuns.
            sprayGunGo.transform.parent = PaintGunsCenterHandler.transform;
            sprayGunGo.transform.localScale = Vector3.one;
            sprayGunGo.name = color.Key.ToString();
            var sprayGun = sprayGunGo.GetComponent<PaintSprayGun>();
            this.mPaintSprays.Add(color.Key, sprayGun);
            sprayGun.Initialise(color.Key, GameManager.Get().BerryColors[color.Key]);
        }
        PaintGunsWrapper.SortBasedOnScrollMovement();
        mIsInit = true;
    }

    void ClearSprayGuns()
    {
        if (this.mPaintSprays == null)
        {
            return;
        }
        foreach (var sprayGun in this.mPaintSprays)
        {
            sprayGun.Value.ClearSprayGun();
        }
    }

    void UpdateBerrySprayGuns()
    {
        ClearSprayGuns();

        // Give free berries if necessary to create something initial for player to play with
        UserProfile currentProfile = UserProfileManager.Get.FetchActiveProfile();
        // Free berries are added once per profile: INITIAL_FREE_BERRY_AMOUNT items for each color
        // in INITIAL_FREE_BERRY_COLORS, so 3 colors × 5 gives 15 inventory berries. The profile is
        // then marked.
        if (currentProfile != null && !currentProfile.FreeBerriesGiven)
        {
            foreach (BerryColor initBeroraColor in GameManager.Get().GameRules.INITIAL_FREE_BERRY_COLORS)
            {
                for(int i = 0; i < GameManager.Get().GameRules.INITIAL_FREE_BERRY_AMOUNT; ++i)
                {
                    InventoryBerry aInventoryBerry = new InventoryBerry();
                    aInventoryBerry.ColorOfBerry = initBeroraColor;
                    aInventoryBerry.meInventoryType = eInteractionType.eBerries;
                    InventoryManager.Get().AddItemToList(aInventoryBerry);
                }
            }
            currentProfile.SetGaveFreeBerries();
        }

        // Each berry item adds one shot to the tank of its color; colors without a tank are logged
        // and skipped.
        foreach (InventoryItem item in InventoryManager.Get().mInventoryItemList)
        {
            if (item.meInventoryType == eInteractionType.eBerries)
            {
                InventoryBerry aInventoryBerry = (InventoryBerry)item;
                if (!this.mPaintSprays.ContainsKey(aInventoryBerry.ColorOfBerry))
                {
                    Debug.LogError("Can not finds a paint gun for color " + aInventoryBerry.ColorOfBerry.ToString());
                    continue;
                }
                this.mPaintSprays[aInventoryBerry.ColorOfBerry].AddBerry(1);
            }
        }
    }

    #endregion
	public void OnPressReset()
	{
        // Does nothing before PlayerManager exists.
        if (PlayerManager.Get() == null)
        {
            Debug.Log("OnPressReset() PlayerManager not yet initialised ");
            return;
        }
        GameObject dinoGo = PlayerManager.Get().PlayerBehavior.gameObject;
		SkinnedMeshRenderer[] skinnedMeshRenderers = dinoGo.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
		{
			foreach (Material material in skinnedMeshRenderer.materials)
			{
				// Only materials whose shader is named Bumped Diffuse go back to white; materials
				// under other shaders keep their color.
				if (material.shader.name == "Bumped Diffuse")
				{
					material.color = Color.white;
				}
			}
		}
	}
}
