/*
 * Base for gesture recognizers polled each frame with touches or the mouse, plus speed helpers
 * that scale pointer movement by frame time.
 */
using UnityEngine;

public abstract class Gesture
{
    public abstract void Update(Touch[] touches);
    public abstract void UpdateMouse();

    protected static float GetTouchSpeed(Touch touch)
    {
        return touch.deltaPosition.magnitude * touch.deltaTime;
    }

    protected static float GetMouseSpeed(Vector2 currentPos, Vector2 lastPos)
    {
        return (currentPos - lastPos).magnitude * Time.deltaTime;
    }
}
