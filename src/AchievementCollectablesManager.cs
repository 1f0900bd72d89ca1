/*
 * Keeps the scene's single instance in Get and, when an achievement event name arrives, shows
 * every child fossil handler whose achievement type matches that name.
 */
using UnityEngine;
using System;

public class AchievementCollectablesManager : CalletorBehaviour {
    public static AchievementCollectablesManager Get {get; set;}
    private LavaFossilsHandler[] _fossils;

    protected override void Awake()
    {
        base.Awake();
        Get = this;

        // Collected once here, so only handlers present under this object at Awake are ever
        // matched.
        _fossils = gameObject.GetComponentsInChildren<LavaFossilsHandler>();
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void TriggerAchievementEvent(String eventName)
    {
        foreach (LavaFossilsHandler fossils in _fossils)
        {
            // String equality here is ordinal and case-sensitive, and every matching handler is
            // shown.
            if (fossils.AchievementType == eventName)
            {
                fossils.Show(true);
            }
        }
    }
}
