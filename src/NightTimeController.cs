/*
 * Drives the day/night look over a play session. StartDay reads the game length preset, applies
 * the day preset and starts the clock that Update advances while unpaused. Outdoors, in the last
 * sixth of the session the night preset is blended in by how far through that stretch the clock
 * is; at the session length the bedtime cutscene plays and the clock restarts. Cave entry sets the
 * cave preset for UpdateTransition to drive from outside, and cave exit tweens back through
 * iTween. The look captured in Awake replaces preset 0 and is reapplied on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class NightTimeController : CalletorBehaviour
{
    public const int SECONDS_PER_MINUTE = 60;

    /// <summary>
    /// Holds the first instance created; later instances do not replace it.
    /// </summary>
    private static NightTimeController sNightTimeController = null;

    /// <summary>
    /// Indexed by the game length preset, giving minutes per session and number of sessions; for
    /// example, preset 3 gives 15-minute sessions and a day count of 3.
    /// </summary>
    readonly int[] MINUTES_PER_SESSION_PRESET = { 10, 10, 10, 15 };
    readonly int[] SESSIONS_PER_PRESET = { 1, 2, 3, 3 };
    public List<RenderValues> RenderValuePresetList = new List<RenderValues>();
    public List<Material> MADMaterials = new List<Material>();

    public GoingToBedCutsceneHandler GoingToBedCutscene;

    //We need to know when dino goes to sleep
    public const string GOING_TO_BED_CUTSCENE_OBJECT_NAME = "ZZzz";

    private RenderValues mCurrentTransition = null;
    private RenderValues mOriginalValues = null;

    private GameObject mWaterObject = null;

    private int mDayCount = 1;
    private float mSessionTime;

    private bool mIsOutside;
    private int mPlaySessionLengthSeconds;

    private bool mPaused = false;
    public static NightTimeController Get { get { return sNightTimeController; } }
    public GameObject WaterObject { get { return mWaterObject; } }
    /// <summary>
    /// Integer division by SESSION_LENGTH_TO_NIGHTFALL_RATIO: a 600-second session gives 100
    /// seconds of nightfall, a 900-second one 150.
    /// </summary>
    public int NightFallLength { get { return mPlaySessionLengthSeconds / SESSION_LENGTH_TO_NIGHTFALL_RATIO; } }

    public int PlaySessionLength
    {
        get { return mPlaySessionLengthSeconds; }
        set { mPlaySessionLengthSeconds = value; }
    }

    public int DayCount { get { return mDayCount; } }
    public float SessionTimer { get { return mSessionTime; } }



    private bool mNightHasBegun = false;    //Are we close to the end of the day
    private bool mSetupError = false;

    protected override void Awake()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:Awake");
        if (sNightTimeController == null) { sNightTimeController = this; }

        GameObject WaterObj = GameObject.Find("dinolife_water");
        if (WaterObj != null)
        {
            mWaterObject = WaterObj;
        }

        // RenderValuePresetList needs at least one entry here, since StoreOriginalSettings reads
        // and replaces element 0.
        StoreOriginalSettings();
    }

    void Start()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:Start");
        mSessionTime = 0;
        mIsOutside = true;
        // The clock stays paused until StartDay or Unpause; Update also waits for StartDay to set
        // mIsInitialised.
        mPaused = true;
    }

    private bool mIsInitialised = false;
    void Update()
    {
        if (mPaused) { return; }
        if (!mIsInitialised) { return; }

        // Read before the clock advances so UpdateOutside can tell the frame on which nightfall
        // starts.
        bool wasDayOver = IsDayOver();
        float previousSessionTime = mSessionTime;
        mSessionTime += Time.deltaTime;

        // Whole minutes before and after this frame; in a 600-second session, the clock passing 60
        // logs 9 minutes remaining once.
        int sessionMinutesElapsedPrevious = (int)(previousSessionTime / SECONDS_PER_MINUTE);
        int sessionMinutesElapsed = (int)(mSessionTime / SECONDS_PER_MINUTE);
        int sessionMinutesOriginal = (int)mPlaySessionLengthSeconds / SECONDS_PER_MINUTE;
        int sessionMinutesLeft = sessionMinutesOriginal - sessionMinutesElapsed;

        if (sessionMinutesElapsedPrevious != sessionMinutesElapsed)
        {
            DebugUtils.LogMessage(MessageFilter.Game, "Minutes remaining: " + sessionMinutesLeft);
        }

        UpdatePlayState();
        UpdateOutside(wasDayOver);

		// In the front end scene the clock is paused again even if something unpaused it.
		if (SceneManager.Get.ActiveScene == SceneManager.SCENE_ID.eFRONT_END_SCENE)
		{
			Get.Pause();	
		}
    }

    private void UpdateOutside(bool wasDayOver)
    {
        // Indoors the outdoor night blend is not applied; the cave transitions set the look there.
        if (!mIsOutside) { return; }

        bool isDayOver = IsDayOver();
        if (isDayOver)
        {
            // Also restarts the night fade when a cave exit left another preset current.
            if (!wasDayOver || mCurrentTransition != RenderValuePresetList[1])
            {
                DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:UpdateOutside:Night Beginning");

                //Disable tutorial messages while we do this.
                bool wasIgnoring = TutorialUIManager.Get().IgnoreAlreadyTriggered;
                TutorialUIManager.Get().IgnoreAlreadyTriggered = true;
                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.NightFalls);
                TutorialUIManager.Get().IgnoreAlreadyTriggered = wasIgnoring;

                mCurrentTransition = RenderValuePresetList[1];
                // After a cave exit the blend restarts from the day values, so it carries on where it was.
                if (wasDayOver) { RenderValuePresetList[0].DoTransition(1.0f); }
                mCurrentTransition.StoreInitialValues();
            }
        }

        if (!isDayOver) { return; }
        // In a 600-second session at 550 seconds, the clock is 50 of 100 nightfall seconds in, so
        // the night preset is applied at 0.5.
        float dayNightRatio = GetNightRatio();
        mCurrentTransition.DoTransition(dayNightRatio);
    }

    void OnDestroy()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:OnDestroy");
        RestoreOriginalSettings();
    }

    public void Pause()
    {
        DebugUtils.LogMessage("NightTimeController:Pause");
        mPaused = true;
    }

    public void Unpause()
    {
        DebugUtils.LogMessage("NightTimeController:Unpause");
        mPaused = false;
    }

    public void StartDay()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:StartDay");
        GetCutscenes();
        GetGameLength();

        mPaused = false;

        mNightHasBegun = false;

        mCurrentTransition = RenderValuePresetList[0];
        mCurrentTransition.StoreInitialValues();
        TriggerTransition();

        mSessionTime = 0.0f;
        mIsInitialised = true;
    }

    public int GetSessionLength()
    {
        AdultSettingsSerialized.GameLengthPreset preset = AdultSettings.Get.GameLength;
        int presetIndex = (int)preset;
        int sessionMinutes = MINUTES_PER_SESSION_PRESET[presetIndex];
        int sessionSeconds = sessionMinutes * SECONDS_PER_MINUTE;

        return sessionSeconds;
    }

    public void OnTransitionComplete()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:OnTransitionComplete");
        // Called by the tween on completion; the player counts as outside only after the Start or
        // To_Night preset finished, which re-enables the outdoor night blend.
        mIsOutside = mCurrentTransition.PresetName == DayNightPreset.Start || mCurrentTransition.PresetName == DayNightPreset.To_Night ? true : false; //Added second condition to allow change in the cave so vfx wont play (eg with the bell)
    }

    // handling of the fact we go to the cave midway through!
    public void ToCave()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:ToCave");
        mIsOutside = false;
        // A manual transition makes the cave preset current without a tween, so the blend moves
        // only when UpdateTransition is called, as ScaryCaveCenteroid does from the player's
        // distance.
        BeginManualTransition((int)DayNightPreset.Go_To_Cave);
    }

    public void ToOutside()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:ToOutside");
        // On leaving the cave the target is night or day by the clock; mIsOutside stays false
        // until the tween finishes and OnTransitionComplete runs.
        if (IsDayOver()) //If it's nightfall
        {
            DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:IsDayOver == true");
            BeginTransition((int)DayNightPreset.To_Night);
        }
        else
        {
            DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:IsDayOver == false");
            BeginTransition((int)DayNightPreset.Start);
        }
    }

    public void StartPreset0()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:StartPreset0");
        BeginTransition((int)DayNightPreset.Start);
    }

    public void StartPreset1()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:StartPreset1");
        BeginTransition((int)DayNightPreset.To_Night);
    }

    public void StartPreset2()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:StartPreset2");
        BeginTransition((int)DayNightPreset.Go_To_Cave);
    }

    public void StartPreset3()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:StartPreset3");
        BeginTransition((int)DayNightPreset.To_Cave);
    }

    public void OnGameSceneLoaded()
    {
        // Finds the cutscene object by its fixed name in the loaded scene.
        GoingToBedCutscene = GameObject.Find(GOING_TO_BED_CUTSCENE_OBJECT_NAME).GetComponent<GoingToBedCutsceneHandler>();
    }

    public void PlayBedTimeCutscene()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:UpdatePlayState: Beginning Night Cycle");
        mSessionTime = 0;	//reset our time.
        // Setting mNightHasBegun stops UpdatePlayState from playing the cutscene again until
        // StartDay clears it.
        mNightHasBegun = true;

        GoingToBedCutscene.Play();
    }

    public void UpdateTransition(float f)
    {
        // Called each frame by the iTween value tween with values from 0 to 1, and by
        // ScaryCaveCenteroid with a distance ratio.
        if (mCurrentTransition == null)
        {
            DebugUtils.LogMessage(MessageFilter.Game, "mCurrentTransition == null");
            return;
        }

        mCurrentTransition.DoTransition(f);
    }

    public RenderValues GetOriginalValues()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:GetOriginalValues");
        return mOriginalValues;
    }

    private void GetCutscenes()
    {
        if (GoingToBedCutscene != null)
        {
            DebugUtils.LogMessage(MessageFilter.Game, "GoingToBedCutscene object - \"ZZzz\" was found successfully.");
            return;
        }

        GameObject goingToBedCutsceneGO = GameObject.Find(GOING_TO_BED_CUTSCENE_OBJECT_NAME);

        if (goingToBedCutsceneGO != null)
        {
            GoingToBedCutscene = goingToBedCutsceneGO.GetComponent<GoingToBedCutsceneHandler>();
        }

        DebugUtils.AssertMessage(GoingToBedCutscene != null,"EEK! GoingToBedCutscene is null! THINGS *WILL* BREAK! Was looking for object called: ZZzz");
    }

    private void GetGameLength()
    {
        // Unlike GetSessionLength, this also stores the day count and the session length the clock
        // runs against.
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:GetGameLength");
        AdultSettingsSerialized.GameLengthPreset preset = AdultSettings.Get.GameLength;
        int presetIndex = (int)preset;
        int sessionMinutes = MINUTES_PER_SESSION_PRESET[presetIndex];
        mDayCount = SESSIONS_PER_PRESET[presetIndex];

        DebugUtils.LogMessage(MessageFilter.Game, "GetGameLength: " + sessionMinutes + " minutes");

        mPlaySessionLengthSeconds = sessionMinutes * SECONDS_PER_MINUTE;
    }

    private void UpdatePlayState()
    {
        if (mNightHasBegun) { return; }

        // Once the clock reaches the session length, such as 600 seconds for a 10-minute preset,
        // the bedtime cutscene plays.
        if (mSessionTime < mPlaySessionLengthSeconds) { return; }
        PlayBedTimeCutscene();
    }

    private void BeginTransition(int i)
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:UpdatePlayState:BeginTransition");
        // Preset indexes past the end of the list are ignored.
        if (i >= RenderValuePresetList.Count) { return; }
        DebugUtils.LogMessage(MessageFilter.Game, "Beginning.");
        SetUpTransition(i);
        TriggerTransition();
    }

    private void BeginManualTransition(int i)
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:UpdatePlayState:BeginManualTransition");
        if (i >= RenderValuePresetList.Count) { return; }
        DebugUtils.LogMessage(MessageFilter.Game, "Beginning.");
        SetUpTransition(i);
    }

    public static int SESSION_LENGTH_TO_NIGHTFALL_RATIO = 6;
    private bool IsDayOver()
    {
        // True once the clock passes session length minus nightfall, for instance after 500
        // seconds of a 600-second session.
        bool ret = (mSessionTime > mPlaySessionLengthSeconds - NightFallLength);
        return ret;
    }

    private float GetNightRatio()
    {
        float fNightSeconds = mSessionTime - (mPlaySessionLengthSeconds - NightFallLength);
        float fNightRatio = fNightSeconds / NightFallLength;
        // Clamped so times before nightfall give 0 and times past the session length give 1.
        return Mathf.Clamp(fNightRatio, 0.0f, 1.0f);
    }

    private void SetUpTransition(int iIndex)
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:SetUpTransition: " + iIndex);
        // Destroying the iTween component stops any tween still running on this object before the
        // new preset is set.
        if (mCurrentTransition != null)
        {          
            mCurrentTransition = null;
            Destroy(GetComponent<iTween>());
        }

        if (iIndex == (int)DayNightPreset.To_Night)
        {
            // The night target is a fresh copy of the day preset moved toward the night preset by
            // the current night ratio, so leaving the cave at nightfall tweens to the darkness the
            // clock has reached rather than to full night.
            mCurrentTransition = new RenderValues(RenderValuePresetList[(int)DayNightPreset.Start]);
            mCurrentTransition.SetValuesTo(RenderValuePresetList[1], GetNightRatio()); //gets percentage through dark we're allowed to be
        }
        else
        {
            mCurrentTransition = RenderValuePresetList[iIndex];
        }
        
        mCurrentTransition.StoreInitialValues();
    }

    private void TriggerTransition()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:TriggerTransition");
        if (mCurrentTransition == null)
        {
           DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:TriggerTransition - mCurrentTransition == null");
           return;
        }

        // Tweens a value from 0 to 1 over the preset's length with its easing, calling
        // UpdateTransition with each value and OnTransitionComplete at the end.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f
                                              , "to", 1.0f
                                              , "time", mCurrentTransition.TransitionLength
                                              , "easetype", mCurrentTransition.InterpolationType
                                              , "onupdate", "UpdateTransition"
                                              , "oncomplete", "OnTransitionComplete"));
    }

    private void StoreOriginalSettings()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:StoreOriginalSettings");
        // Captures the render values in effect at Awake and installs them as preset 0, keeping
        // that preset's name and transition length, so day returns to the scene's own look.
        mOriginalValues = new RenderValues();
        mOriginalValues.StoreInitialValues();
        mOriginalValues.SetValuesToInitial();
        mOriginalValues.TransitionLength = RenderValuePresetList[0].TransitionLength;
        mOriginalValues.PresetName = RenderValuePresetList[0].PresetName;

        RenderValuePresetList[0] = mOriginalValues;
    }

    private void RestoreOriginalSettings()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "NightTimeController:RestoreOriginalSettings");
        // Applying the captured values at full weight puts the scene back as it was when this
        // object woke.
        mOriginalValues.DoTransition(1.0f);
    }
}
