/*
 * Moves the camera to the MenuManager object's position once on Initialise. After that, Update
 * only records the camera position.
 */
using UnityEngine;

[System.Serializable]
public class GUICameraController : CameraParameters
{
    public Vector3 LookAtOffet;

    Transform mTarget;

    public void Initialise(Camera camera, GameObject player)
    {
        m_camera = camera;
        mTarget = MenuManager.Get.transform;

        m_camera.transform.position = mTarget.position;
    }

    public override void Update()
    {
        base.Update();
    }
}
