/*
 * Shakes ObjectToShake through iTween each time this component is enabled, except the first
 * enable, so initial activation causes no shake.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = System.Object;


public class CamShake : MonoBehaviour
{
	public GameObject ObjectToShake;
	public float Duration;
	public float Delay;
	public float Intensity;

	private bool mInitialised = false;

	void OnEnable()
	{
		if(mInitialised)
		{
			iTween.ShakePosition(ObjectToShake, iTween.Hash("amount", Vector3.one * Intensity, "delay", Delay, "time", Duration));
		}
		mInitialised = true;
	}
}
