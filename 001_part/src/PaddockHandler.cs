using UnityEngine;

public class PaddockHandler : CalletorBehaviour
{
	public DinoID ID;

	private bool mIsInitialised;

	protected override void Awake()
	{
		base.Awake();

		ID = gameObject.GetComponent<DinoID>();
	}

	/// <summary>
	/// Tells each bug which paddock it is in. The first trigger entry only sets mIsInitialised, so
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

		mIsInitialised = true;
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
