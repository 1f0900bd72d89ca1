/*
 * Keeps the scene's single instance, which holds a list of state machines and updates each
 * registered one every frame in the order it was added.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateMachineManager : CalletorBehaviour
{
    private static StateMachineManager mInstance;

    public static StateMachineManager Get
    {
        get
        {
            return mInstance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        mInstance = this;
    }

	void Start()
    {
	
	}

    private List<StateMachine> mStateMachines = new List<StateMachine>();
	
	// Update is called once per frame
	void Update()
    {
        foreach ( StateMachine stateMachine in mStateMachines )
        {
            stateMachine.UpdateFSM();
        }
	}

    public void AddFSM( StateMachine stateMachine )
    {
        // Duplicates are not checked, so a machine added twice updates twice per frame.
        mStateMachines.Add( stateMachine );
    }

    public void RemoveFSM (StateMachine stateMachine)
    {
        // Removes only the first match. Returning straight after Remove stops the foreach before
        // it moves on over the changed list, which would throw.
        foreach ( StateMachine machine in mStateMachines )
        {
            if ( stateMachine == machine )
            {
                mStateMachines.Remove( stateMachine );
                return;
            }
        }
    }
}
