/*
 * Moves this object toward the current point of the path enumerator each frame and advances to the
 * next point once it is close enough.
 */
using UnityEngine;

public class MovingTowardsFollowPath : FollowPath {

    // Update is called once per frame
    void Update()
    {
        if (_currentPoint == null
            || _currentPoint.Current == null)
        {
            return;   
        }
        
        if (!_isPathEnabled)
        {
            return;
        }

        if (Type == FollowType.MoveTowards)
        {
            // MoveTowards steps a constant Speed times deltaTime, while Lerp below covers that
            // fraction of the remaining distance.
            transform.position = Vector3.MoveTowards(
                transform.position,
                _currentPoint.Current.position,
                Time.deltaTime * Speed);
        }
        else if (Type == FollowType.Lerp)
        {
            transform.position = Vector3.Lerp(
                transform.position,
                _currentPoint.Current.position,
                    Time.deltaTime * Speed);
        }

        // Squared distances avoid a square root, so a MaxDistanceToGoal of 0.5 compares against
        // 0.25.
        var sqrDistance = (transform.position - _currentPoint.Current.position).sqrMagnitude;

        if (sqrDistance < MaxDistanceToGoal * MaxDistanceToGoal)
        {
            _currentPoint.MoveNext();
        }
    }
}
