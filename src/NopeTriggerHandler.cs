/*
 * When a collider whose object has a DinoBehavior enters this trigger, calls its OnArrivedAtNope
 * and ignores all other colliders.
 */
using UnityEngine;

public class NopeTriggerHandler : CalletorBehaviour
{
    protected override void Awake()
    {
        base.Awake();
    }
	
	void Start()
    {

    }
	
	// Update is called once per frame
	void Update()
    {
	
	}

    protected void OnTriggerEnter( Collider other )
    {
        DinoBehavior behavior = other.GetComponent<DinoBehavior>();
        
        if (behavior == null)
        {
            return;
        }

        behavior.OnArrivedAtNope();
	}
}
