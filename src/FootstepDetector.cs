/*
 * Forwards floor hits to the assigned AgentBehavior as a footfall at this object's position.
 * HitFloor does nothing until SetBehaviour has been called.
 */
using UnityEngine;

public class FootstepDetector : MonoBehaviour
{
	public GameObject floor;
	
	AgentBehavior	mAgentBehaviour;
	
	private bool hasBeenAbove;
	
	void Start ()
	{
		hasBeenAbove = false;
	}
	
	void Update ()
	{
	
	}
	
	void HitFloor()
	{
		if(mAgentBehaviour != null)
		{
			mAgentBehaviour.PlayFootFall(transform.position);
		}
	}

	public void SetBehaviour(AgentBehavior xAgentBehaviour)
	{
		mAgentBehaviour = xAgentBehaviour;
	}
}
