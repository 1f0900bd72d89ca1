using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parental gate. It opens over the current menu and takes four digits from its buttons. In
/// SetNewPIN mode they become the PIN saved in AdultSettings; in the lock modes play or the parents'
/// corner goes on only when they match that PIN, and nothing else lets them through.
/// </summary>
public class PINPad : Menu
{
	/// <summary>
	/// A lock mode comes first, so a pad opened without SetMode asks for the PIN.
	/// </summary>
	public enum Mode
	{
		LockBeforeGame,
		LockBeforeSettings,
		SetNewPIN
	}

	private const int PIN_LENGTH = 4;

	/// <summary>
	/// Optional; shows one star per digit entered.
	/// </summary>
	public UILabel EnteredDigitsLabel;

	private static PINPad sInstance;

	private Mode mMode;
	private List<int> mDigits = new List<int>();

	public static PINPad Get
	{
		get { return sInstance; }
	}

	protected override void Awake()
	{
		base.Awake();
		CurrentMenuType = MenuManager.MenuType.PINPad;
		sInstance = this;
	}

	/// <summary>
	/// True when all four stored digits are set; unset digits are -1.
	/// </summary>
	public bool GotPIN()
	{
		int[] pin = AdultSettings.Get.PINNumbers;
		if (pin == null || pin.Length != PIN_LENGTH)
		{
			return false;
		}

		foreach (int digit in pin)
		{
			if (digit < 0 || digit > 9)
			{
				return false;
			}
		}
		return true;
	}

	public void SetMode(Mode mode)
	{
		DebugUtils.LogMessage(MessageFilter.Menu, "PINPad.SetMode - {0}", mode);
		mMode = mode;
		ClearDigits();
	}

	public override void Show()
	{
		base.Show();
		ClearDigits();
	}

	public void OnPressDigit(int digit)
	{
		if (digit < 0 || digit > 9 || mDigits.Count >= PIN_LENGTH)
		{
			return;
		}

		mDigits.Add(digit);
		ShowEnteredDigits();

		if (mDigits.Count == PIN_LENGTH)
		{
			OnPINEntered(mDigits.ToArray());
		}
	}

	public void OnPressDelete()
	{
		if (mDigits.Count > 0)
		{
			mDigits.RemoveAt(mDigits.Count - 1);
			ShowEnteredDigits();
		}
	}

	/// <summary>
	/// Leaves without entering: back to the parents' corner after changing an existing PIN,
	/// otherwise back to the title screen.
	/// </summary>
	public void OnPressClose()
	{
		if (mMode == Mode.SetNewPIN && GotPIN())
		{
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.AdultSettings);
		}
		else
		{
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.TitleScreen);
		}
	}

	private void OnPINEntered(int[] entered)
	{
		ClearDigits();

		if (mMode == Mode.SetNewPIN)
		{
			DebugUtils.LogMessage(MessageFilter.Menu, "PINPad - new PIN set");
			AdultSettings.Get.PINNumbers = entered;
			AdultSettings.Get.SaveSettings();
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.AdultSettings);
			return;
		}

		if (!MatchesStoredPIN(entered))
		{
			DebugUtils.LogMessage(MessageFilter.Menu, "PINPad - wrong PIN");
			return;
		}

		DebugUtils.LogMessage(MessageFilter.Menu, "PINPad - PIN accepted for {0}", mMode);
		if (mMode == Mode.LockBeforeGame)
		{
			// Play goes on as ChangeMenu lets it unlocked: until the first dinosaur is hatched, into the first game.
			if (!UserProfileManager.Get.IsArchieHatched())
			{
				TitleScreenMenuHandler.Get().StartInitialGame();
			}
			else
			{
				TitleScreenMenuHandler.Get().HandleSuccessfullPlayButtonPress();
			}
		}
		else
		{
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.AdultSettings);
		}
	}

	private bool MatchesStoredPIN(int[] entered)
	{
		if (!GotPIN())
		{
			return false;
		}

		int[] pin = AdultSettings.Get.PINNumbers;
		for (int i = 0; i < PIN_LENGTH; ++i)
		{
			if (pin[i] != entered[i])
			{
				return false;
			}
		}
		return true;
	}

	private void ClearDigits()
	{
		mDigits.Clear();
		ShowEnteredDigits();
	}

	private void ShowEnteredDigits()
	{
		if (EnteredDigitsLabel != null)
		{
			EnteredDigitsLabel.text = new string('*', mDigits.Count);
		}
	}
}
