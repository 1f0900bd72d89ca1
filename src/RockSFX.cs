/*
 * Plays rock sounds from physics events. Impacts with other rocks or terrain choose hard or light
 * sounds by relative speed. A rolling rock on terrain keeps a roll loop whose volume follows its
 * speed, and entering water plays a splash. LoopPlaying keeps the loop from being started or
 * stopped twice. Get returns whichever instance woke last.
 */
using UnityEngine;
using System.Text;

public class RockSFX : MonoBehaviour
{	
	public bool isRollingRock;
	public bool LoopPlaying;
	
	public float VelocityMax;
	public float VelocityMin;
	public float RollSpeedMin;
	
	private static RockSFX sRockSFX = null;
		
     public static RockSFX Get()
     {
         return sRockSFX;
     }
	
	void Awake()
	{
       sRockSFX = this;
	}
	
	void Start()
	{
		LoopPlaying = false;
	}
	
	void Update()
	{
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Hitting the player plays the hard rock sound at any speed and skips the tag checks.
		if(collision.gameObject == PlayerManager.Get().PlayerBehavior.gameObject)
		{
			MasterAudio.PlaySound3DFollowTransform("ImpactRockRockHard",transform);
			return;
		}
		
		StringBuilder collisionTag = new StringBuilder(collision.gameObject.tag);
		float velocity = collision.relativeVelocity.magnitude;
		
		PlayRockSound(collisionTag,velocity);
		PlayTerrainSound(collisionTag,velocity);
	}
	
	void PlayRockSound(StringBuilder tag, float magnitude)
	{
		if(tag.ToString() != "Rock")
		{
			return;
		}
		
		// Speed picks the sound. With VelocityMin 2 and VelocityMax 8, a hit at 10 plays the hard
		// sound, a hit at 5 the light sound, and a hit at 1 nothing.
		if(magnitude > VelocityMax)
		{
			MasterAudio.PlaySound3DFollowTransform("ImpactRockRockHard",transform);
		}
		else if(magnitude > VelocityMin && magnitude < VelocityMax)
		{
			MasterAudio.PlaySound3DFollowTransform("ImpactRockRockLight",transform);
		}
	}
	
	void PlayTerrainSound(StringBuilder tag, float magnitude)
	{
		if(tag.ToString() != "Terrain")
		{
			return;
		}
		
		if(magnitude > VelocityMax)
		{
			MasterAudio.PlaySound3DFollowTransform("ImpactRockDirtHard",transform);
		}
		else if(magnitude > VelocityMin && magnitude < VelocityMax)
		{
			MasterAudio.PlaySound3DFollowTransform("ImpactRockDirtLight",transform);
		}
	}
	
	void OnCollisionStay(Collision collisionInfo)
	{
		// Only rolling rocks run the loop logic; other rocks ignore ongoing contact.
		if(!isRollingRock)
		{
			return;
		}
					
			float magnitude = rigidbody.velocity.magnitude;

			// Falling below RollSpeedMin on any surface ends the loop and plays the stop sound.
			if(magnitude < RollSpeedMin)
			{
				StopLoop();
				return;
			}
			
			StringBuilder collisionTag = new StringBuilder(collisionInfo.gameObject.tag);
		
			if(magnitude > RollSpeedMin && collisionTag.ToString() == "Terrain")
			{
				StartLoop();
				
				// Both loop groups are set to one tenth of the speed, so a rock moving at 5 plays
				// at volume 0.5.
				MasterAudio.SetGroupVolume("RockRollLoop",rigidbody.velocity.magnitude * 0.1f);
				MasterAudio.SetGroupVolume("RockRollLoopStop",rigidbody.velocity.magnitude * 0.1f);
			}
	}
	
	public void StartLoop()
	{
		if(!LoopPlaying)
		{
			MasterAudio.PlaySound3DFollowTransform("RockRollLoop",transform);
			LoopPlaying = true;
		}
	}
	
	public void StopLoop()
	{
		if(LoopPlaying)
		{
			MasterAudio.StopAllOfSound("RockRollLoop");
			MasterAudio.PlaySound3DFollowTransform("RockRollLoopStop",transform);
			LoopPlaying = false;
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		StringBuilder collisionTag = new StringBuilder(collision.gameObject.tag);
		
		// Leaving terrain ends the loop even if the rock is still moving.
		if(collisionTag.ToString() != "Terrain")
		{
			return;
		}
		
		StopLoop();
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		StringBuilder collisionTag = new StringBuilder(other.gameObject.tag);
		
		if(collisionTag.ToString() != "Water")
		{
			return;
		}
		
		MasterAudio.PlaySound3DAtTransform("ImpactRockSplash",transform);
	}
}
