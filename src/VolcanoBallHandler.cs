/*
 * Keeps a ball parked at its start position until a dinosaur hits it, then launches it with
 * physics. ResetPosition hides it, zeroes its motion and switches off gravity and rotation, and
 * Update counts one second before showing it again. A collision with an object carrying
 * DinoBehavior records a storybook screenshot, restores physics, pushes the ball along that
 * object's navigation velocity and plays impact audio.
 */
using UnityEngine;
using System.Collections.Generic;

public class VolcanoBallHandler : CalletorBehaviour {

    Vector3 _initialPos;
    Rigidbody _rigidBody;
    float _currentWaitUntil;
    bool _isRespawning;
    Renderer _ballRenderer;
    Collider _ballCollider;

    /// <summary>
    /// Multiplies the hitter's velocity into the launch force.
    /// </summary>
    readonly float _force = 500000f;
    readonly float _waitUntilTime = 1f;

	protected override void Awake()
	{
		base.Awake();

        _initialPos = transform.position;
        _rigidBody = rigidbody;
        _ballRenderer = gameObject.renderer;
        _ballCollider = collider;
    }
    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

        if (!_isRespawning)
        {
            return;
        }

        _currentWaitUntil += Time.deltaTime;

        // Frame time accumulates, so at 60 fps the ball reappears after about 60 frames, and the
        // timer then restarts at zero.
        if (_currentWaitUntil >= _waitUntilTime)
        {
            Show(true);

            _currentWaitUntil = 0.0f;
        }
    }

    public void ResetPosition()
    {
        Show(false);

        _rigidBody.velocity = Vector3.zero;
        _rigidBody.angularVelocity = Vector3.zero;
        // Frozen rotation and no gravity keep the reset ball still at its start until it is hit.
        _rigidBody.freezeRotation = true;
        _rigidBody.useGravity = false;

        transform.position = _initialPos;
    }

    void Show(bool enabled)
    {
        _ballRenderer.enabled = enabled;
        _ballCollider.enabled = enabled;

        // Hiding the ball starts the respawn timer and showing it stops the timer.
        _isRespawning = !enabled;
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject go = collision.gameObject;

        var dinoBehaviour = go.GetComponent<DinoBehavior>();

        if (dinoBehaviour == null)
        {
            return;
        }

        var screenshotEntries = new List<Transform>();

        var storyBookMetaData = new StorybookEntryMetaData();

        var extraInfo = "Caused an eruption/fired boulder";
        storyBookMetaData.StorybookEvent = eStorybookEvent.eInteract;
        storyBookMetaData.StorybookItem = eInteractionType.eEruption;
        StorybookManager.Get.TakeScreenShot(extraInfo, 0f, screenshotEntries, storyBookMetaData);

        var behavior = dinoBehaviour.GetComponent<DinoNavigationHandler>();

        _rigidBody.freezeRotation = false;
        _rigidBody.useGravity = true;
        _rigidBody.AddForce(behavior.GetVelocity() * _force);

        MasterAudio.PlaySound3DFollowTransform("ImpactRockRockHard", transform);

        MusicManager.Get().PlaySting();
    }
}
