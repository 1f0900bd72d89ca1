using UnityEngine;

/// <summary>
/// Handler for cutscene menu.
/// </summary>
public class CutsceneMenu : Menu
{
	/// <summary>
	/// Tap to hatch notification gameobject.
	/// </summary>
	public GameObject TapToHatchNotification;
	
	/// <summary>
	/// Dino pop-up
	/// </summary>
	public DinoNamePopUphandler DinoNamingPopup;

	public static CutsceneMenu Get { get; private set; }
	
	protected override void Awake()
	{
		// The menu type is set before base.Awake so the base class sees it during its own Awake.
		CurrentMenuType = MenuManager.MenuType.Cutscene;
		base.Awake();
		// Other scripts reach this menu through Get, so it is only valid after this Awake has run.
		Get = this;

	}

	/// <summary>
	/// Show cutscene menu.
	/// </summary>
	public override void Show()
	{
		base.Show();
	}
	
	/// <summary>
	/// Hide cutscene menu.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
	}


    public void SetActiveTapToHatchNotification(bool state)
    {
        // Throws if TapToHatchNotification is not assigned in the inspector.
        TapToHatchNotification.SetActive(state);
    }
}
