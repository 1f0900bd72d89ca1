/*
 * Requests a storybook screenshot framing an optional target object and the player's head. The
 * request happens on Start when flagged, or whenever OnTrigger is called.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class StoryEvent : CalletorBehaviour
{
	public bool 	EventTriggeredOnStart;
	public StorybookTextData	EventTextData;
	public GameObject TargetObject;
	public float EventTimerStart;
	public float EventTimerEnd;
	

	// Use this for initialization
	void Start () 
	{
		if(EventTriggeredOnStart == true && EventTextData != null)
		{
			OnTrigger();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public void OnTrigger()
	{		
		List<Transform> lTargetList = new List<Transform>();

		if(TargetObject != null)
		{
			lTargetList.Add(TargetObject.transform);
		}
		
		// The player object must carry a StorybookCameraTarget, because its HeadTarget is added in
		// every case.
		StorybookCameraTarget lTargetTransform = PlayerManager.Get().PlayerBehavior.GetComponent<StorybookCameraTarget>();
		
		lTargetList.Add(lTargetTransform.HeadTarget);
		
		StorybookEntryMetaData xMeta = new StorybookEntryMetaData();

		string xCaption = string.Empty;
		if(EventTextData != null)
		{
			xCaption = EventTextData.GetGameEventCaption();
			
			xMeta.StorybookEvent	= EventTextData.StorybookEvent;
			xMeta.StorybookItem 	= EventTextData.StorybookItem;
		
			// The second argument is drawn at random between EventTimerStart and EventTimerEnd;
			// without EventTextData nothing is requested.
			StorybookManager.Get.TakeScreenShot(xCaption, Random.Range(EventTimerStart, EventTimerEnd), lTargetList, xMeta, true, false);
		}

	}
	


}
