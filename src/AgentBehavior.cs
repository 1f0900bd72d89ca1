/*
 * Base class for agents: registers each started instance in a static list, offers a per-frame wait
 * helper and plays footstep sounds at a world position through MasterAudio.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class AgentBehavior : CalletorBehaviour
{
    //---------------------------------------------------------------
    // AgentBehavior Member Data
    //---------------------------------------------------------------

    protected float mCurrentWaitingTime;
    protected Vector3 mCurrentDestination;
    /// <summary>
    /// Every instance is added in Start; nothing in this class removes entries.
    /// </summary>
    public static List<AgentBehavior> sAgentBehaviourList = new List<AgentBehavior>();

    //---------------------------------------------------------------
    // AgentBehavior Unity Framework Methods
    //---------------------------------------------------------------

    protected virtual void Start()
    {
        sAgentBehaviourList.Add(this);
    }

    protected virtual void Update()
    {

    }

    protected virtual void OnDisable()
    {

    }

    /// <summary>
    /// Call once per frame: it adds this frame's deltaTime to the shared mCurrentWaitingTime and
    /// returns true on the frame the total reaches duration, then resets it. With duration 1 and
    /// 0.4 s frames it returns false, false, true. A zero duration returns false without counting.
    /// </summary>
    protected bool WaitUntilIsFinished(float duration)
    {
        if (duration == 0)
            return false;

        mCurrentWaitingTime += Time.deltaTime;

        if (mCurrentWaitingTime >= duration)
        {
            mCurrentWaitingTime = 0f;
            return true;
        }

        return false;
    }
    //---------------------------------------------------------------
    // Sound
    //---------------------------------------------------------------
    
    void PlayerSound(string xSFXName, Vector3 xPos)
    {
        MasterAudio.PlaySound3DAtVector3(xSFXName, xPos);
    }

    public void PlayFootFall(Vector3 xPos)
    {
        PlayerSound("Footstep", xPos);
    }

}
