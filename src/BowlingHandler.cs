/*
 * Runs one bowling lane: Bowling starts a countdown and records whether all pins were standing,
 * and when the countdown reaches CountdownTime, or a water splash ends, ResetBowling puts the ball
 * and player back and replays the lava ball. Pins are reset and a new random formation shown only
 * once every pin is down, at which point Strike is set for BowlingBall to count. Update holds the
 * countdown while SplashActive is set so the water trigger owns that reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class BowlingHandler : CalletorBehaviour
{
    LookAtRock _camera;
    private BowlingCube[] mBowlingCubes;
    private BowlingBall mBowlingBall;
    private bool _startCounting;
    private float _finalCountdown;
    public float CountdownTime = 15;
    private Transform _spawnposition;
    public GameObject FormationsGameObject;
    private LavaBowlingBallAnimationHandler _lavaBowlingBallHandler;
    public GameObject mVolcanoEruption;
    public bool Strike;
    public bool SplashActive;
    private bool mIsStrikePossible;
    private List<GameObject> _formations = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        _lavaBowlingBallHandler = GetComponentInChildren<LavaBowlingBallAnimationHandler>();
    }

    void Start()
    {
        mBowlingCubes = GetComponentsInChildren<BowlingCube>();
        mBowlingBall = GetComponentInChildren<BowlingBall>();
        _camera = GetComponentInChildren<LookAtRock>();
        _camera.DisableCamera();
        _spawnposition = FindChildContains("RespawnPosition").transform;

        Transform[] allTransforms = FormationsGameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in allTransforms)
        {
            // GetComponentsInChildren also returns the root and deeper descendants, so only direct
            // children of the formations object count as formations.
            if (t.parent != FormationsGameObject.transform) { continue; }
            _formations.Add(t.gameObject);
        }
        ShowRandomFormation();
    }

    private void ShowRandomFormation()
    {
        // The integer overload excludes the upper bound, so with three formations random is 0, 1
        // or 2 and exactly one is enabled; with none the loop does nothing.
        int random = Random.Range(0, _formations.Count);

        for (int i = 0; i < _formations.Count; i++)
        {
            if (random == i) { _formations[i].gameObject.SetActive(true); }
            else { _formations[i].gameObject.SetActive(false); }
        }
    }

    void Update()
    {
        if (!_startCounting) { return; }

        if (SplashActive) { return; }

        // Checked before adding time, so with CountdownTime 15 the reset happens on the first
        // frame after 15 seconds have passed; ResetBall then clears the flag and timer.
        if (_finalCountdown >= CountdownTime)
        {
            ResetBowling();
            return;
        }

        _finalCountdown += Time.deltaTime;
    }

    public void Bowling()
    {
        _startCounting = true;
        mIsStrikePossible = CanAchiveStrike();
    }

    public void ResetBowling()
    {
        ResetBall();
        ResetPins();
        SplashActive = false;
    }

    private void ResetBall()
    {
        _finalCountdown = 0f;
        _startCounting = false;

        mBowlingBall.ResetPosition();

        DinoBehavior player = PlayerManager.Get().PlayerBehavior;
        player.WarpNavMeshAgentPosition(_spawnposition.position);
        // After the warp the player is turned to face the ball from the respawn point.
        Vector3 direction = mBowlingBall.transform.position - player.transform.position;
        player.SetRotation(Quaternion.LookRotation(direction, Vector3.up));

        _lavaBowlingBallHandler.SpawnLavaBall();
        if (mVolcanoEruption != null)
        {
            Instantiate(mVolcanoEruption);
        }
        _camera.DisableCamera();
    }

    private void ResetPins()
    {
        //If any cube is still standing, keep the pins as they are
        foreach (BowlingCube cube in mBowlingCubes)
        {
            if (!cube.KnockedDown) { return; }
        }
        
        //Then reset
        foreach (BowlingCube cube in mBowlingCubes)
        {
            cube.ResetPosition();
        }
        ShowRandomFormation();
        // Set only when the last shot began with all pins up and cleared them all; BowlingBall reads
        // and clears it.
        Strike = mIsStrikePossible;
    }

    void OnTriggerEnter(Collider other)
    {
        BowlingBall otherBowlingBall = other.GetComponent<BowlingBall>();
        if (otherBowlingBall == null) { return; }

        // The follow camera is attached only if it is not already on, so re-entering the trigger
        // does not restart it.
        if (_camera.camera.enabled) { return; }
        _camera.EnableCamera(mBowlingBall.transform);
    }

    public void OnHitWithCube()
    {
        foreach (BowlingCube cube in mBowlingCubes)
        {
            if (!cube.KnockedDown)
            {
                return;
            }
        }

        // Only a shot that started with every pin standing shows the strike message.
        if (mIsStrikePossible)
            BowlingMessageHandler.Get.ShowStrikeMessage();
        
        return;
    }

    private bool CanAchiveStrike()
    {
        foreach (BowlingCube cube in mBowlingCubes)
        {
            if (cube.KnockedDown)
            {
                return false;
            }
        }
        return true;
    }
}
