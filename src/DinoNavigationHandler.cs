/*
 * Lets a dino switch between interchangeable control systems and answers movement queries from its
 * NavMeshAgent. SetControlPreset picks a scheme from a ControlPresets entry. SetControlMethod
 * unregisters the old system, takes one of the pre-built controller fields through Create and
 * registers it, and Update drives the active system each frame. Awake must run first: it fetches
 * the components and builds the layer masks used by the raycast helpers. A repeating DinoGPS call
 * probes the ground below the dino for area IDs and for terrain or river achievements.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// Serialisable entry in ControlPresets that links a preset value to a normal scheme, an inverted
/// scheme and a camera mode; GetPreset finds an entry by its PresetEnum.
/// </summary>
[System.Serializable]
public class ControlSystemPreset
{
    public eControlSystem_Preset PresetEnum;
	public eControlSystem ControlScheme;
	public eControlSystem InvertedControlScheme;
	public CameraMode CamMode;
}

public class DinoNavigationHandler : CalletorBehaviour
{
	public eControlSystem DefaultController = eControlSystem.ePointAndClick;

	// Public instance properties
	public List<ControlSystemPreset> ControlPresets;
	public eControlSystem_Preset DefaultPreset = eControlSystem_Preset.TapHoldAndRun;
	public bool mCurrentControlSystemPresetInverted = false;
	/// <summary>
	/// These masks are static, so every handler shares them; each Awake recomputes them from the
	/// same layer names.
	/// </summary>
	public static int mFloorLayerMask;
    protected static int mNurturingLayerMask;
    protected static int mCombinedLayerMask;

	// protected properties
	protected PlayerNav mPlayerNav;
	protected NavMeshAgent mNavMeshAgent;

	// Factory class instances
	public PointAndClickControls PointAndClickController = new PointAndClickControls();
	public StaticControls StaticController = new StaticControls();
	public RouteToResourceControls RouteToResource_Controller = new RouteToResourceControls();
	public RaceDriverControls RaceDriver_Controller = new RaceDriverControls();
	public WanderControls WanderController = new WanderControls();
    public FleeControls FleeController = new FleeControls();
	public PadControls Tank_Controller = new PadControls();
	public FollowPlayerControls FollowPlayerController = new FollowPlayerControls();
	public FollowControls FollowController = new FollowControls();
	public WalkToPointControls WalkToPointController = new WalkToPointControls();

	// Private instance properties
	private ControlSystem mControlSystem = null;
	private eControlSystem meCurrentControlSystem;
	private DinoBehavior mDinoBehaviour;
	private string mCurrentArea = string.Empty;
	private eControlSystem_Preset mCurrentControlSystemPreset = eControlSystem_Preset.TapHoldAndRun;

    private float mSpeedRatio = 0;

	/// <summary>
	/// Raised only at the end of Start; until then ResetNavigation leaves the agent's path
	/// untouched.
	/// </summary>
	private bool mReadyToUseNavMeshAgent = false;
	
	#region Public methods

	public PlayerNav GetPlayerNav()
	{
		return mPlayerNav;
	}

	public NavMeshAgent GetNavMeshAgent()
	{
		return mNavMeshAgent;
	}

	public bool NavMeshAgentEnabled
	{
		get
		{
			return mNavMeshAgent.enabled;
		}

		set
		{
			mNavMeshAgent.enabled = value;
		}
	}

	public float VelocityMagnitude
	{
		get
		{
			return mNavMeshAgent.velocity.magnitude;
		}
	}
	#endregion	

	protected override void Awake()
	{
        base.Awake();

		mPlayerNav = GetComponent<PlayerNav>();
		mNavMeshAgent = GetComponent<NavMeshAgent>();

		mNurturingLayerMask = 1 << LayerMask.NameToLayer("NurturingIcons");
	 	mFloorLayerMask = 1 << LayerMask.NameToLayer("Terrain");

        mCombinedLayerMask = mNurturingLayerMask | mFloorLayerMask;

		mDinoBehaviour = GetComponent<DinoBehavior>();
	}

	void Start()
	{
		// Runs the ground probe at once and then every 3 seconds. InvokeRepeating finds DinoGPS by
		// its name, so renaming the method breaks this call.
		InvokeRepeating("DinoGPS", 0f, 3f);

		// The agent is cycled off and on before mReadyToUseNavMeshAgent is raised, so no ResetPath
		// call can reach the agent before this point.
		mNavMeshAgent.enabled = false;
		mNavMeshAgent.enabled = true;

		mReadyToUseNavMeshAgent = true;
	}

	void Update()
	{
		// The control system's Update and then its LateUpdate both run here, inside Unity's Update
		// for this component.
		if (GetControlSystem() != null)
		{
			GetControlSystem().Update();
			GetControlSystem().LateUpdate();
		}
	}

	void LateUpdate()
	{
		if(GetControlSystem() != null)
		{

		}
	}

	/// <summary>
	/// With no control system, the speed and velocity queries fall back to the agent's velocity,
	/// while GetAnimationSpeed returns 0.
	/// </summary>
	public float GetSpeed()
	{
		if (mControlSystem == null)
		{
			return mNavMeshAgent.velocity.magnitude;
		}
		else
		{
			return mControlSystem.GetSpeed();
		}
	}

    public float GetAnimationSpeed()
    {
        if (mControlSystem == null)
        {
            return 0;
        }
        else
        {
            return mControlSystem.GetAnimationSpeed();
        }
    }

	public Vector3 GetVelocity()
	{
		if (mControlSystem == null)
		{
			return mNavMeshAgent.velocity;
		}
		else
		{
			return mControlSystem.GetVelocity();
		}
	}

	// works out the direction pressed based on the camera view
	public Vector3 GetDirection()
	{
		// With no control system there is no input to read, so the agent's velocity, not
		// normalised, stands in as the direction.
		if (mControlSystem == null)
		{
			return mNavMeshAgent.velocity;
		}
		else
		{
			return mControlSystem.GetDirection();
		}
	}

	public void WarpNavMeshAgentPosition(Vector3 pos)
	{
		// The agent is enabled first so that ResetNavigation's enabled check passes. The warp then
		// goes to the nearest NavMesh point found within 10 units on the walkable mask.
		mNavMeshAgent.enabled = true;

        NavMeshHit navMeshHit;
        NavMesh.SamplePosition(pos, out navMeshHit, 10.0f, NavigationManager.Get.NavMeshWalkableMask);

		ResetNavigation();
		mNavMeshAgent.Warp(navMeshHit.position);
	}

	public bool GetRayToTerrainAndNurturingTouch(Ray ray, out Vector3 hitPoint)
	{
		hitPoint = Vector3.zero;

		RaycastHit raycastHit = new RaycastHit();

		// Terrain and nurturing icons are tested together, so an icon in front of the terrain
		// blocks the ray. If the first hit is on the nurturing layer, the method returns false
		// with hitPoint at zero, even when terrain lies behind the icon.
		bool raycastHit2 = Physics.Raycast(ray.origin, ray.direction, out raycastHit, Mathf.Infinity, mCombinedLayerMask);

		if(raycastHit2 && (1 << raycastHit.collider.gameObject.layer) != mNurturingLayerMask)
		{
			hitPoint = raycastHit.point;
			return true;
		}else{
			return false;
		}
	}

    public bool GetRayToGeometryTouch(Ray ray, out Vector3 floorPos)
    {
        floorPos = Vector3.zero;

        RaycastHit raycastHit = new RaycastHit();

        // Only the Terrain layer counts here. On a miss, raycastHit keeps its default value, so
        // floorPos comes back as Vector3.zero along with false.
        bool raycastHit2 = Physics.Raycast(ray.origin, ray.direction, out raycastHit, Mathf.Infinity, mFloorLayerMask);

        floorPos = raycastHit.point;

        return raycastHit2;
    }

	public void ResetNavigation()
	{
		// This method does nothing before Start has run, or while the agent is disabled or
		// inactive, so calling it early has no effect.
		if (!mNavMeshAgent.enabled)
		{
			return;
		}

		if (!mNavMeshAgent.active)
		{
			return;
		}

		if (mReadyToUseNavMeshAgent)
		{
			mNavMeshAgent.ResetPath();
			mNavMeshAgent.Stop();
		}
	}

	public void SetControlPreset(eControlSystem_Preset controlPreset)
	{
		SetControlPreset(controlPreset, mCurrentControlSystemPresetInverted);
	}

	public void SetControlPreset(eControlSystem_Preset controlPreset, bool bInverted)
	{

		// An unknown preset leaves the current control system in place.
		ControlSystemPreset preset = GetPreset(controlPreset);
		if (preset != null)
		{
			if (bInverted == false)
			{
				SetControlMethod(preset.InvertedControlScheme);
			}
			else
			{
				SetControlMethod(preset.ControlScheme);
			}
		}

		// The preset is recorded even when GetPreset found no matching entry.
		mCurrentControlSystemPreset = controlPreset;
	}

	public eControlSystem_Preset GetControlSystemPreset()
	{
		return mCurrentControlSystemPreset;
	}

	public void SetControlMethod(eControlSystem controlSystem)
	{
		DinoBehavior dinoBehaviour = GetComponent<DinoBehavior>();
		// Without a DinoBehavior the method returns before changing anything, so neither the
		// system nor meCurrentControlSystem changes.
		if (dinoBehaviour == null)
		{
			return;
		}

		// The old system is unregistered before Create runs, because Create may return that same
		// instance, which is then re-initialised and registered again.
		if (mControlSystem != null)
		{
			// unregister the control system
			mControlSystem.Unregister();
		}

		// eNone, or any value Create does not handle, yields null, and Update then drives no
		// system.
		mControlSystem = Create(controlSystem);

		if (mControlSystem != null)
		{
			// Register and initialise the control system
			mControlSystem.Register();
		}

		// The scheme is stored even when Create returned null.
		meCurrentControlSystem = controlSystem;
	}

	public ControlSystem GetControlSystem()
	{
		return mControlSystem;
	}

	public eControlSystem GetCurrentControlSystem()
	{
		return meCurrentControlSystem;
	}

	public void UnregisterHandler()
	{
		SetControlMethod(eControlSystem.eNone);
	}

	// Private methods
	private void DinoGPS()
	{
		RaycastHit xHit = new RaycastHit();
		// Casts a 10-unit ray straight down on the Terrain layer; if nothing is below, nothing is
		// updated on this tick.
		if (Physics.Raycast(transform.position, -Vector3.up, out xHit, 10, mFloorLayerMask))
		{
			SetDinoAreaID(xHit);

			// Every dino gets its area ID, but only dinos with IsNPC false feed the achievements.
			if (!mDinoBehaviour.IsNPC)
			{
				if (mDinoBehaviour.IsSurfing())
				{
					int riverFlowLayerMask = NavigationManager.Get.RiverFlowLayerMask;
					// While surfing, a second ray against the river-flow layer overwrites xHit, so
					// the river collider's name is the one used.
					if (Physics.Raycast(transform.position, -Vector3.up, out xHit, 10, riverFlowLayerMask))
					{
						SetRiverAsset(xHit);
					}
				}
				else
				{
					SetTerrainAsset(xHit);
				}
			}
		}
	}

	private void SetDinoAreaID(RaycastHit xHit)
	{
		DinoAreaID dinoAreaID = xHit.collider.gameObject.GetComponent<DinoAreaID>();
		if (dinoAreaID == null)
		{
			return;
		}

		mDinoBehaviour.CurrentDinoAreaID = dinoAreaID.AreaID;
	}

	private void SetTerrainAsset(RaycastHit xHit)
	{
		// Terrain and river share mCurrentArea, so an increment happens only when the name differs
		// from the last area seen. For example, moving from A to B and back to A counts A twice.
		if (mCurrentArea != xHit.collider.name)
		{
			//if this is the first time you have discovered this terrian then add +1 to the achievement
			AchievementManager.Get.IncrementTerrainAchievement(xHit.collider.name, 1);
			mCurrentArea = xHit.collider.name;
		}
	}

	private void SetRiverAsset(RaycastHit xHit)
	{
		if (mCurrentArea != xHit.collider.name)
		{
			//if this is the first time you have discovered this terrian then add +1 to the achievement
			AchievementManager.Get.IncrementRiverAchievement(xHit.collider.name, 1);
			mCurrentArea = xHit.collider.name;
		}
	}

	/// <summary>
	/// Each case initialises the matching controller field with the DinoBehavior fetched in Awake
	/// and returns that field. Unmatched values are logged and return null.
	/// </summary>
	private ControlSystem Create(eControlSystem eSystem)
	{
		ControlSystem controlSystem = null;
		switch (eSystem)
		{
			case eControlSystem.ePointAndClick:
				{
					PointAndClickController.Initialise(mDinoBehaviour);
					controlSystem = PointAndClickController;
				}
				break;
			case eControlSystem.eStatic:
				{
					StaticController.Initialise(mDinoBehaviour);
					controlSystem = StaticController;
				}
				break;
			case eControlSystem.eRouteToResource:
				{
					RouteToResource_Controller.Initialise(mDinoBehaviour);
					controlSystem = RouteToResource_Controller;
				}
				break;
			case eControlSystem.eRaceDriver:
				{
					RaceDriver_Controller.Initialise(mDinoBehaviour);
					controlSystem = RaceDriver_Controller;
				}
				break;
			case eControlSystem.eFollowPlayer:
				{
					FollowPlayerController.Initialise(mDinoBehaviour);
					controlSystem = FollowPlayerController;
				}
				break;
			case eControlSystem.eFollow:
				{
					FollowController.Initialise(mDinoBehaviour);
					controlSystem = FollowController;
				}
				break;
			case eControlSystem.eWander:
				{
					WanderController.Initialise(mDinoBehaviour);
					controlSystem = WanderController;
				}
				break;
			case eControlSystem.eTankControl:
				{
					Tank_Controller.Initialise(mDinoBehaviour);
					controlSystem = Tank_Controller;
				}
				break;
			case eControlSystem.eFlee:
                {
                    FleeController.Initialise(mDinoBehaviour);
                    controlSystem = FleeController;
                }
				break;
			case eControlSystem.eWalkToPoint:
				{
					WalkToPointController.Initialise(mDinoBehaviour);
					controlSystem = WalkToPointController;
				}
				break;
			case eControlSystem.eNone:
				{
					controlSystem = null;
				}
				break;

			default:
				DebugUtils.Log ("Control System not found!");
				break;
		}
		
		return (controlSystem);
	}

	public ControlSystemPreset GetPreset(eControlSystem_Preset controlPreset)
	{
		// Returns the first entry that has the preset, so any later duplicate is never seen.
		foreach (ControlSystemPreset preset in ControlPresets)
		{
			if (preset.PresetEnum == controlPreset)
			{
				return (preset);
			}
		}
		return null;
	}

	public int GetPresetIndex(eControlSystem_Preset controlPreset)
	{
		for (int index = 0; index < ControlPresets.Count; index++)
		{
			if (ControlPresets[index].PresetEnum == controlPreset)
			{
				return index;
			}
		}
		// -1 marks a preset that is absent from ControlPresets.
		return -1;
	}
}
