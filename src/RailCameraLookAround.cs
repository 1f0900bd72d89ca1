using UnityEngine;

public class RailCameraLookAround : CalletorBehaviour
{

    #region Variables/Properties
    public float X_Rotation_Range = 7f;
    public float Y_Rotation_Range = 8f;
    public float LookSpeed = 2f;
    public Vector3 TargetOffset = Vector3.zero;

    private float mRotationX;
    private float mRotationY;
    private bool bInput;
    private Vector2 mTouchPosition = Vector2.zero;
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Subscribes to stroke gestures for the whole lifetime of the object, not only while it is
    /// enabled.
    /// </summary>
    void Start()
    {
        Register();
    }
    void OnDestroy()
    {
        UnRegister();
    }
    public void CamUpdate()
    {
        if (bInput)
        {

            // Maps the touch from screen space to -1..1 around the centre, scaled by LookSpeed.
            // With a width of 1000 and LookSpeed 2, x = 750 gives (−1000 + 1500) / 1000 × 2 = 1.0.
            float RawX = (-Screen.width + mTouchPosition.x * 2) * (1f / Screen.width) * LookSpeed;  //Track the X as the user drags the Thumbstick
            RawX = Mathf.Clamp(RawX, -1f, 1f);

            float RawY = (mTouchPosition.y * 2 - Screen.height) * (1f / Screen.height) * LookSpeed;  //Track the Y as the user drags the Thumbstick
            RawY = Mathf.Clamp(RawY, -1f, 1f);
            RawY = -1.0f * RawY;														            //Invert the Y axis, makes for more "Realistic" rotation

            // Horizontal drag turns about the Y axis and vertical drag about X, so each raw axis
            // feeds the other rotation.
            mRotationY += RawX * Y_Rotation_Range * Time.deltaTime; 	                    //Apply the Y controls
            mRotationX += RawY * X_Rotation_Range * Time.deltaTime; 	                    //Apply the X controls

            mRotationY = Mathf.Clamp(mRotationY, -Y_Rotation_Range, Y_Rotation_Range);	    //Clamp the Y range to prevent it "Going round and round"
            mRotationX = Mathf.Clamp(mRotationX, -X_Rotation_Range, X_Rotation_Range);	    // Clamp the X range to make it feel more real
        }
        else
        {
            // Lerping with Time.deltaTime as the factor eases the look back towards centre at a
            // rate that depends on frame time and never quite reaches zero.
            mRotationY = Mathf.Lerp(mRotationY, 0, Time.deltaTime);                         // Lerp it back to 0
            mRotationX = Mathf.Lerp(mRotationX, 0, Time.deltaTime);                         // Lerp it back to 0
        }
        // Rotation is local, so the offset is applied on top of whatever the parent rail transform
        // is doing.
        transform.localEulerAngles = new Vector3(mRotationX, mRotationY, 0); 		        //We don't care about the Z so it is set to 0
        // The rail camera looks from this object's position towards a point 10 units ahead along
        // its forward axis.
        CameraManager.Get().TheRailCamera.SetFromPosition(transform.position);
        CameraManager.Get().TheRailCamera.SetToPosition(transform.position + (transform.forward * 10.0f));
    }

    #endregion
    #region Public
    public void Register()
    {
        InputManager.Get().Stroke.StrokeStart += new StrokeGesture.StrokeStartHandler(HandleStrokeStart);
        InputManager.Get().Stroke.StrokeProgress += new StrokeGesture.StrokeProgressHandler(HandleStrokeProgress);
        InputManager.Get().Stroke.StrokeEnd += new StrokeGesture.StrokeEndHandler(HandleStrokeEnd);
    }
    public void UnRegister()
    {
        // Removing a newly created delegate works because delegate equality compares target and
        // method.
        InputManager.Get().Stroke.StrokeStart -= new StrokeGesture.StrokeStartHandler(HandleStrokeStart);
        InputManager.Get().Stroke.StrokeProgress -= new StrokeGesture.StrokeProgressHandler(HandleStrokeProgress);
        InputManager.Get().Stroke.StrokeEnd -= new StrokeGesture.StrokeEndHandler(HandleStrokeEnd);

    }
    #endregion
    #region Private

    private void HandleStrokeStart(object sender, GestureEventArgs e)
    {
        bInput = true;
        mTouchPosition = e.Position;
    }
    private void HandleStrokeProgress(object sender, GestureEventArgs e)
    {
        mTouchPosition = e.Position;
    }
    private void HandleStrokeEnd(object sender, GestureEventArgs e)
    {
        bInput = false;
    }
    #endregion
}
