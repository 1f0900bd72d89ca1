/*
 * Switches between menus, keeping one Menu per MenuType collected from child objects at Start and
 * exposing the instance set in Awake through the static Get. ShowMenuByType locks control, hides
 * the other menus and the minimap, shows the matching menu, then runs per-type side effects. Only
 * ExplorationUI unlocks control and restores the minimap. ActiveMenuType records the last type
 * shown, which ShowPreviousMenu and ForceSetPreviousMenuType read and overwrite.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuManager : CalletorBehaviour
{
    private static MenuManager mInstance = null;

    public enum MenuType
    {
        None,
        DebugUI,
        ExplorationUI,
        PaddockUI,
        KAIUI,
        StoryBook,
        FirstTimeIntro,
        TitleScreen,
        DinoSelect,
        GameSettings,
        AdultSettings,
        PINPad,
        SettingsScreen,
        AwardsScreen,
        Collections,
        Tutorial,
        Cutscene,
        Credits
    }

    public ExplorationUIMenuHandler ExplorationUI
    {
        get; private set;
    }

    public AwardsScreenMenuHandler AwardsScreen
    {
        get; private set;
    }

    public MenuType ActiveMenuType
    {
        get;
        private set;
    }

    public bool TEST_POPUP;

    /// <summary>
    /// Keyed by the integer value of each menu's CurrentMenuType; Dictionary.Add throws if two
    /// child menus report the same type.
    /// </summary>
    private Dictionary<int, Menu> mMenus = new Dictionary<int, Menu>();

    protected override void Awake()
    {
        mInstance = this;

        base.Awake();
    }

    protected void Start()
    {
        // Without the includeInactive argument, child menus whose GameObjects are inactive at
        // Start are not found and so never registered.
        Menu[] menus = GetComponentsInChildren<Menu>();
        foreach (Menu menu in menus)
        {
            mMenus.Add((int)menu.CurrentMenuType, menu);
        }

        // The storybook flag is consumed here, so a later scene load opens the title screen unless
        // the flag is set again.
        if (SceneManager.Get.OpenStorybookAfter)
        {
            SceneManager.Get.OpenStorybookAfter = false;
            StorybookManager.Get.LoadChapter = true;
            Get.ShowMenuByType(MenuType.StoryBook);
        }
        else
        {
            ShowMenuByType(MenuType.TitleScreen);
        }
    }

    private void Update()
    {
    }

    public static MenuManager Get
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Changes only the stored type without showing anything, so the next ShowPreviousMenu shows
    /// this type.
    /// </summary>
    public void ForceSetPreviousMenuType(MenuType menuTypeToSave)
    {
        ActiveMenuType = menuTypeToSave;
    }

    // Upgrade Functionality
    public void ButtonUpgrade()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "MenuManager:ButtonUpgrade");

        ApplicationIapManager.Get.ButtonUpgrade();
    }

	public void SetExplorationUI(ExplorationUIMenuHandler refence)
	{
	    ExplorationUI = refence;
	}

    public void SetAwardsScreen(AwardsScreenMenuHandler awardsScreen)
    {
        AwardsScreen = awardsScreen;
    }

    public void ShowPreviousMenu()
    {
        // When the storybook was the last type shown, this call does nothing.
        if (ActiveMenuType != MenuType.StoryBook)
        {
            ShowMenuByType(ActiveMenuType);
        }
    }

	public void ShowMenuByType(MenuType newType)
	{
        // Control stays locked on every path except ExplorationUI, which unlocks it in the switch
        // below. None and Tutorial return with control still locked.
        ControlSystem.IsControlLocked = true;

        // PINPad opens over the current menu, so the others are left visible.
        if (newType != MenuType.PINPad)
        {
            HideAllMenus();
        }

	    MiniMapManager.Get.ShowMiniMap(false);

        if (newType == MenuType.None)
        {
            return;
        }

	    // Tutorial and None return before ActiveMenuType changes, so ShowPreviousMenu still goes
	    // back to the menu shown before them.
	    if (newType == MenuType.Tutorial)
        {
            HideAllMenus();
	        return;
	    }

        //Set our menu type
        ActiveMenuType = newType;
        //show our menu
	    foreach (KeyValuePair<int, Menu> pair in mMenus)
	    {
	        if (pair.Key != (int)newType)
	        {
	            continue;
	        }

	        pair.Value.Show();
	        break;
	    }

	    // The minimap collider is turned off for every shown type; only the ExplorationUI case
	    // turns it back on.
	    MiniMapManager.Get.SetColliderActive(false);

        //Hide extra menus, if needed
	    switch (newType)
	    {
	        case MenuType.KAIUI:
	            BRIMENIXInteractionManager.Get().ShowQuestionBuilder();
                break;
	        case MenuType.TitleScreen:
                MasterAudio.UnmuteGroup("BookFlop");
	            SwitchCameraToGUI();
                break;
	        case MenuType.DinoSelect:
                SwitchCameraToGUI();
	            break;
	        case MenuType.ExplorationUI:
                MiniMapManager.Get.ShowMiniMap(true);
                ControlSystem.IsControlLocked = false;
	            MiniMapManager.Get.SetColliderActive(true);
	            break;
            case MenuType.StoryBook:
                StorybookManager.Get.OpenStoryBook();
                break;
            case MenuType.PINPad:
                AnalyticsManager.Get.LogPin("Triggered");
                break;
	    }

        // Reached for every type except None and Tutorial, which return earlier and leave the
        // loading screen as it was.
        LoadingScreen.Get.HideLoadingScreen();
	}

    /// <summary>
    /// Stops the player dinosaur moving, locks control and both disables and suspends its attract
    /// mode.
    /// </summary>
    private void FreezePlayableDino()
    {
        PlayerManager.Get().PlayerBehavior.SetBehaviorMove(false);
        ControlSystem.IsControlLocked = true;
        PlayerManager.Get().PlayerBehavior.DisableAttractMode(true);
        PlayerManager.Get().PlayerBehavior.SuspendAttractMode(true);
    }

    /// <summary>
    /// Changes the camera only when it is not already in GUI mode.
    /// </summary>
    private static void SwitchCameraToGUI()
    {
        if (CameraManager.Get().GetCameraMode() != CameraMode.GUICam)
        {
            CameraManager.Get().SetCameraMode(CameraMode.GUICam);
        }
    }

    /// <summary>
    /// Uses activeSelf, so a menu whose own GameObject is active counts even if a parent is
    /// inactive.
    /// </summary>
    public bool IsAnyMenuShown()
    {
        foreach (Menu menu in mMenus.Values)
        {
            if (menu.gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns after the first match; keys are unique, so at most one menu is hidden.
    /// </summary>
    private void HideMenuByType(MenuType type)
    {
        foreach (KeyValuePair<int, Menu> pair in mMenus)
        {
            if (pair.Key != (int)type)
            {
                continue;
            }

            pair.Value.Hide();
            return;
        }
    }

    private void HideAllMenus()
    {
        foreach (KeyValuePair<int, Menu> pair in mMenus)
        {
            pair.Value.Hide();
        }
    }
}
