using UnityEngine;

/// <summary>
/// This component aligns transforms with terrains raising transform with a y_offset so that's really recommended to make a pivot with the right offset before attaching this script
/// </summary>
[ExecuteInEditMode]
public class AlignWithTerrain : CalletorBehaviour 
{
	/// <summary>
	/// Offset for getting transforms raised above the terrain
	/// </summary>
	public float YOffset = 0.1f;
	
	protected override void Awake()
	{
		base.Awake ();
	}
	/// <summary>
	/// Sets the transform on the first terrain under the centre of this object, so all the pivot should be centered with the object
	/// </summary>
	void Start () 
	{
		RaycastHit hit;
		// Casting from one unit above the pivot still finds the ground when the pivot sits
		// slightly below the surface.
		Vector3 rayPosition = this.transform.position + new Vector3 (0, 1, 0);
		
		// Only hits on the walkable layers count, and NavigationManager.Get must exist by Start.
		if (!Physics.Raycast(rayPosition, Vector3.down, out hit, float.PositiveInfinity, NavigationManager.Get.LayerMaskWalkable))
		{
			DebugUtils.LogWarning(string.Format("PickUp {0} coudn't be placed on the terrain @ {1}",this.gameObject.name, this.transform.position));
			return;
		}

		Rotate (hit.normal);
		Translate (hit.point);
	}
	/// <summary>
	/// Translates the transform to the right position with asigned offset
	/// </summary>
	/// <param name="point">
	/// A <see cref="Vector3"/>
	/// </param>
	private void Translate(Vector3 point)
	{
		this.transform.position = point + new Vector3 (0,YOffset,0);
	}
	
	/// <summary>
	/// Rotates the transform to adapt to the surface normal
	/// </summary>
	/// <param name="normalVector">
	/// A <see cref="Vector3"/>
	/// </param>
	void Rotate(Vector3 normalVector)
	{
		Quaternion q = Quaternion.FromToRotation(Vector3.up, normalVector);
		// Multiplying by the identity rotation has no effect, so the object's previous rotation is
		// always discarded.
		Quaternion retVal = q * Quaternion.Euler(Vector3.zero);
		
		this.transform.rotation = retVal;
	}

}
