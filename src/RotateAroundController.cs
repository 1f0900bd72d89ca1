/*
 * Orbits the camera around the player with horizontal touch drags and raises or lowers it with
 * vertical drags. TurnOn subscribes stroke handlers that store the touch position, and TurnOff
 * removes them. Update turns the change since the previous frame into yaw and height, then keeps
 * the camera in front of walkable geometry. Update does nothing unless CameraManager reports
 * RotateAround mode.
 */
using UnityEngine;

[System.Serializable]
public class RotateAroundController : CameraParameters
{
    Vector3 CameraOffset = new Vector3(0.0f, 5.0f, -7.0f);
    Vector3 LookAtOffset = new Vector3(0.0f, 0.75f, 0.0f);
    public float SafetyZone = 0.15f;
    public float Smoothing = 0.8f;
    float xSpeed = 10f;
    float xAngle;

    // pedestal
    bool IsPedestalActive = true;
    float yOffcet = 0.0f;
    float ySpeed = 1f;
    float MinYOffcet = 1.0f;
    float MaxYOffcet = 4.0f;

    Transform mTarget;

    Vector2 mCurrentTouchPos;
    Vector2 mLastTouchUpdatePos;

    bool mIsInit = false;

    public bool IsInitialized { get { return mIsInit; } }

    public void Initialise(Camera camera, GameObject player)
    {
        mTarget = player.transform;
        m_camera = camera;

        xAngle = m_camera.transform.eulerAngles.y;

        mLastTouchUpdatePos = mCurrentTouchPos = Vector2.zero;

        mIsInit = true;
    }

    public override void Update()
    {
        base.Update();

        if (m_camera == null || mTarget == null)
            return;

        if (CameraManager.Get().GetCameraMode() != CameraMode.RotateAround)
            return;

        // This is zero whenever no stroke is active, because stroke start and stroke end set both
        // positions equal.
        Vector2 diffTouchMin = mLastTouchUpdatePos - mCurrentTouchPos;

        float angle = xAngle;
        // Drags of more than a quarter screen width in one frame are divided by four. On a
        // 1280-wide screen, a 400-pixel jump at xSpeed 10 and deltaTime 0.02 turns -20 degrees
        // instead of -80.
        if (diffTouchMin.x > Screen.width / 4f)
        {
            angle += -xSpeed * (diffTouchMin.x / 4) * Time.deltaTime;
        }
        else if(diffTouchMin.x == float.Epsilon)
        {
            diffTouchMin.x = 0;
        }
        else
        {
            angle += -xSpeed * diffTouchMin.x * Time.deltaTime;
        }

        // pedestal
        if (IsPedestalActive)
        {
            // Vertical drag moves the offset height within 1..4, so the starting height of 5 is
            // clamped to 4 on the first frame this runs.
            CameraOffset.y += diffTouchMin.y * Time.deltaTime * ySpeed;
            CameraOffset.y = Mathf.Clamp(CameraOffset.y, MinYOffcet, MaxYOffcet);
        }

        Quaternion rotation = Quaternion.Euler(0, angle, 0);

        Vector3 position = rotation * CameraOffset + mTarget.position;

        Vector3 safePos;
        // safePos is the unblocked orbit point when nothing is hit and the pulled-in point
        // otherwise.
        IdealPosCollision(mTarget.position, position, SafetyZone, NavigationManager.Get.LayerMaskWalkable, out safePos);

        xAngle = angle;

        // Smoothing 0.8 moves the camera 80% of the remaining way each frame, whatever the frame
        // rate.
        m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, safePos, Smoothing);
        m_camera.transform.LookAt(mTarget.position + LookAtOffset);


        // Storing the current position makes the next frame's difference cover only new movement.
        mLastTouchUpdatePos = mCurrentTouchPos;
    }

    /// <summary>
    /// Each call adds another subscription, so calls must be balanced with TurnOff.
    /// </summary>
    public void TurnOn()
    {
        InputManager.Get().Stroke.StrokeStart += HandleStrokeStart;
        InputManager.Get().Stroke.StrokeProgress += HandleStrokeProgress;
        InputManager.Get().Stroke.StrokeEnd += HandleStrokeEnd;
    }

    public void TurnOff()
    {
        InputManager.Get().Stroke.StrokeStart -= HandleStrokeStart;
        InputManager.Get().Stroke.StrokeProgress -= HandleStrokeProgress;
        InputManager.Get().Stroke.StrokeEnd -= HandleStrokeEnd;
    }

    void HandleStrokeStart(object sender, GestureEventArgs e)
    {
        mCurrentTouchPos    = e.Position;
        mLastTouchUpdatePos = e.Position;
    }

    void HandleStrokeProgress(object sender, GestureEventArgs e)
    {
        mCurrentTouchPos = e.Position;
    }

    void HandleStrokeEnd(object sender, GestureEventArgs e)
    {
        mLastTouchUpdatePos = mCurrentTouchPos = Vector2.zero;
    }
}
