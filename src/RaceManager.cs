/*
 * Runs a race or a chase between the player and other dinos along a RaceWaypointManager route.
 * InitialiseRace gives each competitor a DinoDriver and places it according to the event type. It
 * then starts a countdown that Update runs down before raising the go flag and re-enabling input.
 * RaceFinished records the first winner, plays win or lose music, sets the AI outcome, stages the
 * closing scene and schedules PostRaceCleanUp nine seconds later. QuitRace ends the race without a
 * winner and cleans up at once. PostRaceCleanUp removes the drivers, unlocks input and returns to
 * exploration music.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceManager : CalletorBehaviour
{
    /// <summary>
    /// This flag is true from InitialiseRace until RaceFinished, and IsRacing also reports it.
    /// </summary>
    public bool mIsRacing = false;
    public float mCountdownLength;
    public RaceWaypointManager mWaypointManager;
    public EVENT_TYPE mEventType;
    public GameObject mRaceOrigin = null;

    public bool IsGo()
    {
        return mGo;
    }

    // Use this for initialization
    void Start ()
    {

        // The countdown label is optional; when no object with that name exists, every label
        // update below is skipped.
        GameObject obj = GameObject.Find("RaceCountdown");
        if (obj != null)
        {

            mRaceCountdown = obj.GetComponent<UILabel>();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (mIsRacing && !mGo)
        {
            float prevCount = mCountdown;
            mCountdown -= Time.deltaTime;
            
            if(mRaceCountdown != null)
            {
                // The label shows the whole seconds still to go, rounded up: 2.3 seconds left
                // reads 3, and 0.4 reads 1.
                mRaceCountdown.text = ((int)mCountdown + 1f).ToString();
            }

            // A tick plays each time the countdown crosses a whole second, for example 2.01
            // falling to 1.98 turns the truncated value from 2 into 1. Truncation toward zero
            // makes the last step, 0.2 to -0.1, silent here; the start sound below plays at that
            // point instead.
            if((int)prevCount != (int)mCountdown)
            {
                MasterAudio.PlaySound("UI_Notification", 1.0f);
            }

            if (mCountdown <= 0)
            {
                mGo = true;
                if(mRaceCountdown != null)
                {
                    if(mEventType == EVENT_TYPE.eChase)
                    {
                        mRaceCountdown.text = "He's coming to get you!!!";
                    }
                    else
                    {
                        mRaceCountdown.text = "GO!!!";
                    }
                }

                // Input is switched back on here because TestInitialiseRace turns it off before
                // the countdown.
                if (!InputManager.Get().shouldProcessInput)
                {
                    InputManager.Get().shouldProcessInput = true;
                }
                MasterAudio.PlaySound("UI_Play", 1.0f);
            }
        }
    }

    public void TestInitialiseRace()
    {
        List<DinoBehavior> competitors = new List<DinoBehavior>();
        competitors.Add(PlayerManager.Get().PlayerBehavior);


        // The test race uses only this one opponent, looked up by its object name; if it is not
        // found, no race is started.
        string strOpponentName = "BabyDromiceiomimus";
        GameObject obj = GameObject.Find(strOpponentName);

        if(obj == null)
        {
            //For the sake of not crashing the game.
            return;
        }
        competitors.Add(obj.GetComponent<DinoBehavior>());

        InputManager.Get().shouldProcessInput = false;
        InitialiseRace(competitors);

    }
    public void InitialiseRace(List<DinoBehavior> xCompetitorList)
    {

        MusicManager.Get().PlayRaceMusic();
      
        for (int index = 0; index < xCompetitorList.Count; ++index)
        {
            DinoBehavior dinoRacer = xCompetitorList[index];
            // The driver is added and then looked up by type, so GetComponent returns the first
            // DinoDriver on that object.
            dinoRacer.gameObject.AddComponent<DinoDriver>();
            DinoDriver dinoDriver = dinoRacer.GetComponent<DinoDriver>();

            if (dinoDriver != null)
            {
                dinoDriver.Initialise(mWaypointManager);
                dinoDriver.SetDriverType(mEventType);
                // The driver number is the list index, which RaceFinished later uses to find the
                // winner in mCompetitorList.
                dinoDriver.SetDriverNumber(index);
                dinoDriver.SetUpDriver();

                if (mEventType == EVENT_TYPE.eRace)
                {
                    // A race activates the manager's own object, and PostRaceCleanUp deactivates
                    // it again for races.
                    gameObject.SetActive(true);
                    dinoDriver.SetupDriverRace();
                    dinoDriver.TeleportToStart();
                }
                else
                {
                    // In a chase, every competitor starts at this manager's position, facing from
                    // mRaceOrigin toward the first waypoint. For that, mRaceOrigin and at least
                    // one waypoint must be set.
                    Vector3 dirToFirstWaypoint = mWaypointManager.GetWaypoint(0).transform.position - mRaceOrigin.transform.position;
                    dirToFirstWaypoint.Normalize();
                    Vector3 position = transform.position;
                    if(PlayerManager.Get().PlayerBehavior != dinoRacer)
                    {
                        // Any competitor other than the player becomes the opponent and starts
                        // half a unit back along the chase direction. With several such
                        // competitors, the last one in the list is kept.
                        mOpponent = dinoRacer;
                        position -= (dirToFirstWaypoint * 0.5f);
                    }
                    Quaternion lookRotation = Quaternion.LookRotation(dirToFirstWaypoint);

                    dinoDriver.TeleportToPosition(position, lookRotation);
                    dinoDriver.SetupDriverChase();
                }
            }
        }
        
       
        // Race state is reset only after every driver is set up, and mWinner is cleared so
        // RaceFinished can record a new one.
        mIsRacing = true;
        // The list is kept by reference, so the Clear in PostRaceCleanUp also empties the list the
        // caller passed in.
        mCompetitorList = xCompetitorList;
        mGo = false;
        mCountdown = mCountdownLength;
        mWinner = null;
        mInitialised = true;


        //Play Race Starting Sound.
        MasterAudio.PlaySound("UI_Notification", 1.0f, 1.7f);

        AchievementManager.Get.IncrementInteractionAchievement("eChase", 1);

        List<Transform> rootList = new List<Transform>();
        StorybookEntryMetaData metaData = new StorybookEntryMetaData();
        string eventDescText = "Start race with #Race_Opponent";
        metaData.StorybookEvent = eStorybookEvent.eInteract;
        metaData.StorybookItem = eInteractionType.eRacer;

        StorybookManager.Get.TakeScreenShot(eventDescText, 0.0f, rootList, metaData, true);
    }

    public bool IsRacing()
    {
        return mIsRacing;
    }

    public void QuitRace()
    {
        if (mIsRacing)
        {
            // Driver number -1 ends the race without choosing a winner, and cleanup runs at once
            // rather than after the nine-second delay.
            RaceFinished(-1);
            PostRaceCleanUp();
        }
    }

    public void RaceFinished(int iDriverNum)
    {
        if (mIsRacing)
        {
            // Every competitor's driver is told the race is over, whatever the outcome.
            for(int index = 0; index < mCompetitorList.Count; ++index)
            {
                DinoDriver dinoDriver = mCompetitorList[index].GetComponent<DinoDriver>();
                if(dinoDriver != null)
                {
                    dinoDriver.SetRaceFinished(true);
                }
            }
            
            //Set the winner
            if (mWinner == null)
            {
                // A winner is recorded only for a real driver number and only when none is set
                // yet. Because mIsRacing is cleared below, any later call does nothing.
                if (iDriverNum != -1)
                {
                    // The driver number indexes mCompetitorList directly, so it must match the
                    // index given by SetDriverNumber.
                    mWinner = mCompetitorList[iDriverNum];
                    if (mWinner == PlayerManager.Get().PlayerBehavior)
                    {
                        MusicManager.Get().PlayRaceWinMusic();
                    }
                    else
                    {
                        MusicManager.Get().PlayRaceLoseMusic();
                    }

                    //reset AI navigation / set anim based on player win/lose
                    foreach (DinoBehavior dino in mCompetitorList)
                    {
                        if (dino != mWinner)
                        {
                            if (dino != PlayerManager.Get().PlayerBehavior)
                            {
                                dino.SetAIFailed(true);
                                SetRaceOverScene(true);
                            }
                        }
                        else if (dino != PlayerManager.Get().PlayerBehavior)
                        {
                            dino.SetAISucceed(true);
                            SetRaceOverScene(false);
                        }
                    }

                    string strWinner = mWinner.name + " is the Winner!!!";
                    DebugUtils.Log(strWinner);
                    if (mRaceCountdown != null)
                    {
                        mRaceCountdown.text = strWinner;
                    }
                    // Invoke finds the method by its name string, so this delayed call depends on
                    // the name PostRaceCleanUp staying the same.
                    Invoke("PostRaceCleanUp", 9.0f);
                }
            }
            mIsRacing = false;
        }
    }

    public void PostRaceCleanUp()
    {
        // This releases the input lock set by SetRaceOverScene.
        if (InputManager.Get().IsInputLocked)
        {
            InputManager.Get().IsInputLocked = false;
        }

        DinoNavigationHandler playerNavigationHandler = PlayerManager.Get().PlayerBehavior.GetComponent<DinoNavigationHandler>();

        if (playerNavigationHandler != null)
        {
            // The player's normal control preset is restored after the race.
            playerNavigationHandler.SetControlPreset(eControlSystem_Preset.TapHoldAndRun);
        }

        //turn off the manager
        if (mEventType == EVENT_TYPE.eRace)
        {
            gameObject.SetActive(false);
        }

        //Destroy all DinoDrivers
        for (int index = 0; index < mCompetitorList.Count; ++index)
        {

            // Each competitor is expected to still carry its DinoDriver here; DeInit runs before
            // the component is destroyed.
            DinoBehavior dinoRacer = mCompetitorList[index];

            DinoDriver dinoDriver = dinoRacer.GetComponent<DinoDriver>();
            
            dinoDriver.DeInit();
            Destroy(dinoDriver);
        }

        mCompetitorList.Clear();

        if (mRaceCountdown != null)
        {
            mRaceCountdown.text = String.Empty;
        }

        MusicManager.Get().PlayExploreMusic();

        // After cleanup, IsInitialised reports false until the next InitialiseRace.
        mInitialised = false;
    }

    public bool IsInitialised()
    {
        return mInitialised;
    }

    public void SetRaceOverScene(bool bPlayerWin)
    {
        // Input stays locked until PostRaceCleanUp releases it.
        InputManager.Get().IsInputLocked = true;

        foreach (DinoBehavior dino in mCompetitorList)
        {
            // All competitors are frozen by setting their agent speed to zero and stopping
            // behaviour movement.
            dino.GetNavMeshAgent().speed = 0;
            dino.SetBehaviorMove(false);
        }

        //Only do any of this if player wins
        if (bPlayerWin && mOpponent != null)
        {
            Vector3 spawnPos = new Vector3();
            Vector3 normalVector = new Vector3();
            if (!IsOnScreen(mOpponent.transform.position))
            {
                Vector3 rayOrigin;
                RaycastHit hitInfo;
                //its off screen or close enough to it, lets fake waaay out on the road where the player is coming from, since we know we always come from a specific way
                int endPointIndex = mWaypointManager.mWaypoints.Length;
                // An off-screen opponent is placed 90% of the way from the second-to-last to the
                // last waypoint, so the route needs at least two waypoints.
                Vector3 endPoint = mWaypointManager.mWaypoints[endPointIndex - 1].transform.position;
                Vector3 mid = mWaypointManager.mWaypoints[endPointIndex - 2].transform.position;
                rayOrigin = Vector3.Lerp(mid, endPoint, 0.9f);
                // The ray starts at height 1000 and points straight down, so it lands on the
                // ground below that point on the route.
                rayOrigin.y = 1000;
                Ray ray = new Ray(rayOrigin, Vector3.down);
                Physics.Raycast(ray, out hitInfo);
                spawnPos = hitInfo.point;
                normalVector = hitInfo.normal;
            }
            else
            {
                //its onscreen, lets leave it be and just rotate it to face the camera. the colliders on the rocks should keep it from going through the landscape in most cases.
                spawnPos = mOpponent.transform.position;
                normalVector = mOpponent.GetUpVector();
            }

            Vector3 directionNorm = PlayerManager.Get().PlayerBehavior.transform.position - spawnPos;
            // The opponent is turned to face the player's dino, using the ground normal or its own
            // up vector as its up direction.
            Quaternion rotationToCamera = Quaternion.LookRotation(directionNorm, normalVector);
            // The opponent is warped through its navigation handler rather than by setting its
            // transform.
            mOpponent.GetNavigationHandler().WarpNavMeshAgentPosition(spawnPos);
            mOpponent.SetRotation(rotationToCamera);

            //increment achievement
            AchievementManager.Get.IncrementInteractionAchievement("eWinChase", 1);
        }

        // The chase camera mode is set whether the player won or lost.
        CameraManager.Get().SetCameraMode(CameraMode.ChaseGameCamera);

    }

    public bool IsOnScreen(Vector3 xPos)
    {
       
        // WorldToScreenPoint returns pixel coordinates, so the bounds are the camera's pixel width
        // and height. A point exactly on an edge counts as on screen.
        Vector2 viewportPoint = Camera.main.WorldToScreenPoint(xPos); //Convert the creatures position to screen point coordinates
        if(viewportPoint.x < 0 || viewportPoint.y < 0 ||
            viewportPoint.x >  Camera.main.pixelWidth
            || viewportPoint.y > Camera.main.pixelHeight)
        {
            return false;
        }

        return true;
    }


    //VARIABLES
    private List<DinoBehavior> mCompetitorList;
    private float mCountdown;
    /// <summary>
    /// This flag turns true when the countdown reaches zero, and IsGo reports it.
    /// </summary>
    private bool mGo = false;
    private DinoBehavior mWinner;
    private UILabel mRaceCountdown;
    /// <summary>
    /// This is set by InitialiseRace and cleared by PostRaceCleanUp.
    /// </summary>
    private bool mInitialised = false;

    //Opponent for our mission purposes
    private DinoBehavior mOpponent = null;
}
