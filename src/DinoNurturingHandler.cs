/*
 * Keeps one value per nurturing type on a 0 to 100 scale, keyed by the type's int, and turns
 * values below their thresholds into an ordered list of active feelings. Awake loads per-pickup
 * and per-action rate tables from two text assets in Resources. InitialiseNurturing must then seed
 * the values and thresholds before Update runs, because Update walks mNurturingKeys. Callers lower
 * values with DecreaseAllNurturyValuesBy and raise or set them by pickup ID, with rates scaled by
 * session length. Each Update reconciles mFeelingsList, and its head is reported as
 * CurrentDinoFeelings.
 */
using UnityEngine;
using System.Collections.Generic;

public class DinoNurturingHandler : CalletorBehaviour
{
    /// <summary>
    /// Numerator of GetNurturingSpeedFactor. A play session of 900 gives a factor of 2 and one of
    /// 3600 gives 0.5, so shorter sessions drain and refill values faster.
    /// </summary>
    public static int MAGIC_SCALING_VALUE = 1800;

    #region Private fields
    /// <summary>
    /// Snapshot of the tracked type keys, made by InitialiseNurturing; it stays null until then.
    /// </summary>
    private List<int> mNurturingKeys = null;
    private Dictionary<int, NurturingActionValues.NurturingActionInfo.ValuesInfo> mNurturingActionInfo = new Dictionary<int, NurturingActionValues.NurturingActionInfo.ValuesInfo>();
    private Dictionary<string, List<NurturingPickUpValues.NurturingPickUp.NurturingSpeedInfo>> mNurturingPickUpInfo = new Dictionary<string, List<NurturingPickUpValues.NurturingPickUp.NurturingSpeedInfo>>();

    private readonly float mIdleNurturySpeed = 0.1f;
    private readonly float mWalkNurturySpeed = 0.2f;
    private readonly float mNonControllableNurturingSpeed = 0.1f;
    private readonly float mRunNurturySpeed = 0.3f;
    private readonly float mEatNurturySpeed = 6.0f;
    private readonly float mDrinkNurturySpeed = 4.5f;
    private readonly float mSleepNurturySpeed = 1.0f;
    private readonly float mLoveNurturySpeed = 3.0f;
    private Dictionary<int, float> mCurrentNurturyValues = new Dictionary<int, float>();
    /// <summary>
    /// A value below its threshold becomes a feeling; reaching or passing the threshold again
    /// clears that feeling.
    /// </summary>
    private Dictionary<int, float> mNurturingThresholds = new Dictionary<int, float>();

    /// <summary>
    /// Types currently below their threshold, in the order they were added; only the head is
    /// exposed.
    /// </summary>
    private List<int> mFeelingsList = new List<int>();
    #endregion

    #region Constructors
    public DinoNurturingHandler()
    {
    }
    #endregion

    #region Public properties
    public PlayerManager.NurturingType CurrentDinoFeelings
    {
        get
        {
            if (mFeelingsList.Count <= 0)
            {
                return PlayerManager.NurturingType.None;
            }
            return (PlayerManager.NurturingType)mFeelingsList[0];
        }
    }
    #endregion

    #region Overriden from MonoBehaviour
    protected override void Awake()
    {
        base.Awake();

        // Dictionary.Add throws on a duplicate PickUpID here, or on a duplicate ActionType below,
        // so each ID or type may appear only once in its asset.
        List<NurturingPickUpValues.NurturingPickUp> list = Serialization.DeserialiseFromTextAsset<NurturingPickUpValues>((TextAsset)Resources.Load("NurturingPickupValues")).NurturingPickUpList;
        foreach (NurturingPickUpValues.NurturingPickUp item in list)
        {
            mNurturingPickUpInfo.Add(item.PickUpID, item.NurturingSpeedList);
        }

        List<NurturingActionValues.NurturingActionInfo> nurturingActionInfoList = Serialization.DeserialiseFromTextAsset<NurturingActionValues>((TextAsset)Resources.Load("NurturingActionValues")).NurturingActionInfoList;
        foreach (NurturingActionValues.NurturingActionInfo nurturingActionInfo in nurturingActionInfoList)
        {
            mNurturingActionInfo.Add((int)nurturingActionInfo.ActionType, nurturingActionInfo.Values);
        }
    }

    public void Update()
    {
        AddCurrentFeelingToList();
    }
    #endregion

    #region Public methods
    public void InitialiseNurturing(List<NurturingConfig.DinoNurturingData.NurturingData> dataList)
    {
        foreach (NurturingConfig.DinoNurturingData.NurturingData data in dataList)
        {
            int currentNurturyKey = (int)data.NurturingType;

            // Deal with "tiredness"
            if (data.NurturingType == PlayerManager.NurturingType.Tired)
            {
                // Grab the current session info
                int sessionLength = NightTimeController.Get.GetSessionLength();
                // Tired gets a derived threshold in place of data.Threshold: the night start as a
                // percentage of the session, which reduces to 100 divided by the ratio. For
                // example, a session of 1200 with a ratio of 4 gives 300, which scales to 25.
                float DefaultNightStartTime = sessionLength / NightTimeController.SESSION_LENGTH_TO_NIGHTFALL_RATIO;
                float _NightStartTime = DefaultNightStartTime * (100f / sessionLength);
                mNurturingThresholds.Add(currentNurturyKey, _NightStartTime);
            }
            else
            {
                mNurturingThresholds.Add(currentNurturyKey, data.Threshold);
            }

            // Every type starts full at 100. Calling this method again with the same types throws,
            // because Add rejects existing keys.
            mCurrentNurturyValues.Add(currentNurturyKey, 100);
        }

        mNurturingKeys = new List<int>(mCurrentNurturyValues.Keys);
    }
    
    /// <summary>
    /// Checks if a certain nurturing value is at or above its threshold
    /// </summary>
    public bool IsThresholdExceeded(int nurturingType)
    {
        // If the Current nurtury value is less then threshold value then return false
        if (GetCurrentNurturingByType(nurturingType) >= GetNurturyThresholdsByType(nurturingType))
        {
           // An untracked type makes both lookups return -1, so it counts as exceeded.
           return true;
        }

        return false;
    }

    public float GetCurrentNurturingByType(int nurturingType)
    {
        float currentNurturyValue = 0f;

        if (!mCurrentNurturyValues.TryGetValue(nurturingType, out currentNurturyValue))
        {
            DebugUtils.LogError("Value not found in the dictionary");
            return -1f;
        }

        return currentNurturyValue;
    }

    public float GetNurturyThresholdsByType(int nurturingType)
    {
        float nurturyThreshold = 0f;

        if (!mNurturingThresholds.TryGetValue(nurturingType, out nurturyThreshold))
        {
            DebugUtils.LogError("Value not found in the dictionary");
            return -1f;
        }

        return nurturyThreshold;
    }

    private float GetNurturingSpeedByActionType(PlayerManager.ActionType actionType)
    {
        NurturingActionValues.NurturingActionInfo.ValuesInfo valuesInfo = null;
        if (!mNurturingActionInfo.TryGetValue((int)actionType, out valuesInfo))
        {
            DebugUtils.LogError("NurturingActionInfo doesn't contain {0} key", actionType);
        }

        // In cheat mode the asset's DebugValue replaces the normal rate.
        if (GameManager.Get().IsCheatModeOn)
        {
            return valuesInfo.DebugValue;
        }

        return valuesInfo.Value;
    }

    public void DecreaseAllNurturyValuesBy(PlayerManager.ActionType actionType)
    {
        // Speed is the action's rate times the session factor, and each frame removes deltaTime
        // times that speed. For example, a rate of 2 with a factor of 2 at 0.5 s per frame removes
        // 2 points.
        float nurturingSpeed = (GetNurturingSpeedByActionType(actionType) * GetNurturingSpeedFactor());
        foreach (int nurturyKey in mNurturingKeys)
        {
            float newNurturyValue = mCurrentNurturyValues[nurturyKey];
            // Key 4 ignores the action and follows the session clock instead, as remaining time in
            // percent: 150 elapsed of 600 gives 75. It updates even when the checks below skip the
            // other keys.
            if (nurturyKey == 4)
            {
                newNurturyValue = (NightTimeController.Get.GetSessionLength() - NightTimeController.Get.SessionTimer) / NightTimeController.Get.GetSessionLength()*100;
            }
            else
            {
                // If the exploration menu isn't showing or the player camera isn't on then avoid to decrement the Nurturing values
                if (MenuManager.Get.ExplorationUI.gameObject.activeSelf == false
                    || CameraManager.MainCamera.enabled == false)
                {
                    continue;
                }
                // Player shouldn't loose nurturing while her feeling a nurturing need
                if (mFeelingsList.Count > 0)
                {
                    continue;
                }

                newNurturyValue -= (Time.deltaTime * nurturingSpeed);
            }

            // Values are clamped only at 0 here.
            if (newNurturyValue <= 0)
            {
                newNurturyValue = 0;
            }

            mCurrentNurturyValues[nurturyKey] = newNurturyValue;
        }
    }

    public void IncreaseNurturyValueByType(string pickUpID)
    {
        float nurturingSpeed = 0;
        List<NurturingPickUpValues.NurturingPickUp.NurturingSpeedInfo> nurturingInfoList = new List<NurturingPickUpValues.NurturingPickUp.NurturingSpeedInfo>();
        // Unknown pickup IDs change nothing.
        if (!mNurturingPickUpInfo.TryGetValue(pickUpID, out nurturingInfoList))
        {
            return;
        }

        foreach (int nurturyKey in mNurturingKeys)
        {
            // Only the first entry in the pickup's list that matches a type is applied, because of
            // the break below; entries for untracked types are ignored.
            foreach (NurturingPickUpValues.NurturingPickUp.NurturingSpeedInfo nurturingInfo in nurturingInfoList)
            {
                if ((int)nurturingInfo.NurturingType != nurturyKey)
                {
                    continue;
                }

                // A negative Value lowers the type instead, and the result is kept within 0 to
                // 100.
                nurturingSpeed = (nurturingInfo.Value * GetNurturingSpeedFactor());

                float newNurturyValue = mCurrentNurturyValues[nurturyKey];
                newNurturyValue += (Time.deltaTime * nurturingSpeed);

                if (newNurturyValue <= 0)
                {
                    newNurturyValue = 0;
                }
                else if (newNurturyValue > 100)
                {
                    newNurturyValue = 100;
                }

                mCurrentNurturyValues[nurturyKey] = newNurturyValue;
                break;
            }
        }
    }

    public void SetNurturyValueByType(string pickUpID, float value)
    {
        List<NurturingPickUpValues.NurturingPickUp.NurturingSpeedInfo> nurturingInfoList = new List<NurturingPickUpValues.NurturingPickUp.NurturingSpeedInfo>();
        if (!mNurturingPickUpInfo.TryGetValue(pickUpID, out nurturingInfoList))
        {
            return;
        }

        // The pickup's entries only choose which types to overwrite; their rates are not used, and
        // every chosen type receives the same clamped value.
        foreach (int nurturyKey in mNurturingKeys)
        {
            foreach (NurturingPickUpValues.NurturingPickUp.NurturingSpeedInfo nurturingInfo in nurturingInfoList)
            {
                if ((int)nurturingInfo.NurturingType != nurturyKey)
                {
                    continue;
                }

                if (value <= 0)
                {
                    value = 0;
                }
                else if (value > 100)
                {
                    value = 100;
                }

                mCurrentNurturyValues[nurturyKey] = value;
                break;
            }
        }
    }
    #endregion

    #region Private methods
    private void AddCurrentFeelingToList()
    {
        // Runs every frame: a type at or above its threshold leaves the list, and one below it
        // joins once, so the list holds each type at most once.
        foreach (int nurturyKey in mNurturingKeys)
        {
            //If threshold exceeded remove from the feelings List
            if (IsThresholdExceeded(nurturyKey) == true && mFeelingsList.Contains(nurturyKey))
            {
                mFeelingsList.Remove(nurturyKey);
            }
            //Else add to the feelings List if it's not contained
            else if (IsThresholdExceeded(nurturyKey) == false && mFeelingsList.Contains(nurturyKey) == false)
            {
                // Nurturing tired is always the first on the list
                if (nurturyKey == 4 && mFeelingsList.Count > 0 && mFeelingsList[0] != 4)
                {
                    // When key 4 joins a list headed by another type, all earlier feelings are
                    // dropped and keys 1, 2 and 3 are refilled to 100, so key 4 becomes the head.
                    // On an empty list it is added as the head anyway.
                    mFeelingsList.Clear();
                    mCurrentNurturyValues[1] = 100;
                    mCurrentNurturyValues[2] = 100;
                    mCurrentNurturyValues[3] = 100;
                }
                
                mFeelingsList.Add(nurturyKey);
            }
        }
    }

    private float GetNurturingSpeedFactor()
    {
        // Casting to float keeps the division fractional.
        return MAGIC_SCALING_VALUE / (float)NightTimeController.Get.PlaySessionLength;
    }
    #endregion
}
