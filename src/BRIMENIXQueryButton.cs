/*
 * Behaviour that caches the UILabel of its parent's Label child at start, and only logs when
 * clicked.
 */
using UnityEngine;

public class BRIMENIXQueryButton : CalletorBehaviour
{
    private UILabel mLabel;

    private void Start()
    {
	GameObject lLabelGameObject = transform.parent.FindChild("Label").gameObject; // What fresh hell is this?
	if (lLabelGameObject != null)
	{
	    mLabel = lLabelGameObject.GetComponent<UILabel>();
	}

    }

    private void OnClick()
    {
		DebugUtils.Log("BRIMENIX Query");
    }

}
