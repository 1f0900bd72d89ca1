/*
 * Yields path points once, from firstIndex to the last, then raises OnPathFinished and ends the
 * enumeration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RacingPathDefinition : PathDefinition {

	// Use this for initialization
	override protected void Awake () {
        base.Awake();

        CurrentPathType = PathType.Racing;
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

            // With a single point the enumerator never finishes and the event never fires.
            if (_points.Count == 1)
                continue;

            index += direction;

            // The finished event fires before the enumerator stops, so listeners run while
            // MoveNext is still in progress.
            if (index >= _points.Count)
            {
                TriggerOnPathFinished();

                yield break;
            }
        }
    }
}
