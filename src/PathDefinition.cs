using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for waypoint paths whose points are this object's direct children, in hierarchy order.
/// </summary>
public class PathDefinition : CalletorBehaviour {
    /// <summary>Evento disparado quando a trajetoria chega no ultimo </summary>
    public event PathHandler OnPathFinished;

	// Use this for initialization
	override protected void Awake () {
        base.Awake();

        // Only direct children are gathered, once at Awake.
        foreach (Transform t in transform)
        {
            _points.Add(t);
        }
	}


    public PathType CurrentPathType;

    protected List<Transform> _points = new List<Transform>();

    /// <summary>
    /// Subclasses supply the walk order; the base yields nothing.
    /// </summary>
    public virtual IEnumerator<Transform> GetPathEnumerator(int firstIndex)
    { 
        DebugUtils.LogError("You are calling PathDefinition base class");
        yield break;
    }

    void OnDrawGizmos()
    {
        // Lines need at least two points.
        if (_points == null 
            || _points.Count < 2)
        {
            return;
        }
        
        for (var i = 1; i < _points.Count; i++)
        {
            Gizmos.DrawLine(_points[i - 1].position, _points[i].position);
        }
    }

    protected void TriggerOnPathFinished()
    {
        if (OnPathFinished == null)
        {
            return;
        }

        OnPathFinished();
    }

    /// <summary>
    /// PathHandler delegate
    /// </summary>
    public delegate void PathHandler();

    /// <summary>
    /// Different types of Path. Racing: Reaches de end of the list and stops;
    /// Patrol: Goes till the end of the list, then starts again from the first element.
    /// PinPon: Goes till the end of the list, then reverses direction
    /// </summary>
    public enum PathType
    {
        None,
        Patrol,
        PinPon,
        Racing
    };
}
