/*
 * Spawns a randomly chosen payoff when a prop's animation finishes, then fades or removes the
 * prop. SpawnPickup rolls once against the cumulative Percentage values of PossiblePayoffList and
 * spawns NumberToSpawn objects according to the payoff's SpawnConfig. Objects spawned at the
 * origin or as a child are tracked, and Update destroys them after CleanUpTimer seconds.
 * AnimationEnded is called from the animation; it either fades the prop's materials through iTween
 * callbacks or unregisters the hidden prop from NurturingResourceManager and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PayoffProperties
{
	public int NumberToSpawn;

	public GameObject Prefab;

	/// <summary>
	/// Weight out of 100. Start logs a message when the weights do not add up to 100.
	/// </summary>
	public int Percentage;

	/// <summary>
	/// Added to the spawn point. It is rotated by the prop's rotation for origin and child spawns,
	/// but not for tree spawns.
	/// </summary>
	public Vector3 FixedOffset;

	/// <summary>
	/// Radius of the tree-pattern scatter, applied before FixedOffset.
	/// </summary>
	public float Range;

	public eSpawnConfig SpawnConfig;
}

/// <summary>
/// Pairs a spawned object with the seconds it has been alive, for the cleanup countdown.
/// </summary>
public class FloatGameObjectPair
{
	public FloatGameObjectPair(float f, GameObject g)
	{
		mTime = f;
		mGameObject = g;
	}

	public float mTime;

	public GameObject mGameObject;
}

public class PickupPropAnimHandler : CalletorBehaviour
{
	public float CleanUpTimer = 30.0f;
	
	public bool FadePickupPropOut;
	
	public bool HidePickupProp;
	public GameObject PickupPropToHide;

	public enum eSpawnPickupAction
	{
		Drop,
		SetActive,
		FireAndForget
	}

	public List<PayoffProperties> PossiblePayoffList;

	/// <summary>
	/// This is kept between calls, so a roll that matches no entry leaves an earlier call's payoff
	/// in place.
	/// </summary>
	PayoffProperties mChosenPayoff;

	private List<FloatGameObjectPair> mCleanupList = new List<FloatGameObjectPair>();

	private List<FloatGameObjectPair> mDelList = new List<FloatGameObjectPair>();

	// Use this for initialization
	void Start()
	{
		int t = 0;

		foreach (PayoffProperties p in PossiblePayoffList)
		{
			t += p.Percentage;
		}

		if (t != 100)
		{
			DebugUtils.LogMessage(MessageFilter.Dralavan, "Check the Percentage on " + name, new string[] { });
		}
	}

	void Update()
	{
		mDelList.Clear();

		//CleanUp

		if (mCleanupList.Count > 0)
		{
			// Expired entries are collected first and removed afterwards, because removing from a
			// List inside its foreach would throw InvalidOperationException.
			foreach (FloatGameObjectPair f in mCleanupList)
			{
				f.mTime += Time.deltaTime;

				if (f.mTime > CleanUpTimer)
				{
					mDelList.Add(f);
				}
			}

			if (mDelList.Count > 0)
			{
				foreach (FloatGameObjectPair f in mDelList)
				{
					Destroy(f.mGameObject);

					mCleanupList.Remove(f);

				}
			}
		}
	}

	public void SpawnPickup()
	{
		DebugUtils.LogMessage(MessageFilter.Dralavan, "Spawning Actual Pickup Now", new string[] { });

		if (PossiblePayoffList.Count == 0)
		{
			return;
		}

		// Cumulative pick: with percentages 70 and 30, a roll of 75 passes the 70 and lands in the
		// second entry, whose running total is 100.
		int t = Random.Range(0, 100);

		int current = 0;

		foreach (PayoffProperties p in PossiblePayoffList)
		{
			current += p.Percentage;

			if (t < current)
			{
				mChosenPayoff = p;

				break;
			}
		}

		// This is only null if no roll has ever matched, for example when every percentage is
		// zero.
		if (mChosenPayoff == null)
		{
			DebugUtils.LogMessage(MessageFilter.Dralavan, "Check your Payoff List Percentages!!!", new string[] { });

			return;
		}

		// NumberToSpawn repeats the whole spawn, so a fossil payoff with a count of 3 creates
		// three random fossils.
		for (int i = 0; i < mChosenPayoff.NumberToSpawn; i++)
		{
			if (mChosenPayoff.Prefab != null)
			{

				switch (mChosenPayoff.SpawnConfig)
				{
					case eSpawnConfig.eOrigin:
						{
							DoSpawnAtOrigin();

							break;
						}

					case eSpawnConfig.eTreePattern:
						{
							DoTreePatternSpawn();

							break;
						}

					case eSpawnConfig.eSpawnAsChild:
					{
						DoSpawnAsChild();

						break;
					}

					case eSpawnConfig.eFossilManagerSpawn:
						{
							GameObject go = FossilPickupManager.Get().CreateRandomFossil();

                            if (go != null)
                            {
	                            TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.BreakFossil);

                                go.transform.position = transform.position;

                                // LookAt turns the fossil toward the main camera. The yaw of that
                                // facing is then applied as a further rotation, with pitch and
                                // roll removed.
                                go.transform.LookAt(UnityEngine.Camera.main.camera.transform.position);

                                Quaternion q = go.transform.rotation;

                                Vector3 v = q.eulerAngles;

                                v.x = 0;
                                v.z = 0;

                                go.transform.Rotate(v);
                            }

							break;
						}
					default:
					{
						// The default case acts on the referenced object itself rather than on a
						// copy: it is activated and detached from its parent, and every loop pass
						// acts on that same object.
						if (mChosenPayoff.Prefab != null)
						{
							mChosenPayoff.Prefab.SetActive(true);

							mChosenPayoff.Prefab.transform.parent = null;

							mChosenPayoff.Prefab.transform.LookAt(UnityEngine.Camera.main.camera.transform.position);

							Vector3 euler = mChosenPayoff.Prefab.transform.rotation.eulerAngles;

							euler.x = 0;
							euler.z = 0;

							mChosenPayoff.Prefab.transform.Rotate(euler);
						}

						break;
					}

				}
			}
			else
			{
                // Without a prefab, only fossil-manager payoffs spawn anything. They face opposite
                // the player's yaw, so a player yaw of 30 gives 210.
                if (mChosenPayoff.SpawnConfig == eSpawnConfig.eFossilManagerSpawn)
                {
                    GameObject go = FossilPickupManager.Get().CreateRandomFossil();

                    if (go != null)
                    {
	                    TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.BreakFossil);

                        go.transform.position = transform.position;

						Vector3 r = PlayerManager.Get().PlayerBehavior.GetRotation().eulerAngles;

						r.z = 0;
						r.x = 0;

						go.transform.rotation = Quaternion.Euler(r.x , (r.y + 180), r.z );
                    }
                }
			}
		}
	}

	public void DoSpawnAtOrigin()
	{
		Vector3 rotatedPos = mChosenPayoff.FixedOffset;

		// The offset is in the prop's local frame, so rotating it and then adding the position
		// gives the world spawn point.
		rotatedPos = transform.rotation * rotatedPos;

		rotatedPos += transform.position;

		GameObject go = (GameObject)Instantiate(mChosenPayoff.Prefab, rotatedPos, Quaternion.identity);

		if (go == null)
		{
			DebugUtils.LogMessage(MessageFilter.Dralavan, "Failed to spawn Pickup :(",new string[] { });
		}

		mCleanupList.Add(new FloatGameObjectPair(0, go));
	}

	private void DoSpawnAsChild()
	{
		Vector3 rotatedPos = mChosenPayoff.FixedOffset;

		rotatedPos = transform.rotation * rotatedPos;

		rotatedPos += transform.position;

		GameObject go = (GameObject)Instantiate(mChosenPayoff.Prefab, rotatedPos, Quaternion.identity);

		if (go == null)
		{
			DebugUtils.LogMessage(MessageFilter.Dralavan, "Failed to spawn Pickup :(", new string[] { });
		}

		// Parenting makes the spawned object follow the prop, and it is still destroyed when the
		// cleanup timer runs out.
		go.transform.parent = transform;

		mCleanupList.Add(new FloatGameObjectPair(0, go));
	}

	public void DoTreePatternSpawn()
	{
		DinoBehavior db = PlayerManager.Get().PlayerBehavior;

		// The rotation looks from the player through the prop, so local +z points away from the
		// player.
		Quaternion rot = Quaternion.LookRotation(transform.position - db.transform.position, transform.up); 

		Vector2 p2d = Random.insideUnitCircle;

		// insideUnitCircle can return a negative y. Adding 1 moves those points to positive y, so
		// every point lands on the far side: (0.2, −0.5) becomes (0.2, 0.5).
		if (p2d.y < 0.0f)
		{
			p2d.y += 1;
		}

		Vector3 p = new Vector3(p2d.x, 0, p2d.y);

		p = rot * p;

		p *= mChosenPayoff.Range;

		p += mChosenPayoff.FixedOffset;

		p += transform.position;

		// Tree-pattern spawns are not added to the cleanup list.
		GameObject go = (GameObject)Instantiate(mChosenPayoff.Prefab, p, Quaternion.identity);

		if (go == null)
		{
			DebugUtils.LogMessage(MessageFilter.Dralavan, "Failed to spawn Pickup :(", new string[] { });
		}
	}


	//The Animation calls this function at the end of the animation.  
	public void AnimationEnded()
	{
		// Fading takes priority. OnFadeOutComplete then applies HidePickupProp, so with both flags
		// set the prop fades first and is removed afterwards.
		if (FadePickupPropOut)
		{

			iTween.ValueTo(gameObject,
			iTween.Hash("from", 1f,
				"to", 0f,
				"time", 1f,
				"onupdate", "UpdateFadeOut",
				"oncomplete", "OnFadeOutComplete"));
		}
		else if (HidePickupProp)
		{
			if (PickupPropToHide != null)
			{
				PickupProp pp = PickupPropToHide.GetComponentInChildren<PickupProp>();

				// The prop is unregistered from NurturingResourceManager before its object is
				// destroyed.
				NurturingResourceManager.Get().RemoveProp(pp);

				Destroy(PickupPropToHide);
			}
		}
	}

	/// <summary>
	/// iTween calls this with the tweened alpha, which runs from 1 down to 0 over one second.
	/// </summary>
	public void UpdateFadeOut(float f)
	{
		MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
		if (mrs.Length > 0)
		{

			foreach (MeshRenderer mr in mrs)
			{
				foreach (Material mat in mr.materials)
				{
					Color c = mat.color;
					c.a = f;
					mat.color = c;
				}
			}
		}
	}

	public void OnFadeOutComplete()
	{
		DebugUtils.LogMessage(MessageFilter.Dralavan, "Fade Complete", new string[] { });

		if (HidePickupProp)
		{
			if (PickupPropToHide != null)
			{
				PickupProp pp = PickupPropToHide.GetComponentInChildren<PickupProp>();

				NurturingResourceManager.Get().RemoveProp(pp);

				Destroy(PickupPropToHide);
			}
		}
	}


}
