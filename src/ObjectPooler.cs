/*
 * Singleton pool of GameObjects made from a Resources prefab: Start creates AmountPooled inactive
 * children, and GetPooledObject returns the first inactive one. An object counts as free again
 * once it is deactivated. A second instance logs an error and destroys itself in Awake.
 */
using System.Collections.Generic;

using UnityEngine;

public class ObjectPooler : CalletorBehaviour
{
    public int AmountPooled = 10;
    public string PooledObject;
    public bool Growable = false;

    private static ObjectPooler sObjectPooler;
    private List<GameObject> mPooledList;
    private Object mObjPrefab;

	public static ObjectPooler Get()
	{
		return sObjectPooler;
	}

    protected override void Awake()
    {
        base.Awake();
		if (sObjectPooler != null)
		{
			DebugUtils.LogError("Pre existing ObjectPooler. Destroying this one."); 
			Object.DestroyImmediate(this);
			return;
		}
		sObjectPooler = this;
    }

    void Start()
    {
        mPooledList = new List<GameObject>();
        mObjPrefab = Resources.Load(PooledObject);

        for (int i = 0; i < AmountPooled; i++)
        {
            GameObject go = (GameObject)Object.Instantiate(mObjPrefab);
            go.transform.parent = transform;
            go.SetActive(false);
            mPooledList.Add(go);
        }
    }

    void OnDestroy()
    {
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < mPooledList.Count; i++)
        {
            if (!mPooledList[i].activeInHierarchy)
                return mPooledList[i];
        }

        if (Growable)
        {
            // An object created here is not deactivated, unlike those made in Start; with Growable
            // off, a pool with no free object returns null.
            GameObject go = (GameObject)Object.Instantiate(mObjPrefab);
            go.transform.parent = transform;
            mPooledList.Add(go);
            return go;
        }

        return null;
    }
}
