/*
 * Moves a boat from station to station. Update marks the boat as in station near the current
 * point, and Sail aims the rail camera from that point before advancing the path and sending the
 * boat on.
 */
using UnityEngine;

public class BoatFollowPath : FollowPath
{
	private BoatBehavior _boatBehavior;

	protected override void Awake()
	{
		base.Awake();

		// This replaces any inspector value, and Update compares squared distances, so it gives a
		// one-unit arrival radius.
		MaxDistanceToGoal = 1.0f;

		_boatBehavior = GetComponent<BoatBehavior>();
	}

	private void Update()
	{
		if (_currentPoint == null || _currentPoint.Current == null)
		{
			return;
		}

		if (!_isPathEnabled)
		{
			return;
		}

		var distanceSquared = (transform.position - _currentPoint.Current.position).sqrMagnitude;

		if (distanceSquared < MaxDistanceToGoal * MaxDistanceToGoal)
		{
			//reached destination

			_boatBehavior.IsBoatInStation = true;
		}
	}

	public void Sail()
	{
		_boatBehavior.SetUpRailCamera(_currentPoint.Current);

		_currentPoint.MoveNext();

		_boatBehavior.MoveToNextStation(_currentPoint.Current);
	}
}
