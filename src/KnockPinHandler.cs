/*
 * A trigger on a pin's child that marks the parent BowlingCube as knocked down the first time it
 * touches an object tagged Water or Terrain, and reports the fall.
 */
using UnityEngine;

public class KnockPinHandler : CalletorBehaviour
{
    private BowlingCube _pin;

    protected override void Awake()
    {
        base.Awake();
        _pin = transform.parent.GetComponent<BowlingCube>();
        DebugUtils.AssertMessage(_pin != null, "KnockPinHandler.Awake - _pin is null");
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        string otherTag = other.gameObject.tag;
        if (otherTag != "Water" && otherTag != "Terrain") { return; }
        if (_pin.KnockedDown) { return; }
        _pin.KnockedDown = true;
        _pin.OnCubeFall();
    }
}
