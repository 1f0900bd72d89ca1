/*
 * Spins its object about all three axes each frame.
 */
using UnityEngine;

public class RotateAround : CalletorBehaviour
{
    private Transform _thisTransform;
    public float RotationSpeed;
    
    protected override void Awake()
    {
        base.Awake();
    }

	void Start () 
    {
        _thisTransform = transform;
    }
	
	void Update () 
    {
        // Random.Range(0, 2) on integers yields 0 or 1, and clamping to 1..2 makes the factor 1,
        // so each axis turns RotationSpeed degrees per second.
        float  tempRot = Mathf.Clamp(Random.Range(0, 2), 1, 2) * Time.deltaTime * RotationSpeed;
        _thisTransform.Rotate(new Vector3(tempRot, tempRot, tempRot));
	}
}
