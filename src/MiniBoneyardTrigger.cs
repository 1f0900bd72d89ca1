using UnityEngine;

public class MiniBoneyardTrigger : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Only the main camera counts. Entering stops playlists and starts a fresh game; leaving
	/// returns to explore music.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag != "MainCamera")
		{  return;	}
		
		MusicManager.Get().StartCoroutine("StopAllPlaylists",3);
		MusicTeacher.Get().StartNewGame();
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag != "MainCamera")
		{  return;	}
		
		MusicManager.Get().PlayExploreMusic();
	}
}
