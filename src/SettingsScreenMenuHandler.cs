/*
 * Settings menu that replays its back button's position tween on each Show and returns to the
 * title screen when back is clicked.
 */
using UnityEngine;

public class SettingsScreenMenuHandler : Menu
{
	public TweenPosition BackButton;

	protected override void Awake()
	{
		base.Awake();
		CurrentMenuType = MenuManager.MenuType.SettingsScreen;
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void Show()
	{
		BackButton.ResetToBeginning();
		base.Show();

		BackButton.PlayForward();
	}

	public void OnClickBack()
	{
		MenuManager.Get.ShowMenuByType( MenuManager.MenuType.TitleScreen );
	}
}
