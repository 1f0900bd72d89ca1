/*
 * Plays a camera move from one transform to another. Initialise derives height and timing from the
 * distance between them, mutes the main camera's audio listener and starts GTAZoomSequence. The
 * sequence rises above the start, sweeps across to above the target, and drops down. When it ends,
 * the callback runs, this object is deactivated, the listener is re-enabled and the camera manager
 * returns to its default mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GTAZoomCameraHandler : CalletorBehaviour
{
	public delegate void OnTransitionFinished();
	
	private Transform mStart;
	private Transform mTarget;
	private float mDistance;
	private float mHeightOffset;
	private float mTimeOffset;
	
	private AudioListener mMainCameraListener;
	
	private readonly float mTimeBetweenZooms = 1f;
	
	public OnTransitionFinished mOnTranstitionFinished;
	
	public void Initialise (Transform start, Transform target, OnTransitionFinished xOnTransitionFinished)
	{
		mStart = start;
		mTarget = target;
		mDistance = Vector3.Distance(mStart.position,mTarget.position);
		// Height and timing scale with distance: at 300 units the camera sits 20 units up and each
		// wait step lasts 2 seconds.
		mHeightOffset = mDistance / 15f;
		mTimeOffset = mDistance / 150f;
		mOnTranstitionFinished = xOnTransitionFinished;

		mMainCameraListener = (Camera.main).GetComponent<AudioListener>();
		mMainCameraListener.enabled = false;

		StartCoroutine("GTAZoomSequence");
		
		MasterAudio.PlaySound("CameraWhoosh01");
	}
	
	IEnumerator GTAZoomSequence()
	{
		transform.position = mStart.position + Vector3.up * mHeightOffset;
		// Faces straight down, with world right as the up direction.
		transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.right);
		
		// The sequence waits this value, this value again, twice it, then it once more. The whole
		// move therefore takes five times this value: 10 seconds for a 300-unit distance.
		float time = mTimeBetweenZooms * mTimeOffset;
		
		yield return new WaitForSeconds(time);
		
		iTween.MoveTo(gameObject, mStart.position + Vector3.up * mHeightOffset * 4f, mTimeBetweenZooms);
		MasterAudio.PlaySound("CameraWhoosh02");
		
		yield return new WaitForSeconds(time);
		
		iTween.MoveTo(gameObject, iTween.Hash("position", mTarget.position + Vector3.up * mHeightOffset * 4f, 
																"time", time * 2f, "easetype", iTween.EaseType.linear));
		MasterAudio.PlaySound("CameraWhoosh03");
		yield return new WaitForSeconds(time * 2f);

		iTween.MoveTo(gameObject, mTarget.position + Vector3.up * mHeightOffset, mTimeBetweenZooms);
		MasterAudio.FadeOutAllOfSound("CameraWhoosh03", 1f);
		MasterAudio.PlaySound("CameraWhoosh02");
		
		yield return new WaitForSeconds(time);

		TransitionFinished();
	}
	
	void TransitionFinished()
	{
		if(mOnTranstitionFinished != null)
		{
	 		mOnTranstitionFinished();
		}
		
		gameObject.SetActive(false);

		mMainCameraListener.enabled = true;
		
		CameraManager.Get().SetCameraMode(CameraManager.Get().DefaultCameraMode);
		MasterAudio.PlaySound("CameraWhoosh01");
	}
}
