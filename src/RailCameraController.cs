/*
 * Moves a camera along a path of points with iTween while looking at a target. Start switches
 * CameraManager into rail-camera mode and registers this controller with its rail camera.
 * CamUpdate, called from outside, aims at the target each time. When the path completes, the
 * default camera mode returns and this object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RailCameraController : CalletorBehaviour
{
	public Vector3 TargetOffset;
	
	private	List<Vector3> mPath;
	private float mSpeed;
	private float mDuration;
	private RailCameraLookAround mLookAround;
	private GameObject mTarget;

	// Use this for initialization
	void Start () 
	{
		mLookAround = FindChild("RailLookAround").GetComponent<RailCameraLookAround>();

		CameraManager.Get().SetCameraMode(CameraMode.RailCamera);
		
		CameraManager.Get().TheRailCamera.SetRailCameraController(this);
	}
	
	/// <summary>
	/// Set the Vector3 array to move along
	/// </summary>
	/// <param name='xPath'>
	/// x path.
	/// </param>
	public void SetPath(List<Vector3> xPath, float fSpeed, float fDuration, bool bUseSpeed, iTween.EaseType pathEaseType)
	{
		mPath = xPath;

		// With bUseSpeed the path runs at fSpeed and fDuration is ignored; otherwise it takes
		// fDuration seconds and fSpeed is ignored. Either way, iTween calls CompletedPathing by
		// name at the end.
		if(bUseSpeed)
		{
			iTween.MoveTo(gameObject, iTween.Hash("path", mPath.ToArray(), "speed", fSpeed,
				"oncomplete","CompletedPathing", "easetype", pathEaseType,"movetopath",false));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("path", mPath.ToArray(), "time", fDuration,
				"oncomplete","CompletedPathing", "easetype", pathEaseType,"movetopath",false));
		}
	}
	
	/// <summary>
	/// Sets the target 
	/// </summary>
	/// <param name='xTargObj'>
	/// x target object.
	/// </param>
	public void SetTarget(GameObject xTargObj)
	{
		mTarget = xTargObj;
	}
	
	public void CamUpdate()
	{
		// Does nothing, including the look-around update, until SetTarget has supplied a target.
		if(mTarget == null)
		{
			return;
		}
		
		transform.LookAt(mTarget.transform.position + TargetOffset);
		mLookAround.CamUpdate();
	}
	
	public void CompletedPathing()
	{
		CameraManager.Get().SetCameraMode(CameraManager.Get().DefaultCameraMode);
		
		Destroy(gameObject);
	}
}
