/*
 * Coordinates a catapult, its ball and a close-up camera. When the ball enters this trigger, a
 * storybook screenshot is taken, and three seconds later the catapult turns to a random angle and
 * fires a lava ball with the camera watching it. After the animation it increments an achievement
 * and resets. Independently, while the ball's local height is at most 20 and no animation runs,
 * Update shows the ball through the close-up camera for ten seconds and then resets. Resetting
 * restores the catapult's rotation, the ball and the cameras, and warps the player to the spawn
 * position.
 */
using UnityEngine;
using System.Collections;

public class VolcanoCatapultHandler : CalletorBehaviour
{    
    Animation _animation;
    Quaternion _initialRotation;
    LookAtRock _volcanoCamera;
    VolcanoBallHandler _ball;
    Transform _volcanoTransform;
    bool _animationIsPlaying;

    public Transform PlayerSpawnTransform;
    public Transform LavaBall;

    /// <summary>
    /// Keeps the divisor in PlayVolcanoAnimation at least 1.
    /// </summary>
    [Range(1, 5)]
    public int RandomPosition = 1;

    public LavaFossilsHandler LavaFossilHandler;

    float _currentNormalBallCameraTime = 0.0f;
    readonly float _normalBallCameraTime = 10.0f;

    bool _isNormalBallBeingRendered;

    protected override void Awake()
    {
        base.Awake();

        DebugUtils.LogMessage(MessageFilter.Game, "VolcanoCatapultHandler:Awake");

        _volcanoTransform = this.FindChildContains("Catapult").transform;

        _animation = GetComponentInChildren<Animation>();
        _initialRotation = _volcanoTransform.localRotation;
        _volcanoCamera = GetComponentInChildren<LookAtRock>();
        _ball = GetComponentInChildren<VolcanoBallHandler>();
    }

    // Use this for initialization
    void Start()
    {
        // Hands rendering to the main camera at start, and DisableCamera does nothing if the
        // close-up camera is already off.
        _volcanoCamera.DisableCamera();

        LavaBall.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        Transform t = _ball.transform;
        float y = t.localPosition.y;

        // Only local heights of 20 or less start or advance the ball close-up.
        if (y > 20f) return;

        if (_animationIsPlaying)
        {
            return;
        }

        if (_isNormalBallBeingRendered)
        {
            _currentNormalBallCameraTime += Time.deltaTime;

            if (_currentNormalBallCameraTime > _normalBallCameraTime)
            {
                ResetVolcanoCatapult();

                _isNormalBallBeingRendered = false;
            }

            return;
        }

        _isNormalBallBeingRendered = true;

        _volcanoCamera.EnableCamera(t);
    }

    void PlayVolcanoAnimation()
    {
        _volcanoCamera.EnableCamera(LavaBall.transform);

        LavaBall.gameObject.SetActive(true);

        // A RandomPosition of 4 gives 90-degree steps and a draw from 0 to 3, so the angle is 0,
        // 90, 180 or 270, while a value of 1 always gives 0.
        var minAngle = 360f / RandomPosition;
        var rand = UnityEngine.Random.Range(0, RandomPosition);
        var increment = rand * minAngle;

        // Rotate is relative, and ResetVolcanoCatapult restores the initial rotation so turns do
        // not accumulate.
        _volcanoTransform.Rotate(new Vector3(0f, increment, 0f));

        _animationIsPlaying = true;
        _animation.Play();

        _isNormalBallBeingRendered = false;

        MasterAudio.PlaySound3DFollowTransform("VolcanoRockLaunch", transform);
        CameraManager.MainCamera.enabled = false;
        StartCoroutine("WaitUntilAnimationIsFinished");
    }

    IEnumerator WaitUntilAnimationIsFinished()
    {
        // The do-while yields a frame before the first isPlaying check.
        do
        {
            yield return null;

        } while (_animation.isPlaying);

        PlayAfterVolcanoCatapultAnimation();
    }

    void PlayAfterVolcanoCatapultAnimation()
    {
        AchievementManager.Get.IncrementInteractionAchievement("eVolcanoLook", 1);

        ResetVolcanoCatapult();
    }

    void ResetVolcanoCatapult()
    {
        _currentNormalBallCameraTime = 0.0f;

        _volcanoTransform.localRotation = _initialRotation;
        _animationIsPlaying = false;
        _volcanoCamera.DisableCamera();
        _ball.ResetPosition();

        LavaBall.gameObject.SetActive(false);
        PlayerManager.Get().PlayerBehavior.WarpNavMeshAgentPosition(PlayerSpawnTransform.position);
        CameraManager.MainCamera.enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        VolcanoBallHandler ball = other.GetComponent<VolcanoBallHandler>();

        if (ball == null)
        {
            return;
        }

        var screenshotEntries = new System.Collections.Generic.List<Transform>();

        var storyBookMetaData = new StorybookEntryMetaData();

        var extraInfo = "Caused an eruption/fired boulder";
        storyBookMetaData.StorybookEvent = eStorybookEvent.eInteract;
        storyBookMetaData.StorybookItem = eInteractionType.eBoulderBall;
        StorybookManager.Get.TakeScreenShot(extraInfo, 0f, screenshotEntries, storyBookMetaData);

        // Invoked by method name after three seconds, so renaming PlayVolcanoAnimation breaks this
        // call.
        Invoke("PlayVolcanoAnimation", 3.0f);

        MasterAudio.PlaySound3DFollowTransform("VolcanoRockImpactCrater", transform, 1f, null, 0.75f);

    }
}
