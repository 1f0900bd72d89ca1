/*
 * When the ball enters this trigger it spawns a splash effect and marks the splash active on the
 * ball's handler, which pauses its countdown. After mSplashDuration seconds it clears that flag
 * and calls ResetBowling.
 */
using UnityEngine;

public class BowlingWaterTrigger : CalletorBehaviour
{
    public Transform BallSplash;
    public float mSplashDuration = 1.5f;
    private bool mSplashActive;
    private float fTimer;
    private BowlingHandler mHandler;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {

    }

    void Update()
    {
        if (mSplashActive)
        {
            fTimer += Time.deltaTime;
            // With the default 1.5 seconds the reset lands 1.5 seconds after the ball hit the
            // water; the handler reference is dropped so a later splash must set it again.
            if (fTimer >= mSplashDuration)
            {
                fTimer = 0;
                mSplashActive = false;
                if (mHandler != null)
                {
                    mHandler.SplashActive = mSplashActive;
                    mHandler.ResetBowling();
                    mHandler = null;
                }
            }

        }
    }

    void OnTriggerEnter(Collider other)
    {
        BowlingBall otherBowlingBall = other.GetComponent<BowlingBall>();
        if (otherBowlingBall == null) { return; }

        if (BallSplash != null)
        {
            Instantiate(BallSplash, other.transform.position, Quaternion.identity);
        }
        
        mSplashActive = true;

        if (otherBowlingBall.MyBowlingHandler != null)
        {
            mHandler = otherBowlingBall.MyBowlingHandler;
            mHandler.SplashActive = mSplashActive;
        }
    }
}
