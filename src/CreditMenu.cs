/*
 * Credits menu that registers under the Credits type on wake, and whose close button opens adult
 * settings.
 */
using UnityEngine;

public class CreditMenu : Menu
{
	protected override void Awake()
	{
		base.Awake();

		CurrentMenuType = MenuManager.MenuType.Credits;
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

	public void OnPressClose()
	{
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.AdultSettings);
	}
}
