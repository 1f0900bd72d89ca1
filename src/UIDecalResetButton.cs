using UnityEngine;

/// <summary>
/// UI nGUI script for handling clicks on botton 
/// </summary>
public class UIDecalResetButton : CalletorBehaviour
{
	/// <summary>
	/// Called when [click].
	/// </summary>
	void OnClick()
	{
		// Clicking this button clears the current decal through the decal manager.
		DinoDecalManager.Get.ResetCurrentDecal();
	}
}
