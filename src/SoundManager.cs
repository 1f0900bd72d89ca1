/*
 * Pools sound-unit GameObjects by prefab name and also plays one-shot clips. Start builds one list
 * per SoundPrefabs entry, creating at least one clone for each and parenting the clones under this
 * manager. GetObjectFromPool hands out the front pooled object or a fresh clone. The PlayPooled
 * methods fetch a unit, can place it on an emitter, and let its SoundUnit play it. The Play
 * overloads bypass the pool and create a temporary AudioSource object that is destroyed after the
 * clip's length.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundUnitsPrefabs{
	
	public GameObject SountUnitPrefab;
	public int AmountToBuffer;
}

public class SoundManager : MonoBehaviour {
	
	/// <summary>
	/// Set by Awake; if there are several SoundManagers, the last one to wake is the one kept here.
	/// </summary>
	public static SoundManager Instence;
	public SoundUnitsPrefabs[] SoundPrefabs;
	/// <summary>
	/// Index-aligned with SoundPrefabs: PooledSounds[i] holds spare instances of SoundPrefabs[i].
	/// </summary>
	public List<GameObject>[] PooledSounds;
	
	public SoundUnit[] BackgroundMusicClips;
	

	// Use this for initialization
	void Awake(){
		Instence = this; 
	}
	void Start () 
	{
		PooledSounds = new List<GameObject>[SoundPrefabs.Length];
		for(int i=0; i<SoundPrefabs.Length;i++)
		{
			PooledSounds[i] = new List<GameObject>();
			// At least one instance is buffered: an AmountToBuffer of 0 or 1 gives one instance,
			// and 4 gives four.
			int _AmountToBuffer = 1;
			
			if(SoundPrefabs[i].AmountToBuffer>1)
				_AmountToBuffer = SoundPrefabs[i].AmountToBuffer;
			
			for(int n =0;n<_AmountToBuffer;n++)
			{
				GameObject _GameObject = Instantiate(SoundPrefabs[i].SountUnitPrefab) as GameObject;
				// Clones get the prefab's exact name so that AddObjectToPool, which matches by
				// name, finds their entry.
				_GameObject.name = SoundPrefabs[i].SountUnitPrefab.name;
				if(!AddObjectToPool(_GameObject))
				{
					
					DebugUtils.LogError("Err");
				}
			}
		}
	}
	/// <summary>
	/// Matches the first prefab with the same name. When no prefab matches it returns false and
	/// leaves pObj untouched.
	/// </summary>
	public bool AddObjectToPool(GameObject pObj)
	{		
		for(int i=0;i<SoundPrefabs.Length;i++)
		{
			if(SoundPrefabs[i].SountUnitPrefab.name == pObj.name)
			{
				pObj.transform.parent = transform;
				PooledSounds[i].Add(pObj);
				return true;
			}
		}
		return false;
	}
	public GameObject GetObjectFromPool(string pObjectName,Transform pParent = null)
	{
		for(int i=0;i<SoundPrefabs.Length;i++)
		{
			GameObject _Temp = SoundPrefabs[i].SountUnitPrefab;
			if(_Temp.name  == pObjectName)
			{
				// Takes from the front of the list. When the list is empty a new clone is made
				// instead, and that clone is neither renamed nor parented to pParent.
				if(PooledSounds[i].Count>0)
				{
					GameObject _GameObject = PooledSounds[i][0];
					PooledSounds[i].RemoveAt(0);
					_GameObject.transform.parent = pParent;
					return _GameObject;
				}
				GameObject _GameNew = Instantiate(SoundPrefabs[i].SountUnitPrefab) as GameObject;
				return _GameNew;
			}
		}
		return null;
		
	}
	public bool PlayPooledSoundUnitAndRecycle(string pPrefabName)
	{
		GameObject _AudioUnit = GetObjectFromPool(pPrefabName);
		if(_AudioUnit!=null)
		{
			// The prefab must carry a SoundUnit component, and the fetched object is not handed
			// back to the caller.
			SoundUnit _Unit = (SoundUnit)_AudioUnit.GetComponent<SoundUnit>();
			_Unit.PlayAndRecycle();
			return true;
		}
		
		return false;
	}
	public bool PlayPooledSoundUnitAndRecycle(string pPrefabName,Transform pEmitter,float pVolume)
	{
		GameObject _AudioUnit = GetObjectFromPool(pPrefabName);
		if(_AudioUnit!=null)
		{
			SoundUnit _Unit = (SoundUnit)_AudioUnit.GetComponent<SoundUnit>();
			_Unit.audio.volume = pVolume;
			_Unit.transform.position = pEmitter.position;
			// Parenting the unit to the emitter makes the sound follow it after this call.
			_Unit.transform.parent = pEmitter;
			_Unit.PlayAndRecycle();
			return true;
		}
		return false;
	}
	
	public bool PlayPooledSoundUnitAndRecycle(string pPrefabName,Transform pEmitter)
	{
		GameObject _AudioUnit = GetObjectFromPool(pPrefabName);
		if(_AudioUnit!=null)
		{
			SoundUnit _Unit = (SoundUnit)_AudioUnit.GetComponent<SoundUnit>();
			
			_Unit.transform.position = pEmitter.position;
			_Unit.transform.parent = pEmitter;
			_Unit.PlayAndRecycle();
			return true;
		}
		return false;
	}
	
	public bool PlayPooledSoundUnitAndDestroy(string pPrefabName)
	{
		GameObject _AudioUnit = GetObjectFromPool(pPrefabName);
		if(_AudioUnit!=null)
		{
			SoundUnit _Unit = (SoundUnit)_AudioUnit.GetComponent<SoundUnit>();
			_Unit.PlayAndDestroy();
			return true;
		}
		
		return false;
	}
	
	public AudioSource Play(AudioClip clip,Transform emitter, float volume=1f,float pitch=1f)
	{
		GameObject _AudioUnit = new GameObject("Audio_"+clip.name);
		_AudioUnit.transform.position = emitter.position;
		_AudioUnit.transform.parent = emitter;
		AudioSource source = (AudioSource)_AudioUnit.AddComponent<AudioSource>();
		source.clip = clip;
		
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		
		// The temporary object lives for clip.length seconds; for example, a 2.5 s clip is removed
		// 2.5 s after it starts.
		Destroy(_AudioUnit,clip.length);
		return source;
	}
	
	/// <summary>
	/// Unlike the emitter overload, this object has no parent, so it stays at the given world
	/// point.
	/// </summary>
	public AudioSource Play(AudioClip clip,Vector3 point, float volume=1f,float pitch=1f)
	{
		GameObject _AudioUnit = new GameObject("Audio_" + clip.name);
		_AudioUnit.transform.position = point;
		AudioSource source = (AudioSource)_AudioUnit.AddComponent<AudioSource>();
		source.clip = clip;
		
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		
		Destroy(_AudioUnit, clip.length);
		return source;
	}
}
