/*
 * Captures a camera's field of view, position and rotation when constructed, and SetCam writes
 * them back onto a camera. The parameterless constructor leaves all three at default values.
 */
using UnityEngine;

internal class CameraCache
{
    float mFOV;
    Vector3 mPosition;
    Quaternion mRotation;

    public CameraCache() { }
    public CameraCache(Camera xCam)
    {
        mFOV = xCam.fieldOfView;
        mPosition = xCam.transform.position;
        mRotation = xCam.transform.rotation;
    }

    public void SetCam(ref Camera xCam)
    {
        xCam.fieldOfView = mFOV;
        xCam.transform.position = mPosition;
        xCam.transform.rotation = mRotation;
    }

    
}
