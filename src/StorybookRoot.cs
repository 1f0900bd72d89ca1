/*
 * Keeps the most recently woken instance as a global accessor, then deactivates its own object.
 */
using UnityEngine;

public class StorybookRoot : MonoBehaviour
{
	private static StorybookRoot mInstance;
	
	public static StorybookRoot Get
	{
		get
		{
			return mInstance;
		}
	}
	
	void Awake()
	{
		mInstance = this;
		gameObject.SetActive(false);
	}
}
