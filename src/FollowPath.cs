using UnityEngine;
using System.Collections;

public class FollowPath : CalletorBehaviour
{
	public enum FollowType
	{
		MoveTowards,
		Lerp,
	}

	public FollowType Type = FollowType.MoveTowards;

	public PathDefinition Path;

	public float Speed = 1.0f;

	public float MaxDistanceToGoal = 0.1f;

	public int FirstIndex;

	protected System.Collections.Generic.IEnumerator<Transform> _currentPoint;

	protected bool _stopAtEnd;

	protected bool _isPathFinished;

	protected bool _isPathEnabled;

	protected Quaternion _initialRotation;

	protected override void Awake()
	{
		base.Awake();

		_initialRotation = transform.rotation;
	}

	protected void HandleOnPathFinished()
	{
		_isPathEnabled = false;

		Path.OnPathFinished -= HandleOnPathFinished;
	}

	// Use this for initialization
	public void InitialiseFollowPath()
	{
		if (Path == null)
		{
			Debug.LogError("Path can not be null.", gameObject);

			return;
		}

		PathDefinition pd = null;

		// Each restart begins from the rotation recorded in Awake.
		transform.rotation = _initialRotation;

		//Continuing brand new path works, but mid way path seems dodgy.
		switch (Path.CurrentPathType)
		{

			case PathDefinition.PathType.Patrol:
				{
					pd = (PatrolPathDefinition)Path;
					break;
				}

			case PathDefinition.PathType.PinPon:
				{
					pd = (PinPonPathDefinition)Path;
					break;
				}

			case PathDefinition.PathType.Racing:
				{
					pd = (RacingPathDefinition)Path;
					break;
				}
			default:
				break;
		}

		// This needs a Path type covered by the switch. Otherwise pd stays null.
		_currentPoint = pd.GetPathEnumerator(FirstIndex);

		//important - since we use foreach loop > we need to move forward to the first point
		_currentPoint.MoveNext();

		if (_currentPoint.Current == null)
		{
			return;
		}

		//quick jump to the first path position.
		transform.position = _currentPoint.Current.position;

		_isPathEnabled = true;

		// The handler unsubscribes itself when the path finishes, so initialising again does not
		// stack subscriptions.
		Path.OnPathFinished += HandleOnPathFinished;
	}
}
