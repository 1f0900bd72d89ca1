/*
 * Hides the DinoID models under _dinoMarker in Awake; EnableDino then shows only the model whose
 * type matches the given dinosaur, and a null dinosaur changes nothing.
 */
using UnityEngine;

public class ScaryCaveHandler : CalletorBehaviour {
	public Transform _dinoMarker;
	private DinoID[] mDinoAnimations;

	protected override void Awake()
	{
		base.Awake ();
		mDinoAnimations = _dinoMarker.GetComponentsInChildren<DinoID>();

		foreach (DinoID dinoID in mDinoAnimations)
			dinoID.gameObject.SetActive(false);
	}

	public void EnableDino(DinoBehavior dinoBehavior)
	{
		if (dinoBehavior == null)
			return;

		foreach (DinoID dinoID in mDinoAnimations)
		{
			if (dinoBehavior.DinosaurType == dinoID.DinosaurType)
				dinoID.gameObject.SetActive(true);
			else
				dinoID.gameObject.SetActive(false);
		}
	}
} // class ScaryCaveHandler
