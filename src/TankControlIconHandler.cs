/*
 * While a long touch that began on this object's collider is held, sets the shared
 * ControlSystem.IsControlIconPressed flag. OnDestroy clears the flag and unsubscribes.
 */
using UnityEngine;

public class TankControlIconHandler : CalletorBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        InputManager.Get().LongTouch.LongTouchStart += HandleLongTouchStart;
        InputManager.Get().LongTouch.LongTouchEnd += HandleLongTouchEnd;
	}

    private void HandleLongTouchEnd(object sender, LongTouchEventArgs e)
    {
        // This clears on every long-touch end, wherever the touch began.
        ControlSystem.IsControlIconPressed = false;
    }

    private void OnDestroy()
    {
        ControlSystem.IsControlIconPressed = false;

        InputManager.Get().LongTouch.LongTouchStart -= HandleLongTouchStart;
        InputManager.Get().LongTouch.LongTouchEnd -= HandleLongTouchEnd;
    }

    private void HandleLongTouchStart(object sender, GestureEventArgs e)
    {
        RaycastHit hitInfo;
        // The ray comes from the UI camera, and only the nearest hit counts, so a collider in
        // front blocks this icon.
        Ray ray = CameraManager.Get().UICamera.ScreenPointToRay(e.Position);
        if (!Physics.Raycast(ray, out hitInfo))
        {
            return;
        }

        if (hitInfo.collider.gameObject != gameObject)
        {
            return;
        }
        else
        {
            ControlSystem.IsControlIconPressed = true;
        }
    }
}
