/*
 * Moves this object along a navmesh path with iTween and shows footprints while it moves. SetPath
 * thins the path corners into mPath, may turn the player toward the first leg, and calls PlotPath
 * to start the tween. When the tween completes, CompletedPathing either plans again from the
 * current position for a partial path, or turns footprints off and sets the flag that IsDone
 * reports.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowNavMeshPath : CalletorBehaviour
{
	public List<Vector3> mPath;
	public float mForwardLoopLength = 6.0f; // Magic number

	private bool mPathGenerated;
	private NurturingResourceFootPrintGuide mFootPrintGuide;
	private bool mIsDone;
	private int mJourneyLength;
	private Vector3 mDestination;

	public float fSpeed;
	private bool mPathPlotted;
	private bool mRePath;

	private int mLayerMask;

	protected override void Awake()
	{
		mFootPrintGuide = GetComponentInChildren<NurturingResourceFootPrintGuide>();
		mLayerMask = 1 << NavMesh.GetNavMeshLayerFromName("Terrain");
	}

	public void SetPath(NavMeshPath xPath, Vector3 xDestination, bool ReOrientPlayer = true)
	{
		Vector3 xPrevPos = Vector3.zero;

		mDestination = xDestination;
		mRePath = (xPath.status == NavMeshPathStatus.PathPartial);

		// SetPath appends to mPath; CompletedPathing clears it before replanning. The first corner
		// is always kept, later corners only if more than 1 unit from the previous corner, and the
		// last corner is not kept. Example: corners at x 0, 0.5, 3 and 5 keep 0 and 3.
		for (int i = 0; i < xPath.corners.Length; ++i)
		{
			Vector3 lNewPos = xPath.corners[i];

			if (i > 0)
			{
				if (Vector3.Distance(lNewPos, xPrevPos) > 1.0f && i < (xPath.corners.Length - 1))
				{
					mPath.Add(lNewPos);
				}
			}
			else
			{
				mPath.Add(lNewPos);
			}


			xPrevPos = lNewPos;

		}

		// Only a complete path gets the destination appended, and only if the last kept point is
		// more than 1 unit away from it or mPath is empty.
		if (!mRePath)
		{
			if (mPath.Count == 0 || Vector3.Distance(mPath[mPath.Count - 1], xDestination) > 1f)
			{
				mPath.Add(xDestination);
			}
		}

		if (ReOrientPlayer)
		{
			// Requires at least two points in mPath.
			Vector3 direction = mPath[1] - mPath[0];
			direction.Normalize();

			float theta = Vector3.Angle(PlayerManager.Get().PlayerBehavior.GetForwardVector(), direction);
			if (theta > 30.0f)
			{
				Quaternion lFinalRotation = Quaternion.LookRotation(direction);

				PlayerManager.Get().PlayerBehavior.SetRotation(lFinalRotation);
				CameraManager.Get().ResetCamera();
			}
		}

		float lTotalLength = 0.0f;
		for (int i = 1; i < mPath.Count; ++i)
		{
			lTotalLength += Vector3.Distance(mPath[i], mPath[i - 1]);
		}
		DebugUtils.Log("fTotalLength = " + lTotalLength);

		// Example: a 12.6-unit path at fSpeed 4 gives 3, truncated.
		mJourneyLength = (int)(lTotalLength / fSpeed);

		PlotPath();

		mIsDone = false;
	}

	public bool IsDone()
	{
		return mIsDone;
	}

	public void PlotPath()
	{
		Vector3 lDirection = mPath[0] - gameObject.transform.position;
		lDirection.Normalize();
		Quaternion lRotation = Quaternion.LookRotation(lDirection, Vector3.up);
		gameObject.transform.rotation = lRotation;

		iTween.MoveTo(gameObject, iTween.Hash("path", mPath.ToArray(),
											  "speed", 15.0f,
											  "oncomplete", "CompletedPathing",
											  "easetype", "linear",
											  "orienttopath", true,
											  "lookahead", 0.05f));
		mFootPrintGuide.SetFootprints(true);
		mPathPlotted = true;
	}

	/// <summary>
	/// A partial path starts again from the current position toward the same destination, without
	/// turning the player, until a complete path is walked or a partial path no longer moves it on.
	/// </summary>
	public void CompletedPathing()
	{
		if (mRePath)
		{
			mPath.Clear();

			NavMeshPath lPath = new NavMeshPath();
			NavMesh.CalculatePath(gameObject.transform.position, mDestination, mLayerMask, lPath);

			// A partial path with fewer than three corners, or whose next-to-last corner is within
			// 1 unit of here, ends replanning. The call then repeats once to take the finishing
			// branch.
			if (lPath.status == NavMeshPathStatus.PathPartial &&
				(lPath.corners.Length < 3 ||
				 Vector3.Distance(lPath.corners[lPath.corners.Length - 2], gameObject.transform.position) <= 1f))
			{
				mRePath = false;
				CompletedPathing();
				return;
			}

			SetPath(lPath, mDestination, false);
		}
		else
		{
			mFootPrintGuide.SetFootprints(false);
			mIsDone = true;
			DebugUtils.Log("Pathing Complete");
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		foreach (var item in mPath)
		{
			Gizmos.DrawSphere(item, 0.1f);
		}
	}
}
