using UnityEngine;

/// <summary>
/// Turns this object while the client reports a request in flight and snaps it upright once traffic
/// stops.
/// </summary>
public class BRIMENIXBusy : CalletorBehaviour
{
	private bool bWasRotating = false;
	
	private void Update()
	{
		if(BRIMENIXClient.Get().mCommunication == true)
		{
			Vector3 rot = transform.rotation.eulerAngles;
			// Two degrees about Z per frame, so spin speed follows frame rate.
			transform.Rotate(0.0f, 0.0f, 2);
			bWasRotating = true;
		}
		else
		{
			if(bWasRotating == true)
			{
			// Runs every idle frame after the first spin, since bWasRotating is never cleared.
			transform.rotation = Quaternion.identity;
			}
		}
	}
}

/// <summary>
/// Collectible record read from design data; the 4to5 and 6to7 fields hold the same text per age
/// band.
/// </summary>
[System.Serializable]
public class DesignAssetPickup 
{
	public bool inGame;
	public int howMany;
	public string key;
	public string kids4to5Name;
	public string kids4to5DarwinDescription;
	public string kids6to7Name;
	public string kids6to7DarwinDescription;
	public string era;
	public string period;
	public string classification1;
	public string classification2;
	public string classification3;
	public string classification4;
}
