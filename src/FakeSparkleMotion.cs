/*
 * When the player enters this trigger, moves the SparkleMotion on the object named NavTarget to
 * this object's first child and, if MaxDist is positive, applies it as that sparkle's maximum
 * distance.
 */
using UnityEngine;

public class FakeSparkleMotion : CalletorBehaviour
{
	Transform mTarget = null; // Follow have one child
	GameObject mNavTarget = null;
	SparkleMotion mSparkle;
	private float mTimer = 0;
	
	public float MaxDist = -1f;
	public float Duration = 5f;
	// Use this for initialization
	void Start () 
	{
		// Needs at least one child, or GetChild throws.
		mTarget = this.transform.GetChild(0);
		mNavTarget = GameObject.Find("NavTarget");
		mSparkle = mNavTarget.GetComponent<SparkleMotion>();
	}

	// Update is called once per frame
	void Update () 
	{

	}

	void OnTriggerEnter(Collider other)
	{
		if(mTarget == null || mNavTarget == null)
		{
			return;
		}

		if(PlayerManager.Get().PlayerBehavior.gameObject == other.gameObject)
		{
			mSparkle.SetPosition(mTarget.position);
			if(MaxDist > 0)
			{
				mSparkle.SetMaxDist(MaxDist);
			}
		}

		mTimer = Duration;
	}
}
