/*
 * Holds the berry color that Pickup reads when it builds a berry inventory item.
 */
using UnityEngine;

public class BerryColorSetting : CalletorBehaviour
{
	public BerryColor ColorId;
}
