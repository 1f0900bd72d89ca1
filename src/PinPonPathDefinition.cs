/*
 * Yields path points endlessly, bouncing between the ends without repeating an endpoint. With four
 * points starting at index 0, the order is 0, 1, 2, 3, 2, 1, 0, 1, and so on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PinPonPathDefinition : PathDefinition {

	// Use this for initialization
	override protected void Awake () {
        base.Awake();

        CurrentPathType = PathType.PinPon;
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

            if (_points.Count == 1)
                continue;

            index += direction;

            // Passing an end reverses direction and steps to that end's neighbour, so with 4
            // points an index of 4 becomes 2.
            if (index >= _points.Count)
            {
                direction = -1;
                index = _points.Count - 2;
            }
            else if (index < 0)
            {
                direction = 1;
                index = 1;
            }
        }
    }
}
