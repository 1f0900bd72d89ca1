/*
 * Rocks the object by easing its local rotation toward a sine-driven Euler angle, scaled per axis
 * by RotationFactor. The sine phase restarts whenever the timer exceeds MaxDelay.
 */
using UnityEngine;

public class BoatOrientationHandler : CalletorBehaviour
{
    public float MaxFrecuency;
    public float MaxDelay;
    public float RotationSpeed;
    public Vector3 RotationFactor;

    private Quaternion _initialRotation;
    private float _currentDelay;

    private void Start()
    {
        _initialRotation = transform.localRotation;
    }

    public void Update()
    {
        if (_currentDelay > MaxDelay)
        {
            ChangeDirection();
            return;
        }

        _currentDelay += Time.deltaTime;
        // f counts cycles: with MaxFrecuency 2 and 1 second elapsed, f is 0.5.
        var f = _currentDelay / MaxFrecuency;

        var angle = RotationFactor * Mathf.Sin(2f * Mathf.PI * f);
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(angle), Time.deltaTime * RotationSpeed);
    }

    private void ChangeDirection()
    {
        _currentDelay = 0f;
    }
}
