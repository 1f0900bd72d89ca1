/*
 * Turns raw touches or mouse input into gestures each frame. Each gesture property creates its
 * gesture on first access and stores it in a dictionary under a fixed key, and Update feeds only
 * the gestures created this way. Input can be locked, and an event relays valid paddock gestures
 * to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class InputManager : CalletorBehaviour
{
    private static InputManager mInstance = null;

    public SwipeParameters SwipeParameters;
    public SlashParameters CombatSlashParamters;
    public PinchParameters PinchInParameters;
    public PinchParameters PinchOutParameters;
    public StrokeParameters StrokeGestureParameters;

    /// <summary>
    /// Frame count of the last Update that processed gestures. It does not advance while input is
    /// locked.
    /// </summary>
    public int miCurrentFrame;

    private bool mIsInputLocked = false;

    public bool IsInputLocked
    {
        get
        {
            return mIsInputLocked;
        }
        set
        {
            mIsInputLocked = value;
        }
    }

    public bool shouldProcessInput = true;

    /// <summary>
    /// Gestures keyed by name, filled lazily by the properties below.
    /// </summary>
    private Dictionary<string, Gesture> mGestureList = new Dictionary<string, Gesture>();

    public EventHandler ValidPaddockGuesture;

    /// <summary>
    /// A second copy destroys itself and leaves the first as the instance Get returns.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (mInstance != null && mInstance != this)
        {
            DebugUtils.LogWarning("InputManager - we were instantiating a second copy of InputManager, so destroying this instance");
            DestroyImmediate(this, true);
            return;
        }
        mInstance = this;
    }

    public static InputManager Get()
    {
        return mInstance;
    }

    /// <summary>
    /// Every gesture property follows the same pattern: the first read builds and stores the
    /// gesture, and later reads return that instance cast to its type. Gestures that take
    /// parameters get the inspector field's value at that first read, so the field must be set
    /// before then.
    /// </summary>
    public ThreeFingerTwistGesture ThreeFingerTwist
    {
        get
        {
            if (!mGestureList.ContainsKey("ThreeFingerTwist"))
            {
                mGestureList["ThreeFingerTwist"] = new ThreeFingerTwistGesture();
            }

            return (ThreeFingerTwistGesture)mGestureList["ThreeFingerTwist"];
        }
    }

    public LongTouchGesture LongTouch
    {
        get
        {
            if (!mGestureList.ContainsKey("LongTouch"))
            {
                mGestureList["LongTouch"] = new LongTouchGesture();
            }

            return (LongTouchGesture)mGestureList["LongTouch"];
        }
    }

    public PinchGesture PinchIn
    {
        get
        {
            if (!mGestureList.ContainsKey("PinchIn"))
            {
                mGestureList["PinchIn"] = new PinchGesture(PinchInParameters);
            }

            return (PinchGesture)mGestureList["PinchIn"];
        }
    }

    public PinchGesture PinchOut
    {
        get
        {
            if (!mGestureList.ContainsKey("PinchOut"))
            {
                mGestureList["PinchOut"] = new PinchGesture(PinchOutParameters);
            }

            return (PinchGesture)mGestureList["PinchOut"];
        }
    }

    public TapGesture Tap
    {
        get
        {
            if (!mGestureList.ContainsKey("Tap"))
            {
                mGestureList["Tap"] = new TapGesture();
            }

            return (TapGesture)mGestureList["Tap"];
        }
    }

    public SwipeGesture FreeformSwipe
    {
        get
        {
            if (!mGestureList.ContainsKey("FreeformSwipe"))
            {
                mGestureList["FreeformSwipe"] = new SwipeGesture(SwipeParameters);
            }

            return (SwipeGesture)mGestureList["FreeformSwipe"];
        }
    }

    public SlashGesture CombatSlash
    {
        get
        {
            if (!mGestureList.ContainsKey("CombatSlash"))
            {
                mGestureList["CombatSlash"] = new SlashGesture(CombatSlashParamters);
            }

            return (SlashGesture)mGestureList["CombatSlash"];
        }
    }

    public StrokeGesture Stroke
    {
        get
        {
            if (!mGestureList.ContainsKey("Stroke"))
            {
                mGestureList["Stroke"] = new StrokeGesture(StrokeGestureParameters);
            }

            return (StrokeGesture)mGestureList["Stroke"];
        }
    }

    public TouchHold TouchHoldGesture
    {
        get
        {
            if (!mGestureList.ContainsKey("TouchHold"))
            {
                mGestureList["TouchHold"] = new TouchHold();
            }

            return (TouchHold)mGestureList["TouchHold"];
        }
    }

    public void Start()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine("Gesture parameters:");
        builder.AppendLine("\t" + SwipeParameters.ToString());

        DebugUtils.LogMessage(MessageFilter.Input, builder.ToString());
    }

    private void OnDisable()
    {
        DebugUtils.Log("OnDisable Called in InputManager");
    }

    /// <summary>
    /// On the iPhone player each gesture gets Input.touches; elsewhere each gesture reads the
    /// mouse. A gesture that is never accessed is never updated.
    /// </summary>
    private void Update()
    {
        if (mIsInputLocked)
        {
            return;
        }

        if (GameManager.Get().RunningOnDevice)
        {
            foreach (KeyValuePair<string, Gesture> valuePair in mGestureList)
            {
                valuePair.Value.Update(Input.touches);
            }
        }
        else
        {
            foreach (KeyValuePair<string, Gesture> valuePair in mGestureList)
            {
                valuePair.Value.UpdateMouse();
            }
        }

        miCurrentFrame = Time.frameCount;
    }

    /// <summary>
    /// Raises ValidPaddockGuesture with empty arguments if anyone is subscribed.
    /// </summary>
    public void OnReceiveValidPaddockGuesture()
    {
        if (ValidPaddockGuesture != null)
        {
            ValidPaddockGuesture(this, EventArgs.Empty);
        }
    }
    /// <summary>
    /// Flips y against the screen height to move from a bottom-left origin to a top-left one. With
    /// a height of 1024, y 100 becomes 924.
    /// </summary>
    public static Vector3 ConvertTouchToScreenCoords(Vector3 touchPos)
    {
        return new Vector3(touchPos.x, Screen.height - touchPos.y, 0);
    }

    /// <summary>
    /// Unity calls Reset when the component is reset in the editor. Clearing the dictionary means
    /// every gesture is rebuilt on its next access.
    /// </summary>
    void Reset()
    {
        mGestureList.Clear();
    }
}
