using UnityEngine;

public class AdultStingMusicTrigger : MonoBehaviour {
	
	public PlayerManager.DinosaurType adultDinoType;
	
	public DinoAdultBehavior AdultDino;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Any dinosaur entering notifies AdultDino, so it must be assigned. The sting plays only for
	/// the matching type.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		DinoBehavior dino = other.gameObject.GetComponent<DinoBehavior>();
		if (dino == null)
			return;
		
		AdultDino.OnBabyEnter();		
		
		if (dino.DinosaurType == adultDinoType)
		{
			MusicManager.Get().PlaySting();
		}
	}
}
