/*
 * Half a second after Start, adds a FootstepDetector to each non-null foot bone of every listed
 * creature. Each detector gets that creature's floor plane and its owner's DinoBehavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class FootFallManager : CalletorBehaviour
{
	public List<CreatureFootFall> CreatureFootFalls = new List<CreatureFootFall>();
	
	void Start ()
	{
		// Invoke calls Initialise by its string name, so renaming the method silently stops the
		// setup from running.
		Invoke("Initialise", 0.5f);		
	}

	public void Initialise()
	{
	    foreach (var creature in CreatureFootFalls)
        {
            foreach (var foot in creature.FootBone)
            {
                if (foot == null)
                    continue;

                GameObject cachedGameObject = foot.gameObject;
                
                if (cachedGameObject != null)
                {
                    // The string overload adds the component by type name, so the typed
                    // GetComponent below is needed to reach it and set its fields.
                    cachedGameObject.AddComponent("FootstepDetector");

                    FootstepDetector foot_step = cachedGameObject.GetComponent<FootstepDetector>();
                    if (foot_step != null)
                    {
                        // Set the floor and owner behaviour in our foot step object so the fx can be fired correctly
                        foot_step.floor = creature.FloorPlane;
                        foot_step.SetBehaviour(creature.Owner.GetComponent<DinoBehavior>());
                    }
                }
            }
        }
	}
	
}
