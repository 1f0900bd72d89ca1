/*
 * Turns a single press into start, progress and end events through a three-state machine of Ready,
 * InProgress and Ended. A touch that begins, or a left mouse press, raises LongTouchStart and
 * records the start time. Each later frame with the press held raises LongTouchProgress, and a
 * release or cancel raises LongTouchEnd. Ended must return to Ready before another press is taken,
 * so each press yields one start and one end.
 */
using UnityEngine;

public class LongTouchGesture : Gesture
{
    #region Nested Types

    public delegate void LongTouchStartHandler(object sender, GestureEventArgs e);
    public delegate void LongTouchProgressHandler(object sender, LongTouchEventArgs e);
    public delegate void LongTouchEndHandler(object sender, LongTouchEventArgs e);
    private enum GestureState
    {
        Ready,
        InProgress,
        Ended
    }

    #endregion Nested Types

    #region Fields

    /// <summary>
    /// Starts as Ready, the enum's default value.
    /// </summary>
    private GestureState m_state;
    private float m_startTime;
    private Vector2 m_startPosition;

    #endregion Fields

    #region Events

    public event LongTouchStartHandler LongTouchStart;
    public event LongTouchProgressHandler LongTouchProgress;
    public event LongTouchEndHandler LongTouchEnd;

    #endregion Events

    #region Methods

    protected virtual void OnLongTouchStart(GestureEventArgs e)
    {
        if (LongTouchStart != null)
        {
            DebugUtils.LogMessage(MessageFilter.Input, "LongTouchGesture.OnLongTouchStart");
            LongTouchStart(this, e);
        }
    }

    protected virtual void OnLongTouchProgress(LongTouchEventArgs e)
    {
        if (LongTouchProgress != null)
        {
            LongTouchProgress(this, e);
        }
    }

    protected virtual void OnLongTouchEnd(LongTouchEventArgs e)
    {
        if (LongTouchEnd != null)
        {
            DebugUtils.LogMessage(MessageFilter.Input, "LongTouchGesture.OnLongTouchEnd");
            LongTouchEnd(this, e);
        }
    }

    public override void Update(Touch[] touches)
    {
        // For touch, the gesture rearms only once every finger is lifted, so a finger still down
        // after the end cannot start a new gesture.
        if (m_state == GestureState.Ended
            && touches.Length == 0)
        {
            m_state = GestureState.Ready;
        }

        foreach (Touch touch in touches)
        {
            switch (m_state)
            {
                case GestureState.Ready:
                    if (touch.phase == TouchPhase.Began)
                    {
                        m_startPosition = touch.position;
                        // The start time comes from Time.time, so Duration measures game time
                        // elapsed since this frame.
                        m_startTime = Time.time;
                        OnLongTouchStart(new GestureEventArgs(m_startPosition));
                        m_state = GestureState.InProgress;
                    }
                    break;

                case GestureState.InProgress:
                    // A Began phase while the gesture is in progress falls through with no event.
                    switch (touch.phase)
                    {
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            OnLongTouchProgress(new LongTouchEventArgs(touch.position, m_startTime, Time.time));
                            break;

                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            OnLongTouchEnd(new LongTouchEventArgs(touch.position, m_startTime, Time.time));

                            m_state = GestureState.Ended;
                            break;
                    }
                    break;
            }
            // This break leaves the loop after the first touch, so only touches[0] drives the
            // gesture.
            break;
        }
    }

    public override void UpdateMouse()
    {

        // For the mouse, Ended rearms on the very next call, so a new press can start one frame
        // after release.
        if (m_state == GestureState.Ended)
        {
            m_state = GestureState.Ready;
        }

        switch (m_state)
        {
            case GestureState.Ready:
                if (Input.GetMouseButtonDown(0))
                {
                    // mousePosition is a Vector3, and assigning it to a Vector2 drops z.
                    m_startPosition = Input.mousePosition;
                    m_startTime = Time.time;

                    OnLongTouchStart(new GestureEventArgs(m_startPosition));

                    m_state = GestureState.InProgress;
                }
                break;

            case GestureState.InProgress:
                // Holding the button raises progress every frame, and any frame with it up ends
                // the gesture at the current cursor position.
                if (Input.GetMouseButton(0) == true)
                {
                    OnLongTouchProgress(new LongTouchEventArgs(Input.mousePosition, m_startTime, Time.time));
                }
                else
                {
                    OnLongTouchEnd(new LongTouchEventArgs(Input.mousePosition, m_startTime, Time.time));

                    m_state = GestureState.Ended;
                }
                break;
        }
    }

    #endregion Methods
}
