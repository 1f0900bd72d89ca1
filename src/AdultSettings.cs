/*
 * Parent settings menu. On Start, AdultSettingsSerialized is loaded from a file under the
 * persistent data path; if loading fails, defaults are created and written. Game length and PIN
 * lock are then shown in the UI. Changes to game length, PIN lock, a valid email or the
 * notification toggle each update mData and call SaveSettings straight away. Redemption codes go
 * out through RedemptionCodesManager, and server replies come back through CalletorClient events
 * subscribed in Start. A valid "Mainland" code starts a free unlock, and mPurchaseInProgress stops
 * it being requested twice. The static Get returns the most recently awakened instance.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class AdultSettingsSerialized
{
    public enum GameLengthPreset
    {
        /// <summary>
        /// NotSet matches no indicator index, so ShowGameLengthFromData hides all of them. Short
        /// through ReallyLong are 0 to 3, and NUM_LENGTHS (4) is the loop bound and the required
        /// length of StoryLengthSelected.
        /// </summary>
        NotSet = -1,
        Short,
        Normal,
        Long,
        ReallyLong,
        NUM_LENGTHS
    }

    ////////////////////////////////////////////////////

    // Constructor
    // For some reason, arrays in encrypted classes contain only zeros when first created
    // unless a constructor is specified.
    public AdultSettingsSerialized()
    {
    }

    /// <summary>
    /// Recomputed on every access by combining the persistent data path with the settings file
    /// name.
    /// </summary>
    public static string PATH_AND_FILE_NAME { get { return CalletorPath.Combine(Application.persistentDataPath, FileNames.ADULT_SETTINGS); } }

    public GameLengthPreset GameLength = GameLengthPreset.Normal;
    public bool PinLocked;

    /// <summary>
    /// Four entries, each starting at -1.
    /// </summary>
    public int[] PINNumbers = { -1, -1, -1, -1 };

    public string EmailAddress;

    public bool    IsNortificationDisabled;
}


public class AdultSettings : Menu
{
    /// <summary>
    /// The only item ID that OnValidCode acts on.
    /// </summary>
    private const string MAINLAND_ITEM_ID = "Mainland";
	private static AdultSettings sInstance;

	public static AdultSettings Get { get { return sInstance; } }

	public UISprite[] StoryLengthButtons;

	public UISprite[] StoryLengthSelected;

	public UIToggle PinLocked;
    public UIInput EmailAddressInput;
    public UIToggle NortificationToggle;

	public SettingsPageUserButton[] UserButtons;

	public AdultSettingsPopUp PopUpMessageBox;

	public GameObject PanelPurchased;
	public GameObject PanelNotPurchased;

	public UIInput RedeemInput;
	public UILabel RedemptionMessage;

	public UILabel InValidEmailMessage;

    private AdultSettingsSerialized mData;


    /// <summary>
    /// When false, the next OnClickNortificationToggle call is ignored. This keeps
    /// InitalizeComponents setting the toggle from being saved as a user change.
    /// </summary>
    private bool mIsNortificationToggleInitialized;

    private bool mPurchaseInProgress;

    /// <summary>
    /// Game length recorded in Show. ButtonBack compares against it to decide whether to log
    /// analytics.
    /// </summary>
    private AdultSettingsSerialized.GameLengthPreset mOriginalGameLength;

	public bool IsPinLocked { get { return mData.PinLocked; } set { mData.PinLocked = value; } }

	public int[] PINNumbers { get { return mData.PINNumbers; } set { mData.PINNumbers = value; } }

    public bool IsNortificationDisabled { get { return mData.IsNortificationDisabled; } }
    
    public string EmailAddress { get { return mData.EmailAddress; } }

    public AdultSettingsSerialized.GameLengthPreset GameLength { get { return mData.GameLength; } set { mData.GameLength = value; } }

    protected override void Awake()
    {
        // Set before base.Awake, so Get already returns this instance during the base class's
        // Awake.
        sInstance = this;
        base.Awake();
    }

	private void Start()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "AdultSettings:Start");

		LoadSettings();

	    ShowGameLengthFromData();

		ShowPINLockFromData();

        // Runs on each Start, so the redemption reply handlers are attached once per Start.
        AttachToEvents();
	}

	public bool GetPINLocked()
	{
		// With no PIN set, this reports unlocked, whatever the stored flag says.
		if(!PINPad.Get.GotPIN())
		{
			return false;
		}

		return mData.PinLocked;
	}

	public override void Show()
	{
		base.Show();

		// Refreshes the notification toggle, email field, profile buttons and purchase panels on
		// every show, before the PIN check.
		InitalizeComponents();

		// If a PIN already exists, the menu stays open and mOriginalGameLength is not updated
		// here.
		if (PINPad.Get.GotPIN())
		{
			return;
		}

		InValidEmailMessage.text = string.Empty;
		// With no PIN yet, the parent is sent straight to the PIN pad to create one.
		PINPad.Get.SetMode(PINPad.Mode.SetNewPIN);
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.PINPad);
        mOriginalGameLength = GameLength;
	}
    public void SaveSettings()
    {
        DebugUtils.LogMessage(MessageFilter.Menu, "AdultSettings:SaveSettings");

        // Writes the whole settings object, so every field is saved together.
        Serialization.ToFile<AdultSettingsSerialized>(mData, AdultSettingsSerialized.PATH_AND_FILE_NAME);
        
        DebugUtils.LogMessage(MessageFilter.Menu, "Done.");
    }

	public void DeleteUser(UserProfile profile)
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "Deleting user Profile with user name - " + profile.Name);

		// Removes the profile, then clears all DataStorage and deletes every storybook, not only
		// those of the deleted user.
		UserProfileManager.Get.DeleateProfile(profile);

        // reset data to the first time data
        DataStorage.Get().ClearAll();

        StorybookManager.Get.DeleteAllStorybooks();

		RefreshUserProfiles();
	}

	public void ButtonPINReset()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "ButtonPINReset");

		PINPad.Get.SetMode(PINPad.Mode.SetNewPIN);
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.PINPad);
	}

    
	public void OnMainlandPurchasedSuccessfully()
	{
        AnalyticsManager.Get.LogEvent(eAnalyticEventType.IAP_PurchasedSuccessfully);
	}

	private void UpdatePinLockCheckBox()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "UpdatePinLockCheckBox");
		if (mData.PinLocked)
		{
			DebugUtils.LogMessage(MessageFilter.Menu, "Showing LOCKED");
		}
		else
		{
			DebugUtils.LogMessage(MessageFilter.Menu, "Showing UNLOCKED");
		}
	}

	private void RefreshUserProfiles()
	{
		// Buttons are filled in user order, and the remaining slots up to the rule's maximum are
		// made empty. Example: 2 users and a maximum of 4 give buttons 0 and 1 showing users and
		// buttons 2 and 3 empty. UserButtons must hold at least that maximum.
		var counter = 0;

		if(UserProfileManager.Get.Users != null)
		{
			foreach (var user in UserProfileManager.Get.Users)
			{
				UserButtons[counter].SetUser(user);
				++counter;
			}
		}

		var lastAvailableProfile = GameManager.Get().GameRules.NUMBER_OF_MAXIMUM_USER_PROFILES_POSSIBLE;

		for (var counterX = counter; counterX < lastAvailableProfile; ++counterX)
		{
			UserButtons[counterX].SetAsEmptyBuuton();
		}
	}

	private void InitalizeComponents()
	{
        // Equal values mean the toggle currently disagrees with !IsNortificationDisabled, so the
        // assignment below changes it. The flag is cleared so the change notification this may
        // raise is ignored.
        if(NortificationToggle.value == IsNortificationDisabled)
        {
            mIsNortificationToggleInitialized = false;
        }
        NortificationToggle.value = !IsNortificationDisabled;

	    // A null stored email shows as an empty field.
	    EmailAddressInput.value = mData.EmailAddress ?? string.Empty;

		RefreshUserProfiles();

        // Once the mainland is unlocked, the purchased panel replaces the not-purchased one.
        if (NavigationManager.Get.MainlandIsLocked == false)
        {
            UnlockAll();
        }
	}

	private void LoadSettings()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "AdultSettings:LoadSettings");
		var path = AdultSettingsSerialized.PATH_AND_FILE_NAME;
		DebugUtils.LogMessage(MessageFilter.Menu, "Trying to load: " + path);

	    try
        {
	        mData = Serialization.FromFile<AdultSettingsSerialized>(path);
	    }
	    catch (Exception ex)
	    {
            // Any failure, whether a missing file or unreadable data, is only logged and leaves
            // mData null, so defaults are used below.
            DebugUtils.LogMessage(MessageFilter.Menu, "No File found. Exception details \n" + ex.Message);
	    }


		if (mData == null)
		{
			mData = new AdultSettingsSerialized();			
			// Defaults are written at once, so the next load finds a file.
			Serialization.ToFile<AdultSettingsSerialized>(mData, AdultSettingsSerialized.PATH_AND_FILE_NAME);
			DebugUtils.LogMessage(MessageFilter.Menu, "Saved new file.");
		}
		else
		{
			DebugUtils.LogMessage(MessageFilter.Menu, "Loaded AdultSettings.");
		}

		ShowGameLengthFromData();
		ShowPINLockFromData();
	}

	private void ShowGameLengthFromData()
	{
		// Recalculate which buttons are selected
		// from the saved data
		for (var counter = 0; counter < (int)AdultSettingsSerialized.GameLengthPreset.NUM_LENGTHS; ++counter)
		{
			// Exactly one indicator stays enabled. Example: Long (2) enables
			// StoryLengthSelected[2] and disables indices 0, 1 and 3.
			var xx = StoryLengthSelected[counter];

			if(counter == ((int)mData.GameLength))
			{
				xx.enabled = true;
			}
			else
			{
				xx.enabled = false;
			}
		}
	}

	private void OnCloseCreateUserPopup(object sender, UserProfileCloseEventArgs args)
	{
        RefreshUserProfiles();
    }

	private void SetGameLength(AdultSettingsSerialized.GameLengthPreset newLength)
	{
		// The data is updated, the indicators redrawn and the file saved in one step, so the UI
		// and the file stay in step.
		mData.GameLength = newLength;
		ShowGameLengthFromData();
        SaveSettings();
	}

	private void ShowPINLockFromData()
	{
		// Sends "Set" with the stored flag to the toggle's GameObject, so any component there with
		// a Set method receives it.
		PinLocked.gameObject.SendMessage("Set", mData.PinLocked);	
	}

	private void HandleRedemptionCodeAttemptResult(RedemptionCodeAttemptResult attemptResult) 
	{
		// Handles only the local result of starting an attempt. CodeSent leaves the message alone,
		// because the server reply arrives later through HandleRedemptionCodeWebMethodSucceeded.
		switch (attemptResult) 
		{
		case RedemptionCodeAttemptResult.CodeIsInvalid:
			RedemptionMessage.text = TextManager.Get.RequestText("REDEEM_UI_INVALID_CODE");
			
			break;

		case RedemptionCodeAttemptResult.CodeSent: 

			break;

		default:
			DebugUtils.LogError(" ExcuseMe! : We just hit NOT handled execution path in switch statement call TOM");
			break;
	    }
	}

	private void HandleRedemptionCodeReply(RedemptionCodeResponse redemptionCodeResponse) 
	{
		// Each server reply maps to a localized message key. Only CodeIsValid goes on to unlock
		// content through OnValidCode.
		switch (redemptionCodeResponse.Reply) 
		{
		case RedemptionCodeReply.CodeIsInvalid: 
			RedemptionMessage.text = TextManager.Get.RequestText("REDEEM_UI_INVALID_CODE");
			break;

		case RedemptionCodeReply.CodeIsValid:
			RedemptionMessage.text = TextManager.Get.RequestText("REDEEM_UI_ACTIVATED");
			OnValidCode(redemptionCodeResponse.ItemID);
			break;

		case RedemptionCodeReply.CodeWasAlreadyUsed: 
			RedemptionMessage.text = TextManager.Get.RequestText("REDEEM_UI_USED_ALREADY_BY_CURRENT_USER");
			break;
	
		case RedemptionCodeReply.UnknownResponse: 
			RedemptionMessage.text = TextManager.Get.RequestText("REDEEM_UI_UNKNOWN_RESPONSE");
			break;

		default:
			DebugUtils.LogError(" ExcuseMe! : We just hit NOT handled execution path in switch statement call TOM");
			break;
		}
		
	}

    private bool IsValidEmail(string emailAddress)
    {
        // The whole input must match, anchored by \A and \Z, case-insensitive. It needs a local
        // part of allowed characters in dot-separated runs, an @, then one or more dot-ended
        // labels and a final label that starts and ends alphanumeric.
        return Regex.IsMatch(emailAddress,
            @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z",
            RegexOptions.IgnoreCase);
    }

    private void AttachToEvents()
    {
        DebugUtils.LogMessage(MessageFilter.Network, "RedemptionCodesManager.AttachToEvents");

        CalletorClient.Get.RedemptionCodeSucceeded += HandleRedemptionCodeWebMethodSucceeded;
        CalletorClient.Get.RedemptionCodeFailed += HandleRedemptionCodeWebMethodFailed;
    }

    private void HandleRedemptionCodeWebMethodSucceeded(object sender, EventArgsRedemptionCode eventArgsRedemptionCode)
    {
        DebugUtils.LogMessage(MessageFilter.Network, "RedemptionCodesManager.HandleRedemptionCodeWebMethodSucceeded");

        HandleRedemptionCodeReply(eventArgsRedemptionCode.Response);
    }

    private void HandleRedemptionCodeWebMethodFailed(object sender, EventArgsWebError eventArgsWebError)
    {
        var dontCare = 0;
        ++dontCare;       
    }


    private void OnValidCode(string itemID) 
	{
        // Only MAINLAND_ITEM_ID triggers an unlock. Any other ID is logged as an error and nothing
        // is unlocked.
        switch (itemID)
        {
            case MAINLAND_ITEM_ID:
			    PerformAndroidZeroCostPurchaseOfMainland();
                break;
            default:
			    DebugUtils.LogError("Unknown itemID (" + itemID + ") ");
                break;

        }
    }

    private void PerformAndroidZeroCostPurchaseOfMainland()
    {
		// The Android path goes through the same guarded request as iOS.
		PerformIosZeroCostPurchaseOfMainland();
	}

	private void PerformIosZeroCostPurchaseOfMainland()
	{
		// Stops a repeat request while one is pending. The flag is cleared in
		// ReleasePurchaseButton.
		if (mPurchaseInProgress)
		{
			return;
		}

		mPurchaseInProgress = true;

		ApplicationIapManager.Get.AttemptToPurchaseFreeUnlock();
	}

	private void ReleasePurchaseButton(object sender, System.EventArgs e)
	{
		mPurchaseInProgress = false;
	}

	public void ShowCredits()
	{
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.Credits);
	}

	public void OnChangeEmailAddress()
	{
		InValidEmailMessage.text = string.Empty;
	}

	public void OnClickRedeemInput()
	{
		// Clears the previous redemption result as soon as the parent starts editing the code.
		if(RedemptionMessage.text != string.Empty)
		{
			RedemptionMessage.text = string.Empty;
		}
	}

	public void RedeemPressed()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "RedeemPressed");

		// An empty code is ignored and no request is made.
		if (RedeemInput.value.ToString().Equals(string.Empty))
		{
			DebugUtils.LogMessage(MessageFilter.Menu, "Nothing on input box");
			return;
		}
		
		var pinValue = RedeemInput.value.ToString();

		var attemptResult = RedemptionCodesManager.Get.AttemptToRedeemCode(pinValue);
		HandleRedemptionCodeAttemptResult(attemptResult);
	}

	public void ButtonGameShort()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "ButtonGameShort");
		SetGameLength(AdultSettingsSerialized.GameLengthPreset.Short);
	}

	public void ButtonGameNormal()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "ButtonGameNormal");
		SetGameLength(AdultSettingsSerialized.GameLengthPreset.Normal);
	}

	public void ButtonGameLong()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "ButtonGameLong");
		SetGameLength(AdultSettingsSerialized.GameLengthPreset.Long);
	}

	public void ButtonGameReallyLong()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "ButtonGameReallyLong");
		SetGameLength(AdultSettingsSerialized.GameLengthPreset.ReallyLong);
	}
	
	public void ButtonPINLockToggle()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "ButtonPINLockToggle");

		// Returns early if settings have not been loaded yet.
		if(mData == null) { return; }

		// Copies the toggle's current state, then logs the analytics event only when locking and
		// saves in both cases.
		mData.PinLocked = PinLocked.value;

		if (!mData.PinLocked)
		{
			DebugUtils.LogMessage(MessageFilter.Menu, "Setting to Unlocked");
		}
		else
		{
			DebugUtils.LogMessage(MessageFilter.Menu, "Setting to Locked");
			AnalyticsManager.Get.LogEvent(eAnalyticEventType.PARENT_CORNER_PinLockActivated);
		}	
		
		SaveSettings();
	}

	public void ButtonBack()
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "AdultSettings:ButtonBack");
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.TitleScreen);

        // Analytics fire only when the length differs from the value recorded in Show. The
        // baseline is then updated, so leaving again without changes does not log it twice.
        if (mOriginalGameLength != GameLength)
        {
            mOriginalGameLength = GameLength;
            AnalyticsManager.Get.LogParentCornerGameTime(GameLength);
        }
    }

    public void OnEmailAddressSubmit()
    {
        // An invalid address shows an error and keeps the previously stored email.
        // OnChangeEmailAddress clears the error as the parent edits.
        if (!IsValidEmail(EmailAddressInput.value))
        {
			InValidEmailMessage.text = TextManager.Get.RequestText("EMAIL_ADDRESS_INVALID");
            return;
        }

        // save new mail address
        mData.EmailAddress = EmailAddressInput.value;

        AnalyticsManager.Get.LogEvent(eAnalyticEventType.PARENT_CORNER_EmailAddress);

        SaveSettings();
    }

    public void OnClickNortificationToggle()
    {
        if (!mIsNortificationToggleInitialized)
        {
            mIsNortificationToggleInitialized = true;
            return;
        }

        // A checked toggle means notifications are on, so the stored value is its inverse.
        mData.IsNortificationDisabled = !NortificationToggle.value;
        SaveSettings();
    }

	public void AddNewAccount()
	{
        if(UserProfileManager.Get.HaveFreeUserSlots())
        {
			// When the popup closes, OnCloseCreateUserPopup refreshes the profile buttons to show
			// the new account.
			PopUpManager.Get.UserProfilePopupHandler.ShowPopUp(UserProfilePopUpHandler.PopUpType.CreateAccount, OnCloseCreateUserPopup);
        }
        else
        {
            Debug.LogError(" No free profile slot available");
        }
	}

	public void RestorePurchases()
	{
		DebugUtils.LogMessage("AdultSettings:RestorePurchases");

		ApplicationIapManager.Get.ButtonRestorePurchases();
	}

	public void UnlockAll()
	{
		DebugUtils.LogMessage("AdultSettings:UnlockAll");

		// Each panel is checked for null on its own, so a scene missing one panel still switches
		// the other.
		if (PanelNotPurchased != null)
		{
			PanelNotPurchased.SetActive(false);			
		}

		if(PanelPurchased != null)
		{
			PanelPurchased.SetActive(true);			
		}
	}

	public void OpenParentInfoPopup()
	{
		PopUpManager.Get.ParentsInfoPopupHandler.Show();
	}
}
