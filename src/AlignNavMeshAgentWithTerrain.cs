/*
 * Keeps an agent's model on the walkable ground and tilted with it in each LateUpdate, and sets
 * the heading itself instead of letting the NavMeshAgent do it. A downward raycast supplies the
 * ground normal and contact point. Rotate reads the heading from the DinoNavigationHandler on the
 * parent and, through Orientate or OrientateNow, combines a terrain-tilt rotation with a look
 * rotation. mPreviousDirection holds the last applied heading, so the player's facing can be
 * restored after paddock mode zeroes the rotation.
 */
using UnityEngine;

public class AlignNavMeshAgentWithTerrain: CalletorBehaviour {
	
    DinoNavigationHandler mDinoNavigationHandler;
    DinoBehavior mDinoBehaviour;
    UILabel xAngularSpeedUI;
    UILabel xSpeedUI;

    readonly float mStaticAngularSpeed = 90f;
    public float mMoveAngularSpeed = 5f;

    //Layermask to use just the mask the player can interact and is walkable
    int mLayerMask;
    public Vector3 mPreviousDirection;
    bool _isResetRotation = false;
    
    Vector3 _normalVector;

    /// <summary>
    /// Control points read by Lerp_ThruTurningGraph through iTween.PointOnPath; only the y of the
    /// resulting point is used, as a multiplier.
    /// </summary>
    Vector3[]  TurningGraph =   { 
                                    new Vector3(0f, 1f),
                                    new Vector3(0.05f,0.06f),
                                    new Vector3(0.15f, 0.05f),
                                    new Vector3(1f, 0f)
                                };
	
    //---------------------------------------------------------------
    // AlignNavMeshAgentWithTerrain Unity Framework Methods
    //---------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();
        {
            GameObject lGameObject = GameObject.Find("AngularSpeed");
            if (lGameObject != null)
            {
                xAngularSpeedUI = lGameObject.GetComponent<UILabel>();
            }
        }
        {
            GameObject lGameObject = GameObject.Find("TargetSpeed");
            if (lGameObject != null)
            {
                xSpeedUI = lGameObject.GetComponent<UILabel>();
            }
        }

        mLayerMask = NavigationManager.Get.LayerMaskWalkable;
    }


    void Start()
    {
        mDinoBehaviour = gameObject.GetComponentInParent<DinoBehavior>();
        mDinoNavigationHandler = transform.parent.GetComponent<DinoNavigationHandler>();
        
        if (mDinoNavigationHandler == null)
            return;

        // Turned off so the agent does not overwrite the rotation that Rotate sets in each
        // LateUpdate.
        mDinoNavigationHandler.GetNavMeshAgent().updateRotation = false;
    }

    void LateUpdate()
    {
        RaycastHit lHit;
        // The ray starts 1 unit above the pivot and is 10 units long, so it finds ground up to 9
        // units below the pivot. With no hit, position and rotation are left unchanged this frame.
        Vector3 lStart = transform.position + new Vector3(0f, 1f, 0f);

        if (Physics.Raycast(lStart, Vector3.down, out lHit, 10f, mLayerMask))
        {
            // Stored before Rotate runs, because Orientate and OrientateNow read it for the tilt.
            _normalVector = lHit.normal;

            Rotate();

            RePosition(lHit.point);
        }
    }

    void RePosition(Vector3 point)
    {
        transform.position = point;
    }

    void Rotate()
    {
        Vector3 lTargetDirection = Vector3.zero;

        if (mDinoNavigationHandler != null)
            lTargetDirection = mDinoNavigationHandler.GetDirection();

        // The behaviour will be null if we are a background agent
        if (mDinoBehaviour == null)
            return;

        // Paddock handling applies only to the player's dino. While in Paddock play mode the
        // rotation is held at identity. On the first frame after leaving that mode the heading
        // snaps back to mPreviousDirection, which was not updated in the meantime.
        if (mDinoBehaviour.IsNPC == false)
        {
            // In paddock mode, rotation is reset
            if (GameManager.Get().CurrentPlayModeType == GameManager.PlayModeType.Paddock)
            {
                transform.rotation = Quaternion.Euler(Vector3.zero);
                _isResetRotation = true;
                return;
            }
            else
            {
                if (_isResetRotation == true)
                {
                    OrientateNow(mPreviousDirection);
                    _isResetRotation = false;
                    return;
                }
            }
        }

        // Don't rotate when we are standing still (unless we need to adjust rotation)
        if (mDinoBehaviour.GetSpeed() <= 0f && mDinoBehaviour.DeltaDirection == 0f)
            return;

        // A zero vector gives LookRotation no heading, so the current rotation is kept.
        if (lTargetDirection == Vector3.zero)
            return;
            
        Orientate(lTargetDirection);
    }

    public void OrientateNow(Vector3 velocity)
    {
        // Align to terrain before applying the velocity heading
        Quaternion lTargetTerrainRotation = Quaternion.FromToRotation(Vector3.up, _normalVector);
        Quaternion lXRot = lTargetTerrainRotation * Quaternion.LookRotation(velocity, Vector3.up);

        transform.rotation = lXRot;

        mPreviousDirection = velocity;

        if (mDinoBehaviour != null)
        {
            mDinoBehaviour.TargettingVecGizmo = velocity;
        }
    }

    private void Orientate(Vector3 velocity)
    {
        // Align to terrain before applying the velocity heading
        Quaternion lTargetTerrainRotation = Quaternion.FromToRotation(Vector3.up, _normalVector);
        Quaternion lXRot = lTargetTerrainRotation * Quaternion.LookRotation(velocity, Vector3.up);
        
        // Slerp closes part of the remaining gap each frame. With mMoveAngularSpeed 5 at 60 fps, t
        // is about 0.083, so roughly 8% of the remaining angle is covered per frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, lXRot, Time.deltaTime * mMoveAngularSpeed);

        mPreviousDirection = velocity;

        if (mDinoBehaviour != null)
        {
            mDinoBehaviour.TargettingVecGizmo = velocity;
        }
    }

    //---------------------------------------------------------------
    // AlignNavMeshAgentWithTerrain Math Utilities
    //---------------------------------------------------------------

    public float Lerp_Decelerate(float start, float end, float coeff)
    {
        
        // The two subtractions cancel, so finalLerp equals coeff and the result is
        // Mathf.Lerp(start, end, coeff).
        float coeffSquared = 1f - coeff;
        float finalLerp = 1f - coeffSquared;

        return Mathf.Lerp(start, end, finalLerp);
    }

    public float Lerp_ThruTurningGraph(float min, float max, float coeff)
    {
        // Coefficients outside 0 to 1 return the bounds directly. Inside that range, the y of the
        // curve through TurningGraph scales max, and min is added to the result.
        if (coeff > 1f)
            return max;

        if (coeff < 0f)
            return min;

        float lTurningMaxMultiplier = iTween.PointOnPath(TurningGraph, coeff).y;
        return (lTurningMaxMultiplier * max) + min;
    }
}
