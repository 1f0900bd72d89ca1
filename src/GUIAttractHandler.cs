/*
 * Cycles through the object's direct children as attract sequences. Start collects the children
 * and deactivates them, ActivateSequence shows the current one, and HideSequence hides them all
 * and advances the index, wrapping to zero after the last.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIAttractHandler : CalletorBehaviour 
{
	public bool mSequenceActive = false;
	public float mIdleTimeThreshold = 5.0f;
	private int mSequenceIndex = 0;

	List<GameObject> mSequenceList = new List<GameObject>();

	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			mSequenceList.Add(transform.GetChild(i).gameObject);	
		}

		foreach (var sequence in mSequenceList)
		{
			sequence.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	public void ActivateSequence()
	{
		// Throws if the object has no children, since index 0 is out of range on an empty list.
		mSequenceList[mSequenceIndex].SetActive(true);
		mSequenceActive = true;
	}

	public void HideSequence()
	{
		mSequenceActive = false;

		foreach (var sequence in mSequenceList)
		{
			sequence.SetActive(false);
		}

		mSequenceIndex++;
		if (mSequenceIndex >= mSequenceList.Count)
		{
			mSequenceIndex = 0;
		}
	}
}
