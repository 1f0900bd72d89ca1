/*
 * Moves one boat between stations with its NavMeshAgent and keeps its wake particles and looping
 * boat sound in step with its state. The station flags are set from outside and read by
 * BoatManager, whose mind-the-gap state decides when Update may turn the wake off.
 */
using UnityEngine;

public class BoatBehavior : CalletorBehaviour 
{
	private ParticleEmitter mWaterParticles;
	private NavMeshAgent mNavMeshAgent;
	private Vector3 mGoalPosition;

    public bool IsBoatInStation { get; set; }
	public bool IsOccupied { get; set; }

    protected override void Awake()
    {
        base.Awake();

        mNavMeshAgent = GetComponent<NavMeshAgent>();
        mWaterParticles = GetComponentInChildren<ParticleEmitter>();
        ActivateBoatParticles(false);
    }

    private void Update()
	{
		// The wake goes off only once the boat is docked and no departure countdown is running.
		// The sound fades only for the boat the player rides.
		if(mWaterParticles.emit && IsBoatInStation && !BoatManager.Get.IsMindTheGap)
		{
            ActivateBoatParticles(false);
			if(IsOccupied)
			{
				MasterAudio.FadeOutAllOfSound("BoatLoop", 3f);
			}
		}
	}

    public void ActivateBoatParticles(bool enabled)
	{
        mWaterParticles.emit = enabled;
	}

	public void MoveToNextStation(Transform station)
	{
		mGoalPosition = station.position;
		// The docked flag is cleared together with storing the goal, so WarpToNextStation can
		// later jump straight to this destination.
		IsBoatInStation = false;
		
        mNavMeshAgent.SetDestination(mGoalPosition);
	}

	public void SetUpRailCamera(Transform station)
	{
		if(IsOccupied)
		{
			RailCameraPath railCameraPath = station.GetComponentInChildren<RailCameraPath>();
		
			if(railCameraPath != null)
			{
				railCameraPath.SetupPath();
			}
		}
	}

    public void WarpToNextStation()
	{
		// A docked boat is never warped, so a warp only skips travel still in progress toward the
		// goal set by MoveToNextStation.
		if(IsBoatInStation)
		{
			return;
		}
		
		mNavMeshAgent.Warp(mGoalPosition);
	}
	
	public void PlayBoatLoop()
	{
		// Starts the loop silent and attached to the player, then fades it up to full volume over
		// 10.
		MasterAudio.FadeSoundGroupToVolume("BoatLoop", 0f);
		MasterAudio.PlaySound3DFollowTransform("BoatLoop", PlayerManager.Get().PlayerBehavior.transform);
		MasterAudio.FadeSoundGroupToVolume("BoatLoop", 1f, 10);
	}
}
