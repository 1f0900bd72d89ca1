/*
 * While the client's communication flag is true, this spins the object two degrees about z each
 * frame, then resets its rotation.
 */
using UnityEngine;

public class BRIMENIXBusy : CalletorBehaviour
{
	private bool bWasRotating = false;
	
	private void Update()
	{
		if(BRIMENIXClient.Get().mCommunication == true)
		{
			Vector3 rot = transform.rotation.eulerAngles;
			transform.Rotate(0.0f, 0.0f, 2);
			bWasRotating = true;
		}
		else
		{
			if(bWasRotating == true)
			{
			transform.rotation = Quaternion.identity;
			}
		}
	}
}
