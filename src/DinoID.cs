/*
 * Tags a GameObject with the dinosaur type it represents.
 */
using UnityEngine;

public class DinoID : CalletorBehaviour
{
	public PlayerManager.DinosaurType DinosaurType;
}
