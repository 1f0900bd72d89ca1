using UnityEngine;

// Singleton Master Class to manage a Dino Chase Event. 
// Keeps track of current Chase Event and Player. Ensures only one chase event can happen at any one time.

public class ChaseManager : CalletorBehaviour
{
	/// <summary>
	/// Set by the most recent Awake; a second instance replaces the first.
	/// </summary>
	private static ChaseManager sChaseManager;
	public  ChaseEvent	mCurrentChase;
	
	public  RaceManager	mDinoRaceManager;
	
	public GameObject mBoneyardTrigger;
	
	
	public static ChaseManager Get()
	{
		return sChaseManager;
	}
	
	void Awake()
	{
		sChaseManager = this;
	} // ---- End of Awake() ---- //

	// Use this for initialization
	void Start ()
	{
		mCurrentChase = null;
		if(mDinoRaceManager != null)
		{
            mDinoRaceManager.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Polls the event each frame and clears the current chase once the event reports it has
		// finished.
		if(mCurrentChase != null)
		{
			if(mCurrentChase.ChaseFinished())
			{
				EndChase();
			}
		}
	}
	
	public void StartChase(ChaseEvent xChase)
	{
		DebugUtils.Log("Starting Chase");
		// Only one chase at a time: a request while one is active is ignored.
		if(mCurrentChase == null && xChase != null)
		{
			mCurrentChase = xChase.StartEvent();
			mBoneyardTrigger.SetActive(false);
		}
	}
	
	public void EndChase()
	{
		DebugUtils.Log("Ending Chase");
		mCurrentChase = null;
		mBoneyardTrigger.SetActive(true);
	}
	
	public RaceManager GetCurrentRaceManager()
	{
		if(mCurrentChase != null)
		{
			return mCurrentChase.GetCurrentRaceManager();
		}
		// With no chase running, the standalone race manager is returned.
		return mDinoRaceManager;
	}
	
	public void QuitRace()
	{
		if(IsChaseActive())
		{
			mCurrentChase.GetCurrentRaceManager().QuitRace();
		}
	}
	
	public bool IsChaseActive()
	{
		return (mCurrentChase != null);
	}
	
}
