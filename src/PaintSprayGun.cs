/*
 * A clickable spray gun holds a count of one-colour berry shots and paints the player dino with
 * them. Initialise sets the colour and clears the previous state; AddBerry raises the shot count.
 * Each Use spends one shot, tweens the tank fill down, shows the nozzle sprite, spawns a tinted
 * particle effect and removes one matching berry from the inventory. A coroutine then recolours
 * the dino's materials and fires a story event. iTween calls OnUpdateingFill and OnFinishFill by
 * name on this GameObject during and after the tank tween.
 */
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(StoryEvent), typeof(StorybookTextData))]
public class PaintSprayGun : CalletorBehaviour
{
	private const string mStoryEventId = "ePaint";
	private const float EXTRA_WAIT_OFFCET = 0.5f;

    /// <summary>
    /// indication of how full the gun is
    /// </summary>
    public UISprite NossleFillSprite;

    /// <summary>
    /// indication of how full the gun is
    /// </summary>
    public UISprite TankFillSprite;

    /// <summary>
    /// icon of berry 
    /// </summary>
    public UISprite BerryIcon ;

    /// <summary>
    /// easing method , start and stop animating the tank
    /// </summary>
    public iTween.EaseType TankSprayEaseType;

    private int mNumberOfShotsAvailable;

    private Color mTankColor;

    /// <summary>
    /// Stored so the ApplyPaintOnDino coroutine can read the effect length after Use returns.
    /// </summary>
    public float mParticalDuration;
    private BerryColor mBerryColor;
    private bool mIsSprayAnimationPlyaing;

	/// <summary>
	/// Pushes the spawned effect 150 units along the gun's local z.
	/// </summary>
	private static readonly Vector3 PARTICAL_OFFCET = new Vector3(0f,0f,150f);


    /// <summary>
    /// RequireComponent ensures both components exist, so these getters look them up on each
    /// access.
    /// </summary>
    public StoryEvent StoryBookEvent
    {
        get
        {
            return GetComponent<StoryEvent>();
        }
    }

    public StorybookTextData StoryBookText
    {
        get
        {


            return GetComponent<StorybookTextData>();
        }
    }

    public int NoOfShotsAvailable
    {
        get
        {
            return mNumberOfShotsAvailable;
        }
    }

    /// <summary>
    /// How long it takes to tween up the tank to full
    /// </summary>
    public float TankTweeenLength = 1.0f;

    // Use this for initialization
    private void OnEnable()
    {
        // The fill ratio needs GameRules, so nothing is drawn while GameManager is absent.
        if (GameManager.Get() == null)
        {
            return;
        }
        //set the size of the bar to indicate how full the gun is
        RefreshFillSprite();
    }

    /// <summary>
    /// Setup the paint gun
    /// </summary>
    /// <param name="berryColor">Berry color.</param>
    /// <param name="tankColor">Tank color.</param>
    public void Initialise(BerryColor berryColor, Color tankColor)
    {
        // Clears first so that paint still waiting from the previous colour is applied before
        // mTankColor changes.
        ClearSprayGun();

        mBerryColor = berryColor;
        mTankColor = tankColor;

        NossleFillSprite.color = mTankColor;
        TankFillSprite.color = mTankColor;
        BerryIcon.color = mTankColor;
    }

    public void ClearSprayGun()
    {
    	if (mIsSprayAnimationPlyaing)
    	{
    		// The string overload is needed here because the coroutine was started by name. The
    		// pending paint is then applied at once, so a spent shot still colours the dino.
    		StopCoroutine("ApplyPaintOnDino");
    		mIsSprayAnimationPlyaing = false;
    		ApplyPaintImmediately();
    	}

        mNumberOfShotsAvailable = 0;

        // Only the nozzle is hidden; the tank fill keeps its last value until the next tween or
        // OnEnable.
        NossleFillSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// adds oone doze to the paint gun
    /// </summary>
    public void AddBerry(int number)
    {
        // The add is skipped only when the count already equals the capacity.
        if (mNumberOfShotsAvailable == GameManager.Get().GameRules.SPRAY_GUN_TANK_CAPACITY)
        {
            DebugUtils.LogMessage("PaintSprayGun {0} already full so ignore adding another item ", this.gameObject.name);
            return;
        }
        mNumberOfShotsAvailable += number;
    }

    public void Use()
    {
        if (mNumberOfShotsAvailable <= 0)
        {
            Debug.Log("No Berries Available");
            return;
        }

        // Checked before a shot is spent, because ApplyPaintImmediately later paints this player's
        // GameObject.
        if (PlayerManager.Get().PlayerBehavior == null)
        {
            DebugUtils.LogError("PlayerManager.Get().PlayerBehavior == null");
            return;
        }

        //get the size of the bar to indicate how full the gun is
        float maxShots = GameManager.Get().GameRules.SPRAY_GUN_TANK_CAPACITY;
        // With capacity 5 and 3 shots, the tank tweens from 0.6 to 0.4.
        float from = mNumberOfShotsAvailable / maxShots;
        float to = (mNumberOfShotsAvailable - 1) / maxShots;
        StartTankTween(from, to);
        StartNossleTween();

        //reduce stock by one
        mNumberOfShotsAvailable--;

        //show the spray
        GameObject sprayEffect = PaddockDinoPaintManager.Get.PaintSprayEffect;
        GameObject effect = Instantiate(sprayEffect) as GameObject;
        Transform effectTransform = effect.transform;
        effectTransform.parent = transform;
        effectTransform.localScale = Vector3.one;
        effectTransform.localPosition = Vector3.zero + PARTICAL_OFFCET;
        effectTransform.localRotation = Quaternion.Euler(-90, 0, 0);

        ParticleSystem mainParticalSystem = effect.GetComponent<ParticleSystem>();

        // GetComponentsInChildren includes the root, so the main system is tinted here too.
        ParticleSystem[] particalSystems = effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem par in particalSystems)
        {
            par.startColor = mTankColor;
            par.Play();
        }

        mParticalDuration = mainParticalSystem.duration;
        // Scrolling stays locked for the effect's duration plus 0.5 seconds.
        PaddockDinoPaintManager.Get.LockPaintGunScrolling(mainParticalSystem.duration + EXTRA_WAIT_OFFCET);
        mainParticalSystem.Play();

        //play sound
        MasterAudio.PlaySound("PaintSplash");

        //apply colour
        StartCoroutine("ApplyPaintOnDino");

        RemoveBerryFromInventry();
        AnalyticsManager.Get.LogBerryBlasterColourEvent(mBerryColor);
    }

    private void RemoveBerryFromInventry()
    {
        InventoryItem inventryItem = null;

        // The loop keeps only the last matching berry, so each Use removes at most one item.
        foreach (InventoryItem berry in InventoryManager.Get().mInventoryItemList)
        {
            if (berry.meInventoryType == eInteractionType.eBerries)
            {
                InventoryBerry berryItem = (InventoryBerry)berry;
                if (berryItem.ColorOfBerry == mBerryColor)
                {
                    inventryItem = berry;
                }
            }
        }

        if (inventryItem != null)
        {
            InventoryManager.Get().mInventoryItemList.Remove(inventryItem);
        }
    }

    //Keeps the bar representative of how many shots we have left
    private void RefreshFillSprite()
    {
        // With 2 shots of capacity 5, the fill is 0.4.
        TankFillSprite.fillAmount = (float)mNumberOfShotsAvailable / (float)GameManager.Get().GameRules.SPRAY_GUN_TANK_CAPACITY;
    }

    private void StartNossleTween()
    {
        NossleFillSprite.gameObject.SetActive(true);
    }

    private void FinishNossleTween()
    {
        NossleFillSprite.gameObject.SetActive(false);
    }

    private void StartTankTween(float from, float to)
    {
        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("from", from);
        tweenArgs.Add("to", to);
        tweenArgs.Add("time", TankTweeenLength);
        tweenArgs.Add("easetype", TankSprayEaseType);

        // Callbacks are found by method name on gameObject. oncompleteparams passes the target so
        // OnFinishFill can set the exact final fill.
        tweenArgs.Add("onupdate", "OnUpdateingFill");
        tweenArgs.Add("onupdatetarget", gameObject);
        tweenArgs.Add("oncomplete", "OnFinishFill");
        tweenArgs.Add("oncompletetarget", gameObject);
        tweenArgs.Add("oncompleteparams", to);

        iTween.ValueTo(gameObject, tweenArgs);
    }

    private void ApplyPaintImmediately()
    {
        // Paint the dino
        GameObject dinoGameObject = PlayerManager.Get().PlayerBehavior.gameObject;
        SkinnedMeshRenderer[] renderers = dinoGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer meshRenderer in renderers)
        {
            foreach (Material m in meshRenderer.materials)
            {
                // Only materials whose shader name is exactly "Bumped Diffuse" take the tank
                // colour; all others keep theirs.
                if (m.shader.name == "Bumped Diffuse")
                {
                    m.color = mTankColor;
                }
            }
        }

        //play a feeling anim
        StoryEvent storyEvent = GetComponent<StoryEvent>();
        if (storyEvent != null)
        {
            storyEvent.EventTextData = GetComponent<StorybookTextData>();
            storyEvent.OnTrigger();
        }
        AchievementManager.Get.IncrementInteractionAchievement(mStoryEventId, 1);
    }

    private IEnumerator ApplyPaintOnDino()
    {
    	// This flag lets ClearSprayGun detect that paint is still pending.
    	mIsSprayAnimationPlyaing = true;
        //wait until particle effect is finished
        yield return new WaitForSeconds(mParticalDuration * EXTRA_WAIT_OFFCET);
		ApplyPaintImmediately();
		mIsSprayAnimationPlyaing = false;
        yield return true;
    }

    private void OnUpdateingFill(float currentFill)
    {
        // The clamp keeps eased values that overshoot inside the 0–1 fill range.
        TankFillSprite.fillAmount = Mathf.Clamp01(currentFill);
    }

    private void OnFinishFill(System.Object targetValue)
    {
        float to = (float)targetValue;
        TankFillSprite.fillAmount = to;

        FinishNossleTween();
    }

    /// <summary>
    /// NGUI sends OnClick when this object's collider is tapped.
    /// </summary>
    private void OnClick()
    {
        Use();
    }
}
