using UnityEngine;

/// <summary>
/// Menu for the paddock; only sets its menu type and defers show and hide to the base class.
/// </summary>
public class PaddockMenuHandler :Menu {

	// Use this for initialization
	protected override void Awake () 
	{
        base.Awake();
        CurrentMenuType = MenuManager.MenuType.PaddockUI;
	}
	/// <summary>
	/// show this menu
	/// </summary>
	public override void Show()
	{
		base.Show();
	}

	/// <summary>
	/// Hide this menu
	/// </summary>
	public override void Hide()
	{
		base.Hide();
	}

   }
