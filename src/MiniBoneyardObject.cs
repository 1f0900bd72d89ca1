/*
 * A small note bone. When the player enters its trigger, it waits two seconds, then plays its note
 * and a bone impact. It appends its Note string to MusicTeacher's combo, increments the teacher's
 * counter and shows note particles for one second.
 */
using UnityEngine;
using System.Collections;

public class MiniBoneyardObject : MonoBehaviour 
{	
	public string Note;
	public ImpactType impactType;
	ParticleEmitter mNoteEmitter;
	
	public enum ImpactType
	{
		NoteC,
		NoteE,
		NoteG
	}
	
	void Awake()
	{
		mNoteEmitter = gameObject.GetComponentInChildren<ParticleEmitter>();	
	}

	void Start () 
	{

	}
	
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject != PlayerManager.Player)
		{ return; }
		
		PlayerManager.Get().PlayerBehavior.PlayBoneyardSound(true);
		
		// Each entry starts its own delayed coroutine, so two entries within two seconds add the
		// note twice.
		StartCoroutine("TailHitDelay");

	}
	
	private void PlayImpactSound(ImpactType impactType)
	{
		// The enum member name is used as the sound name, so NoteC, NoteE and NoteG must exist as
		// MasterAudio sounds.
		string noteName = impactType.ToString();
		
		MasterAudio.PlaySound3DFollowTransform(noteName,transform,1f,null,0.5f);
		MasterAudio.PlaySound3DFollowTransform("ImpactBone",transform,1f,null,0.25f);
	}
	
	IEnumerator TailHitDelay()
	{
		yield return new WaitForSeconds(2);
		
		PlayImpactSound(impactType);
		
		MusicTeacher.Get().PlayerCombo += Note;
		MusicTeacher.Get().Counter ++;
		
		StartCoroutine("Notes");
	}
	
	IEnumerator Notes()
	{
		mNoteEmitter.emit = true;
		
		yield return new WaitForSeconds(1);
		
		mNoteEmitter.emit = false;
	}
}
