/*
 * A pin that stays put until struck: a hit by the ball turns its physics on and pushes it with the
 * ball's velocity, while a hit by another pin or a dino only turns physics on. KnockedDown is set
 * from outside, and OnCubeFall passes the fall on to the parent BowlingHandler.
 */
using UnityEngine;

public class BowlingCube : CalletorBehaviour
{
    private Vector3 mInitialPos;
    private Quaternion mInitialRotation;
    private bool _knockedDown;
    private BowlingHandler mHandler;
    

    public bool KnockedDown { get { return _knockedDown; } set { _knockedDown = value; } }

    void Start()
    {
        mInitialPos = transform.position;
        mInitialRotation = transform.rotation;
        mHandler = GetComponentInParent<BowlingHandler>();
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject colliderGO = collision.collider.gameObject;
        Rigidbody rig = rigidbody;
        
        BowlingBall bowlingBall = colliderGO.GetComponent<BowlingBall>();
        if (bowlingBall != null)
        {
            rig.isKinematic = false;
            rig.freezeRotation = false;
            rig.useGravity = true;
            // The force added is the ball's current velocity vector as is, so a faster ball gives
            // a harder push.
            rig.AddForce(colliderGO.rigidbody.velocity);
            return;
        }

        BowlingCube bowlingCube = colliderGO.GetComponent<BowlingCube>();
        DinoBehavior dino = colliderGO.GetComponent<DinoBehavior>();
        if (bowlingCube != null || dino!=null)
        {
            rig.isKinematic = false;
            rig.freezeRotation = false;
            rig.useGravity = true;
            return;
        }
    }

    public void OnCubeFall()
    {
        mHandler.OnHitWithCube();
    }

    /// <summary>
    /// Restores the pose captured in Start and clears KnockedDown so the handler counts this pin as
    /// standing again.
    /// </summary>
    public void ResetPosition()
    {
        Rigidbody rig = rigidbody;
        rig.freezeRotation = true;
        rig.useGravity = true;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        Transform trans = transform;
        trans.position = mInitialPos;
        trans.rotation = mInitialRotation;
        _knockedDown = false;
    }

}
