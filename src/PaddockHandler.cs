using System.Collections;
using UnityEngine;

public class PaddockHandler : CalletorBehaviour
{
	public DinoID ID;

	private bool mIsInitialised;

	protected override void Awake()
	{
		base.Awake();

		ID = gameObject.GetComponent<DinoID>();

		StartCoroutine(InitialiseAfterFirstPhysicsStep());
	}

	private IEnumerator InitialiseAfterFirstPhysicsStep()
	{
		yield return new WaitForFixedUpdate();

		mIsInitialised = true;
	}

	/// <summary>
	/// Tells each bug which paddock it is in. mIsInitialised is set after the first physics step, so
	/// bugs already inside at startup are not flagged as just arriving.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		BugBehavior lBug = other.GetComponent<BugBehavior>();

		if (lBug == null)
		{
			return;
		}

		// set paddock ref to the bug
		lBug.Paddock = this;

		if (mIsInitialised)
		{
			lBug.BugJustGetIntoThePaddock = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		BugBehavior lBug = other.GetComponent<BugBehavior>();

		if (lBug == null)
		{
			return;
		}

		lBug.Paddock = null;
	}
}
