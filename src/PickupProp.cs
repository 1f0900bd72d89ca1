/*
 * A prop that plays a pickup animation, a 3D sound and a short-lived particle effect when
 * BeginAnimation is called. It then reports itself as animating until RetriggerTimer, which is
 * reset to RetriggerDelay, counts down to zero in Update.
 */
using UnityEngine;

public class PickupProp : CalletorBehaviour
{
	public float RetriggerDelay = (3.0f);

	public float PickupSequenceRange;

	public float RetriggerTimer;

	public string SFX;

	public NcParticleSystem PFX;

	private Animation mAnimation;

	// Use this for initialization
	void Start()
	{
		mAnimation = gameObject.GetComponentInChildren<Animation>();

	}

	// Update is called once per frame
	void Update()
	{
		if(RetriggerTimer>0.0f)
		{
			RetriggerTimer -= Time.deltaTime;

			// Clamping at zero makes IsAnimating return false as soon as the countdown passes
			// zero.
			if(RetriggerTimer<0.0f)
			{
				RetriggerTimer = 0.0f;
			}
		}
	}

	public bool IsAnimating()
	{
		return RetriggerTimer > 0;
	}

	public void BeginAnimation()
	{
		DebugUtils.Log("mAnimation = " + mAnimation);

		RetriggerTimer = RetriggerDelay;

		if (mAnimation != null)
		{
			mAnimation.Play("PickupPropAnim");
		}

		if (SFX != null)
		{
			MasterAudio.PlaySound3DFollowTransform(SFX, transform, 1f, null, 1.64f);
		}

		if (PFX != null)
		{
			NcParticleSystem pfx = (NcParticleSystem)Instantiate(PFX, transform.position, Quaternion.identity);

			// Each spawned effect is destroyed after 5 seconds.
			UnityEngine.Object.Destroy(pfx.gameObject, 5.0f);
		} 
	}
}
