// Stand-in for NGUI's UIToggle: keeps the checked state. See README.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	// The game sends it by message (AdultSettings.ShowPINLockFromData) to show a saved state.
	void Set(bool state)
	{
		value = state;
	}
}
