/*
 * Singleton that cycles four objects in anim between GroundPosition and HidePosition. ResetAnims
 * deactivates objects 1 to 3 and puts only object 0 on the ground. Animation1 through Animation4
 * each hide the current object and ground the next one, and Animation4 wraps from 3 back to 0.
 */
using UnityEngine;

public class BoneyardAnimation : MonoBehaviour {

public GameObject[] anim;
	
	public Vector3 GroundPosition = new Vector3();
	public Vector3 HidePosition = new Vector3();
	
	private static BoneyardAnimation sBoneyardAnimation = null;
	
	public static BoneyardAnimation Get() { return sBoneyardAnimation; }
	
	void Awake()
	{
		sBoneyardAnimation = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
/// <summary>
/// Needs at least four entries in anim. Objects 1 to 3 stay inactive until SetAllAnimsActive is
/// called, so moving them earlier shows nothing.
/// </summary>
public void ResetAnims()
	{
		anim[1].SetActive(false);
		anim[2].SetActive(false);
		anim[3].SetActive(false);
		
		anim[0].transform.position = GroundPosition;
		anim[1].transform.position = HidePosition;
		anim[2].transform.position = HidePosition;
		anim[3].transform.position = HidePosition;

	}

public void Animation1()
	{
	anim[0].transform.position = HidePosition;
	anim[1].transform.position = GroundPosition;
	}

public void Animation2()
	{
	anim[1].transform.position = HidePosition;
	anim[2].transform.position = GroundPosition;
	}
	
public void Animation3()
	{
	anim[2].transform.position = HidePosition;
	anim[3].transform.position = GroundPosition;
	}
	
public void Animation4()
	{
	anim[3].transform.position = HidePosition;
	anim[0].transform.position = GroundPosition;
	}

	public void SetAllAnimsActive()
	{
		anim[1].SetActive(true);
		anim[2].SetActive(true);
		anim[3].SetActive(true);
	}
}
