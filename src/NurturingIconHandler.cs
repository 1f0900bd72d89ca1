/*
 * Shows a floating need icon (hunger, thirst, love, tired) over the player. When the icon is
 * tapped or a query requests it, the handler spawns a NurturingResourceHelper that guides the
 * player to a matching resource. PlayerManager events decide which icon shows and when it is
 * hidden for a while. InputManager taps are raycast against this object's collider, which is
 * enabled only while an icon is shown. Update keeps the icon facing the camera and removes a
 * finished helper after its cool-down pattern, once the player is within 5 units of its
 * destination.
 */
using UnityEngine;
using System.Collections.Generic;
using DragonsVsAliens;

public class NurturingIconHandler : CalletorBehaviour
{
    /// <summary>
    /// Must hold at least four icons, in the order hunger, thirst, love, tired, as Awake maps them.
    /// </summary>
    public GameObject[] Icons;
    public GameObject ResourceHelperPrefab;

    // NurturingIconHandler's Data
    private GameObject mCurrentIcon;
    /// <summary>
    /// The live pathing helper, or null; InitialisePathingAgent destroys any previous one before
    /// creating another.
    /// </summary>
    private NurturingResourceHelper mResourceHelper;
    /// <summary>
    /// The need of the shown icon, used when the icon is tapped.
    /// </summary>
    private PlayerManager.NurturingType mCurrentNurturingType;
    private Dictionary<PlayerManager.NurturingType, GameObject> mNurturingIcons = new Dictionary<PlayerManager.NurturingType, GameObject>();
    /// <summary>
    /// A single-bit mask for the NurturingIcons layer, so tap raycasts ignore every other layer;
    /// for example, layer index 9 gives 1 &lt;&lt; 9 = 512.
    /// </summary>
    private int mLayerMask;
    
    /// <summary>
    /// Prevents subscribing to or unsubscribing from taps twice.
    /// </summary>
    protected bool mAttachedToEvents = false;
    private static NurturingIconHandler sNurturingIconHandler;

    public bool IsIconTemporarilyHidden { get; private set; }

    public NurturingResourceHelper GetResourceHelper()
    {
        return mResourceHelper;
    }

    public static NurturingIconHandler Get()
    {
        return sNurturingIconHandler;
    }

    public void HideNurturingIcons()
    {
        // The flag lets ShowTemporarilyHiddenFeeling restore the icon later.
        IsIconTemporarilyHidden = true;
        if (mCurrentIcon != null)
        {
            mCurrentIcon.SetActive(false);
        }
    }

    protected override void Awake() 
    {
        base.Awake();
        
        mNurturingIcons.Add(PlayerManager.NurturingType.Hunger, Icons[0]);
        mNurturingIcons.Add(PlayerManager.NurturingType.Thirst, Icons[1]);
        mNurturingIcons.Add(PlayerManager.NurturingType.Love, Icons[2]);
        mNurturingIcons.Add(PlayerManager.NurturingType.Tired, Icons[3]);
        HideAllIcons();

        mLayerMask = 1 << LayerMask.NameToLayer("NurturingIcons");

        sNurturingIconHandler = this;
    }

    void Start()
    {
        PlayerManager.Get().ChangeCurrentFeeling += HandleChangeCurrentFeeling;
        PlayerManager.Get().HideFeelingTemporarily += HandleHideFeelingTemporarily;
        PlayerManager.Get().ShowTemporarilyHiddenFeeling += ShowTemporarilyHiddenFeeling;
        RegisterTouchHandler();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs while no icon is visible, including the helper clean-up below.
        if (mCurrentIcon == null || !mCurrentIcon.activeSelf)
            return;

        // Make the icon look at us
        if (Camera.main != null)
        {
            mCurrentIcon.transform.LookAt(Camera.main.transform);
        }

        // A finished helper first enters its holding pattern for CoolDownDuration; on later frames
        // it is destroyed once the player is within 5 units of its destination.
        if (mResourceHelper != null && mResourceHelper.IsFinished())
        {
            if (!mResourceHelper.IsInHoldingPattern())
            {
                mResourceHelper.HoldingPattern(mResourceHelper.CoolDownDuration);
            }
            else if (Vector3.Distance(PlayerManager.Get().PlayerBehavior.transform.position, mResourceHelper.GetDestination()) < 5f)
            {
                Destroy(mResourceHelper.gameObject);
                mResourceHelper = null;
            }
        }
    }

    void OnDestroy()
    {
        PlayerManager.Get().ChangeCurrentFeeling -= HandleChangeCurrentFeeling;
        PlayerManager.Get().HideFeelingTemporarily -= HandleHideFeelingTemporarily;
        PlayerManager.Get().ShowTemporarilyHiddenFeeling -= ShowTemporarilyHiddenFeeling;
        UnregisterTouchHandler();
    }

    public void ShowNurturingIcons()
    {
        IsIconTemporarilyHidden = false;
        // The icon reappears after half a second; Invoke finds DelayedActive by name, so renaming
        // that method breaks this call.
        Invoke("DelayedActive", 0.5f);
    }

    public void InitialisePathingAgent()
    {
        DestroyCurrentRouter();

        //SlerpMix! Align to halfway between the camera forward and the dragons forward. ^^
        Quaternion q;
        Vector3 dragonsForward = PlayerManager.Get().PlayerBehavior.GetForwardVector();
        Vector3 cameraForward = Camera.main.transform.forward;
        Vector3 direction;

        // The dot product of the two forward vectors sets the blend fraction.
        float dot = Vector3.Dot(dragonsForward, cameraForward);
        // Dot 1 gives the player's rotation, 0.5 the midpoint of camera and player, 0 the player's
        // rotation, and -1 the camera's rotation.
        if (dot > 0)
        {
            q = Quaternion.Slerp(Camera.main.transform.rotation, PlayerManager.Get().PlayerBehavior.transform.rotation, dot);
            direction = q * Vector3.forward;
        }	
        else
        {
            q = Quaternion.Slerp(PlayerManager.Get().PlayerBehavior.transform.rotation, 
                Camera.main.transform.rotation, dot * -1f);
            direction = q * Vector3.forward;
        }
        GameObject resourceHelpObject = (GameObject)Instantiate(ResourceHelperPrefab, PlayerManager.Get().PlayerBehavior.transform.position, q);
        if (resourceHelpObject != null)
        {
            // The helper is parented to the player so it moves with them; InitialDirection is the
            // forward of the blended rotation.
            resourceHelpObject.transform.parent = PlayerManager.Get().PlayerBehavior.transform;
            mResourceHelper = resourceHelpObject.GetComponent<NurturingResourceHelper>();
            mResourceHelper.InitialDirection = direction;
        }
    }

    public void DestroyCurrentRouter()
    {
        if (mResourceHelper)
        {
            Destroy(mResourceHelper.gameObject);
            mResourceHelper = null;
        }
    }

    public void PathToResource(PlayerManager.NurturingType eResType)
    {
        // Needs a helper from InitialisePathingAgent first. If no resource of that type is found,
        // the helper is destroyed at once.
        if (mResourceHelper.FindResource(eResType))
        {
            AchievementManager.Get.IncrementInteractionAchievement("eResourceRouting", 1);
        }
        else
        {
            Destroy(mResourceHelper.gameObject);
            mResourceHelper = null;
        }
    }

    // Event Handlers ===============================================
    private void HandleChangeCurrentFeeling(object sender, DinoEventArgs e)
    {
        ShowIconByType(e.CurrentBehavior.CurrentFeeling());
    }

    private void HandleHideFeelingTemporarily(object sender, System.EventArgs e)
    {
        // Only a visible icon is hidden, so the restore path sees the flag set only after a real
        // hide.
        if (mCurrentIcon == null || !mCurrentIcon.activeSelf)
            return;

        HideNurturingIcons();
    }

    private void ShowTemporarilyHiddenFeeling(object sender, System.EventArgs e)
    {
        // Restores only an icon that exists, is inactive now and was hidden through
        // HideNurturingIcons.
        if (mCurrentIcon == null || mCurrentIcon.activeSelf || !IsIconTemporarilyHidden)
            return;

        ShowNurturingIcons();
    }

    // Private Methods ==============================================
    // Quick Hack
    private void DelayedActive()
    {
        // The icon may have been replaced or cleared during the half-second delay, so whichever
        // icon is current then is shown.
        if (mCurrentIcon != null)
        {
            mCurrentIcon.SetActive(true);
        }
    }

    void HideAllIcons()
    {
        mCurrentIcon = null;
        foreach (KeyValuePair<PlayerManager.NurturingType, GameObject> entry in mNurturingIcons)
        {
            entry.Value.SetActive(false);
        }

        // Disabling the collider stops taps from hitting this object while no icon shows.
        collider.enabled = false;
    }

    void ShowIconByType(PlayerManager.NurturingType nurturingType)
    {
        HideAllIcons();

        // The handler moves to the player's origin every time, so the icon follows the player.
        transform.parent = PlayerManager.Player.transform;
        transform.localPosition = Vector3.zero;

        GameObject icon = null;
        // A need with no mapped icon leaves all icons hidden and the collider off.
        if (!mNurturingIcons.TryGetValue(nurturingType, out icon))
            return;

        MasterAudio.PlaySound("UI_Notification");
        // The 3D sound name is the dinosaur type followed by Waypoint; for example, a type named
        // Raptor plays RaptorWaypoint.
        string audioPrefix = PlayerManager.Get().PlayerBehavior.DinosaurType.ToString() + "Waypoint";
        MasterAudio.PlaySound3DFollowTransform(audioPrefix, transform, 1f, null, 0.5f);
        icon.SetActive(true);
        mCurrentIcon = icon;
        mCurrentNurturingType = nurturingType;
        collider.enabled = true;

        // trigger the corresponding tutorial event
        switch (nurturingType)
        {
            case PlayerManager.NurturingType.Hunger:
                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.Hungry);
                break;
            case PlayerManager.NurturingType.Love:
                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.Love);
                break;
            case PlayerManager.NurturingType.Tired:
                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.Tired);
                break;
            case PlayerManager.NurturingType.Thirst:
                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.Thirsty);
                break;

        }

        // A StorybookTextData on the icon supplies the caption and tags for a storybook
        // screenshot; icons without one skip this step.
        StorybookTextData storyData = mCurrentIcon.GetComponent<StorybookTextData>();
        if (storyData != null)
        {
            List<Transform> screenshotCharacters = new List<Transform>();
            StorybookEntryMetaData metaData = new StorybookEntryMetaData();
            string captionText = storyData.GetGameEventCaption();
            
            metaData.StorybookEvent = storyData.StorybookEvent;
            metaData.StorybookItem = storyData.StorybookItem;
            StorybookManager.Get.TakeScreenShot(captionText, 0.0f, screenshotCharacters, metaData, true);
        }

        TweenInOutAtRandomDelay tweenscript = GetComponent<TweenInOutAtRandomDelay>();
        if (tweenscript != null)
        {
            tweenscript.StartImidiate();
        }
    }

    #region Hunger Touch Handler Methods

    /// <summary>
    /// Registers the touch handler. 
    /// </summary>
    protected void RegisterTouchHandler()
    {
        if (mAttachedToEvents)
        {
            return;
        }

        // Without an InputManager the flag stays false, and within this class only Start calls
        // this method, so taps are then not handled.
        if (InputManager.Get() == null)
            return;

        InputManager.Get().Tap.Single += HandleResourceHelpTap;
        mAttachedToEvents = true;
    }

    /// <summary>
    /// Unregisters the touch handler.
    /// </summary>
    protected void UnregisterTouchHandler()
    {
        if (!mAttachedToEvents)
        {
            return;
        }

        if (InputManager.Get() == null)
            return;

        InputManager.Get().Tap.Single -= HandleResourceHelpTap;
        mAttachedToEvents = false;
    }

    /// <summary>
    /// Handles the single tap events
    /// </summary>
    protected void HandleResourceHelpTap(object sender, GestureEventArgs e)
    {
        // Taps are ignored while the player is surfing.
        if (PlayerManager.Get().PlayerBehavior.GetIsSurfing())
            return;

        InitiatedResourceHelp(e.Position);
    }

    private void InitiatedResourceHelp(Vector3 xPosition)
    {
        if (Camera.main == null)
        {
            return;
        }

        // Taps are handled only while the exploration UI is the active menu.
        if (MenuManager.Get.ActiveMenuType != MenuManager.MenuType.ExplorationUI)
        {
            return;
        }

        // we should be ok
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(xPosition);
        // Casts up to 1000 units, against the NurturingIcons layer only.
        if (Physics.Raycast(ray, out hit, 1000f, mLayerMask))
        {
            // The ray hit another object on the layer rather than this handler's collider.
            if (hit.collider != collider)
                return;

            InitialisePathingAgent();
            PathToResource(mCurrentNurturingType);
            DebugUtils.Log("Nuture Icon Touch detected");
        }
    }
    #endregion

}
