/*
 * A ball that sits with rotation frozen and no gravity until a dino touches it. On that touch it
 * is pushed along the dino's navigation velocity scaled by mForce, and its BowlingHandler is told
 * a shot began. IsShootAvailable gates shots: a shot clears it, Update restores it after waitUntil
 * seconds, and ResetPosition restores it at once. After a shot the menus are hidden and control is
 * locked until the object is enabled again.
 */
using UnityEngine;

public class BowlingBall : CalletorBehaviour
{
    private Vector3 mInitialPos;
    private Quaternion mInitialOrientation;
    private Rigidbody mRigidBody;
    private BowlingHandler _bowlingHandler;
    private float currentWaitUntil;
    private readonly float mForce = 2000000.0f;
    private float waitUntil = 2.0f;
    public bool IsShootAvailable = true;

    public BowlingHandler MyBowlingHandler { get { return _bowlingHandler; } }

    void Start()
    {
        mInitialPos = transform.position;
        mInitialOrientation = transform.rotation;
        mRigidBody = rigidbody;
        _bowlingHandler = GetComponentInParent<BowlingHandler>();
    }

    void Update()
    {
        // While a shot is available there is nothing to time; otherwise currentWaitUntil counts up
        // to waitUntil, so with 2 seconds the next shot opens about two seconds after this one.
        if (IsShootAvailable) { return; }

        currentWaitUntil += Time.deltaTime;
        if (currentWaitUntil >= waitUntil)
        {
            IsShootAvailable = true;
            currentWaitUntil = 0.0f;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject temp = collision.gameObject;
        DinoBehavior dino = temp.GetComponent<DinoBehavior>();
        if (dino == null) { return; }
        var nav = dino.GetComponent<DinoNavigationHandler>();

        // The dino check comes first, so other contacts return before any shot logic, and a touch
        // inside the lock window is ignored.
        if (!IsShootAvailable) { return; }

        _bowlingHandler.Bowling();
        mRigidBody.freezeRotation = false;
        mRigidBody.useGravity = true;
        DebugUtils.Log(nav.GetVelocity() * mForce);
        mRigidBody.AddForce(nav.GetVelocity() * mForce);
        IsShootAvailable = false;

        StoryEvent story = GetComponent<StoryEvent>();
        if (story != null)
        {
            story.OnTrigger();
        }

        AchievementManager.Get.IncrementInteractionAchievement("eBoulderBall", 1);

		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.None);
		ControlSystem.IsControlLocked = true;
    }

    public void ResetPosition()
    {
        transform.position = mInitialPos;
        transform.rotation = mInitialOrientation;

        mRigidBody.velocity = Vector3.zero;
        mRigidBody.angularVelocity = Vector3.zero;
        mRigidBody.freezeRotation = true;
        mRigidBody.useGravity = false;
        IsShootAvailable = true;
    }

    public void ResetBowlingGame()
    {
        _bowlingHandler.ResetBowling();
    }

	void OnEnable() 
	{
        // OnEnable can run before Start on first activation, when the handler is still unset, so
        // this block only runs on later enables.
        if (_bowlingHandler != null)
        {
            MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
            ControlSystem.IsControlLocked = false;

            // Strike is set by ResetPins when one shot cleared every pin; it is counted once and then
            // cleared.
            if (_bowlingHandler.Strike)
            {
                AchievementManager.Get.IncrementInteractionAchievement("eStrike", 1);
                _bowlingHandler.Strike = false;
            }
        }
	}
}
