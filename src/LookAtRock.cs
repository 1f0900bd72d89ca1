/*
 * Drives a secondary camera on this object that turns toward a target transform. EnableCamera
 * records the target and, if this camera is off, switches rendering and audio listening from the
 * main camera to this one and starts an optional FollowPath. DisableCamera reverses the swap,
 * clears the target and lets the player move again.
 */
using UnityEngine;

public class LookAtRock : CalletorBehaviour
{
    Transform mRockTransform;
    Transform mCameraTransform;
    Camera mCamera;
    AudioListener mMainCameraListener;
    AudioListener mCameraListener;
    FollowPath mFollowPath;
    bool mIsCameraEnabled;
    Quaternion mPreviousRotation;

    public Camera Camera
    {
        get { return mCamera;  }
    }

    /// <summary>
    /// Lets another transform be rotated instead of this object's own.
    /// </summary>
    public Transform CameraTransform
    {
        set { mCameraTransform = value; }
    }

	protected override void Awake()
	{
		base.Awake();

        mCameraTransform = this.gameObject.transform;
        mCamera = this.gameObject.camera;
        mCameraListener = GetComponent<AudioListener>();
        mMainCameraListener = Camera.main.GetComponent<AudioListener>();
        mFollowPath = GetComponent<FollowPath>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (mCameraTransform == null
            || mRockTransform == null
            || !mCamera.enabled)
        {
            return;
        }

        // Rotation eases toward the target: LookAt computes the full turn, then Lerp keeps only
        // the fraction Time.deltaTime of it, about 1.7% per frame at 60 fps.
        mPreviousRotation = mCameraTransform.rotation;
        mCameraTransform.LookAt(mRockTransform.position);
        Quaternion newRotation = mCameraTransform.rotation;
        mCameraTransform.rotation = Quaternion.Lerp(mPreviousRotation, newRotation, Time.deltaTime);
    }

    public void EnableCamera(Transform lookAt)
    {
        mRockTransform = lookAt;

        // An already enabled camera only gets the new target, so repeated calls retarget it
        // without redoing the swap.
        if (mCamera.enabled)
        {
            return;
        }

        mIsCameraEnabled = true;

        CameraManager.MainCamera.enabled = false;
        mMainCameraListener.enabled = false;

        mCameraListener.enabled = true;
        mCamera.enabled = true;

        if (mFollowPath == null)
        {
            return;
        }

        mFollowPath.InitialiseFollowPath();
    }

    public void DisableCamera()
    {
       if (!mCamera.enabled)
       {
            return;
       }
       
       // The main camera is turned back on here.
       CameraManager.MainCamera.enabled = true;
       mMainCameraListener.enabled = true;

       mCameraListener.enabled = false;
       mRockTransform = null;
       mCamera.enabled = false;

        PlayerManager.Get().PlayerBehavior.SetBehaviorMove(true);

       mIsCameraEnabled = false;
    }
}
