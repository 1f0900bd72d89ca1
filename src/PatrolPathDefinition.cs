/*
 * Yields path points endlessly from firstIndex to the last, then wraps to index 0 and repeats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PatrolPathDefinition : PathDefinition {

	// Use this for initialization
	override protected void Awake () {
        base.Awake();

        CurrentPathType = PathType.Patrol;
	}

    public override IEnumerator<Transform> GetPathEnumerator(int firstIndex)
    {
        if (_points == null
            || _points.Count < 1)
        {
            yield break;
        }

        var direction = 1;
        var index = firstIndex;

        while (true)
        {
            yield return _points[index];

            // A single point is yielded forever without advancing.
            if (_points.Count == 1)
                continue;

            index += direction;

            // With three points, index 2 becomes 3, which wraps to 0.
            if (index >= _points.Count)
            {
                index = 0;
            }
        }
    }
}
