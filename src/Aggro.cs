/*
 * Each Aggro, when it starts, counts the Aggro components under its parent and hands that count to
 * the parent's ChaseDinoAvatar as its aggrovation level.
 */
using UnityEngine;

public class Aggro : CalletorBehaviour
{
    // Use this for initialization
    void Start()
    {
		if(transform.parent != null)
		{
			GameObject parentGO = transform.parent.gameObject;
			if(parentGO != null)
			{
				Aggro[] arrAggroChildren = parentGO.GetComponentsInChildren<Aggro>();
				ChaseDinoAvatar avatarComp = parentGO.GetComponentInChildren<ChaseDinoAvatar>();
				if(avatarComp != null)
				{
					DebugUtils.Log("Incrementing Avatar Aggro");
					// The count includes this component itself, so a lone Aggro sets level 1.
					avatarComp.SetAggrovationLevel(arrAggroChildren.Length);
				}
			}
		}
    }

    // Update is called once per frame
    void Update()
    {
    }
}
