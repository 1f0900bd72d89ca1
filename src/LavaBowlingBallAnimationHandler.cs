/*
 * Plays the respawn sequence between bowling shots: SpawnLavaBall hides the bowling ball, waits
 * _flyingTime seconds, plays the lava ball animation and hands the view to the CameraPosition
 * object with player control set to static. RockLanded starts a fade of the lava material's tint
 * alpha; when it reaches zero, DisableLavaBall restores the tint, gives back tank control and the
 * main camera, hides the lava ball and re-enables the bowling ball. SetActive shows or hides the
 * lava ball's renderer, obstacle, collider and particles and toggles the main camera the opposite
 * way.
 */
using UnityEngine;
using System.Collections;

public class LavaBowlingBallAnimationHandler : CalletorBehaviour
{
    private Material _lavaMaterial;
    private float _flyingTime;
    private Animation _animation;
    private Renderer _renderer;
    private bool _isFading;
	private float _fadingSpeed = .2f;
    private NavMeshObstacle _obstacle;
    public GameObject BowlingBall;
    private ParticleEmitter[] particles;
    private Color _initialColor;
    private Color _currentColor;
    public GameObject CameraPosition;
    private bool _trackingLavaBall;
    private Vector3 LaunchSoundPosition = new Vector3(0f, 0f, 0f);
    private bool _Initialised;

    protected override void Awake()
    {
        base.Awake();
        // Index 1 is the material whose _TintColor is faded; the starting tint is kept so each
        // spawn and each disable can restore it.
        _lavaMaterial = gameObject.renderer.materials[1];
        _animation = gameObject.animation;
        _renderer = gameObject.renderer;
        _obstacle = gameObject.GetComponent<NavMeshObstacle>();
        particles = GetComponentsInChildren<ParticleEmitter>();
        _initialColor = _lavaMaterial.GetColor("_TintColor");
        _currentColor = _initialColor;
        // Starts hidden, which also leaves the main camera enabled.
        SetActive(false);
    }

    void Start()
    {
        SetEmitters(false);
        _Initialised = true;
    }

    void Update()
    {
        if (!_isFading) { return; }

        if (_currentColor.a > 0.0f)
        {
            // At _fadingSpeed 0.2 an alpha of 1 takes about five seconds to reach zero; the last
            // step may push it slightly below zero before DisableLavaBall runs.
            _currentColor.a -= Time.deltaTime * _fadingSpeed;
            _lavaMaterial.SetColor("_TintColor", _currentColor);
        }
        else DisableLavaBall();
    }

    private void SetActive(bool enabled)
    {
        _renderer.enabled = enabled;
        _obstacle.enabled = enabled;
        collider.enabled = enabled;
        SetEmitters(enabled);
        CameraManager.MainCamera.enabled = !enabled;
    }

    private void SetEmitters(bool enabled)
    {
        DebugUtils.LogMessage(MessageFilter.Game, "LavaBowlingAnimationHandler: SetEmitters");
        foreach (ParticleEmitter _current in particles)
        {
            DebugUtils.LogMessage(MessageFilter.Game, _current.gameObject.name);
            _current.emit = enabled;
        }
    }

    public void SpawnLavaBall()
    {
        if (_animation == null) { return; }

        this.BowlingBall.SetActive(false);
        MasterAudio.StopAllOfSound("RockRollLoop");
        RockSFX.Get().LoopPlaying = false;
        StartCoroutine("WaitToSpawn");
    }

    void WatchMeNow()
    {
        PlayerManager.Get().PlayerBehavior.GetNavigationHandler().SetControlMethod(eControlSystem.eStatic);
        // The main camera's listener is turned off while the scripted camera runs, and
        // DontWatchMeNow turns it back on.
        AudioListener anotherHearingDevice = CameraManager.MainCamera.GetComponent<AudioListener>();
        if (anotherHearingDevice != null) { anotherHearingDevice.enabled = false; }
        CameraPosition.SetActive(true);
        CameraPosition.animation.Play();
        PlayerManager.Get().PlayerBehavior.DisableAttractMode(true);
    }

    void DontWatchMeNow()
    {
        PlayerManager.Get().PlayerBehavior.GetNavigationHandler().SetControlMethod(eControlSystem.eTankControl);
        AudioListener anotherHearingDevice = CameraManager.MainCamera.GetComponent<AudioListener>();
        if (anotherHearingDevice != null) { anotherHearingDevice.enabled = true; }
        CameraPosition.animation.Stop();
        CameraPosition.SetActive(false);
        PlayerManager.Get().PlayerBehavior.DisableAttractMode(false);
    }

    void RockLanded()
    {
        MasterAudio.PlaySound3DFollowTransform("BoulderRespawnImpact", transform);
        _isFading = true;
        // Particles stop three seconds after landing while the tint keeps fading, and the camera
        // object shakes by 0.25 on each axis for two seconds.
        Invoke("HideParticleSystem", 3);
        iTween.ShakePosition(CameraPosition,Vector3.one*.25f, 2);
    }

    void HideParticleSystem()
    {
        SetEmitters(false);
    }

    IEnumerator WaitToSpawn()
    {
        MasterAudio.PlaySound3DAtVector3("BoulderRespawnLaunch", LaunchSoundPosition);
        yield return new WaitForSeconds(_flyingTime);
        _animation.Play();
        
        _lavaMaterial.SetColor("_TintColor", _initialColor);
        _currentColor = _initialColor;
        WatchMeNow();
        SetActive(true);
    }

    void DisableLavaBall()
    {
        _isFading = false;
        _lavaMaterial.SetColor("_TintColor", _initialColor);
        _currentColor = _initialColor;
        DontWatchMeNow();
        SetActive(false);
        this.BowlingBall.SetActive(true);
    }
}
