using UnityEngine;

public class BerryCollider : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnTriggerEnter(Collider other)
	{
		// This only sounds for colliders tagged "Berry". The sound follows this transform.
		if (other.gameObject.tag == "Berry")
		{
			MasterAudio.PlaySound3DFollowTransform("Impact_Berry", transform); 
		}
	}


}
