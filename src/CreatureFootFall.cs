/*
 * Serializable data pairing an owner object with a floor plane and foot bones.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CreatureFootFall
{
	public GameObject Owner;
	public GameObject FloorPlane;
	public List<Transform> FootBone;
}
