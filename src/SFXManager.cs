/*
 * Stores the instance for the static Get in Awake. StorybookIntroSequence solos the UI audio bus,
 * and a coroutine started by name unsolos it eleven seconds later.
 */
using UnityEngine;
using System.Collections;

public class SFXManager : MonoBehaviour 
{
	private static SFXManager sSFXManager = null; 	
	
	public static SFXManager Get() 
	{
		return sSFXManager;
	}
	
	void Awake()
	{
		sSFXManager = this;
	}
	
	void Update ()	
	{

	}

    public void StorybookIntroSequence()
    {
        MasterAudio.SoloBus("UI");
        StartCoroutine("StorybookIntroTimer");
    }
    IEnumerator StorybookIntroTimer()
    {
        yield return new WaitForSeconds(11.0f);
        MasterAudio.UnsoloBus("UI");
    }
}
