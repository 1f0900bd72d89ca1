using UnityEngine;


public class Tumbler : MonoBehaviour
{
	// Records what tumbler of the list this was on, and what tumbler value it was
	public int TumblerListIndex;
	public int TumblerIndex;

	/// <summary>
	/// Expects a StorybookCaptionController on the parent; without one this throws.
	/// </summary>
	void OnClick() 
	{
		((StorybookCaptionController)transform.parent.GetComponent(typeof(StorybookCaptionController))).OnTumblerClicked(TumblerListIndex, TumblerIndex);
	}
}
