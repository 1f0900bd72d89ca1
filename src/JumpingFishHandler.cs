/*
 * Makes a fish jump when the player's dinosaur enters its trigger, playing a random jump clip at
 * 0.7 speed, the splash animation and a splash sound at SoundSource.
 */
using UnityEngine;

public class JumpingFishHandler : MonoBehaviour 
{
	public Transform SoundSource;
	public GameObject Splash;

	void Start() 
	{
	}

	void OnTriggerEnter(Collider other)
	{ 
		if (other.gameObject != PlayerManager.Get().PlayerBehavior.gameObject)
		{
			return;
		}
		FishEvents();
	}

	private void FishEvents()
	{ 
		animation["jump1"].speed = 0.7f;
		animation["jump2"].speed = 0.7f;
		animation["jump3"].speed = 0.7f;

		// Random.Range with ints excludes the upper bound 4, so the clip is jump1, jump2 or jump3.
		animation.Play("jump" + Random.Range(1, 4));
		Splash.animation.Play("fish_splash_anim");
		MasterAudio.PlaySound3DFollowTransform("FishSplash", SoundSource, 1f, null, 0f, null, false, false);
	}
}
