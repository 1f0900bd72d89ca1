/*
 * When an object with a DinoBehavior enters the trigger, requests a storybook screenshot, tagged
 * with this object's StorybookTextData event, item and caption when that component is present.
 */
using UnityEngine;
using System.Collections.Generic;



public class StorybookTrigger : MonoBehaviour
{	
	void OnTriggerEnter( Collider other )
	{
		DinoBehavior player = other.GetComponent<DinoBehavior>();
		if( player == null ){
			return;
		}
			List<Transform> tl = new List<Transform>();
			string gameEvents = string.Empty;
			StorybookEntryMetaData metadata = new StorybookEntryMetaData();

			StorybookTextData xStorybookTextData = gameObject.GetComponent<StorybookTextData>();
			if (xStorybookTextData != null)
			{
				metadata.StorybookEvent = xStorybookTextData.StorybookEvent;
				metadata.StorybookItem = xStorybookTextData.StorybookItem;
				gameEvents = xStorybookTextData.GetGameEventCaption();
			}

			// Without StorybookTextData the caption is empty and the metadata keeps its defaults;
			// the transform list is always passed empty, with a random value from 0 to 0.3.
			StorybookManager.Get.TakeScreenShot(gameEvents, Random.Range(0.0f, 0.3f), tl, metadata, true, false);
	}
}
