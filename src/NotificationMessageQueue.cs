/*
 * Queues popup notifications and shows them one at a time, in request order. The Show methods only
 * append to a list. While the exploration UI is the active menu, Update moves the oldest entry
 * onto its matching NotificationMessageView, starts hiding it after LifeTimeForPopupInSeconds, and
 * then waits. The view calls OnFinishHideCurrentNotification when its fade-out ends, which frees
 * the queue for the next entry on a later frame. Outside the exploration UI, both the timer and
 * the queue pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// this class handle popup animation controller
/// for areaName , achievement and collectable notifications.
/// it holds Notification-Queue to handle multiple notification requests 
/// and repeted request.
public class NotificationMessageQueue : CalletorBehaviour {

    /// <summary>
    /// Cycles from NoActiveNotification to HasActiveNotification while the timer runs, then
    /// ActiveNotificationIsHiding while waiting on the view, then back.
    /// </summary>
    private enum NotificationQueueStatus
    {
        HasActiveNotification,
        ActiveNotificationIsHiding,
        NoActiveNotification,
    }

	public enum TypeOfNotification
	{
        AREA,
        ACHIEVEMENT,
        COLLECTABLE,
        INFO,
        CHAPTER,
        BOWLING,
    }

    private class MessageNotification
    {
        public TypeOfNotification Type;
        public string Heading;
        public string SubHeading;

        public MessageNotification(TypeOfNotification notificationType, string heading)
        {
            Type = notificationType;
            Heading = heading;
            SubHeading = null;
        }

        public MessageNotification(TypeOfNotification notificationType, string heading, string subHeading)
        {
            Type = notificationType;
            Heading = heading;
            SubHeading = subHeading;
        }
    }

    public NotificationMessageView AreaNotification;
    public NotificationMessageView AchivementNotification;
    public NotificationMessageView CollectableNotification;
    public NotificationMessageView InformationNotification;
    public NotificationMessageView ChapterNotification;
    public NotificationMessageView BowlingNotification;
    /// <summary>
    /// Seconds of exploration-UI time a notification stays up before its fade-out begins.
    /// </summary>
    public float  LifeTimeForPopupInSeconds = 3F;
    public GameObject AwardsParticalEffect;

	/// <summary>
	/// First in, first out; duplicate requests are kept and shown separately.
	/// </summary>
	private List<MessageNotification> NotificationQueue;
    private NotificationQueueStatus mQueueStatus;

    private NotificationMessageView mActiveNotification;
    private float mActiveDuration;

    public bool Test = false;

    protected override void Awake() 
    {
		base.Awake();
		NotificationQueue = new List<MessageNotification>();
        mQueueStatus = NotificationQueueStatus.NoActiveNotification;
        mActiveNotification = null;
        // Only these three views get a type here; Update reads the type to decide whether the
        // notification buttons need refreshing.
        AreaNotification.NotificationType = TypeOfNotification.AREA;
        AchivementNotification.NotificationType = TypeOfNotification.ACHIEVEMENT;
        CollectableNotification.NotificationType = TypeOfNotification.COLLECTABLE;
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Inspector toggle that enqueues one bowling notification and clears itself; it runs
        // before the menu check.
        if (Test)
        {
            Test = false;
            ShowBowlingNotification("Strike!");
        }

        // Returning here freezes both the timer and the queue, so requests made outside the
        // exploration UI wait until it is active again.
        if (  MenuManager.Get.ActiveMenuType != MenuManager.MenuType.ExplorationUI)
        {
            return;
        }

        if (mQueueStatus == NotificationQueueStatus.HasActiveNotification)
        {
            mActiveDuration += Time.deltaTime;
            // With the default 3 s at 60 fps, about 180 exploration-UI frames pass before the hide
            // starts.
            if (mActiveDuration >= LifeTimeForPopupInSeconds)
            {
                mActiveNotification.HideNotification();

                if (mActiveNotification.NotificationType == TypeOfNotification.COLLECTABLE || 
                    mActiveNotification.NotificationType == TypeOfNotification.ACHIEVEMENT)
                {
                    // Collectable and achievement notifications refresh the exploration UI's
                    // notification buttons when they start hiding.
                    MenuManager.Get.ExplorationUI.UpdateNotificationButtons();
                }

                // Update does nothing more until the view reports that its fade-out has finished.
                mQueueStatus = NotificationQueueStatus.ActiveNotificationIsHiding;
            }
        }
        else if (mQueueStatus == NotificationQueueStatus.NoActiveNotification && NotificationQueue.Count != 0)
        {

             ShowNewNotificationFromQueue(); 
             // The timer restarts only here, so each notification gets its full lifetime.
             mActiveDuration = 0F;
             mQueueStatus =  NotificationQueueStatus.HasActiveNotification;
        }
      
    }

    // true if we have active notification that in the  screen now or in the hidng phase.
    public bool IsNotificationOnPlay()
    {
        if (mQueueStatus == NotificationQueueStatus.HasActiveNotification ||
            mQueueStatus == NotificationQueueStatus.ActiveNotificationIsHiding)
        {
            return true;
        }
        return false;
    }

    public void OnFinishHideCurrentNotification(NotificationMessageView notificationMessageView)
    {
        // The view argument is not checked; any finished fade-out frees the queue.
        mQueueStatus = NotificationQueueStatus.NoActiveNotification; 
    }

	public void ShowBowlingNotification(string message)
	{
        NotificationQueue.Add(new MessageNotification(TypeOfNotification.BOWLING, message));

	}

	public void ShowChapterNotification(string heading)
	{
        NotificationQueue.Add(new MessageNotification(TypeOfNotification.CHAPTER, heading));

	}

    public void ShowInformationNotification(string heading)
    {
        NotificationQueue.Add(new MessageNotification(TypeOfNotification.INFO, heading));

    }

	public void ShowCollectableNotification(string collectableName, string subHeding)
	{
        NotificationQueue.Add(new MessageNotification(TypeOfNotification.COLLECTABLE, collectableName, subHeding)); 
    }

	public void ShowAchivementNotification(string heading, string subHeading)
	{
        NotificationQueue.Add(new MessageNotification(TypeOfNotification.ACHIEVEMENT , heading, subHeading));
    }


	public void ShowAreaNotification(string areaName)
	{
		// Area names are dropped, not queued, while input or controls are locked, so they never
		// show later.
		if(InputManager.Get().IsInputLocked || ControlSystem.IsControlLocked ) {
			return;
		}  

        NotificationQueue.Add(new MessageNotification(TypeOfNotification.AREA, areaName));
	}

	private void ShowNewNotificationFromQueue()
	{
        // Update calls this only when the queue is non-empty; removing index 0 keeps request
        // order.
        var messageNotification =  NotificationQueue[0] ;
        NotificationQueue.RemoveAt(0);
        switch (messageNotification.Type)
        {
            case TypeOfNotification.CHAPTER:
                ChapterNotification.ShowWithHeadingOnly(messageNotification.Heading);
                mActiveNotification = ChapterNotification;
                MasterAudio.PlaySound("UI_Achievement");
                break;
            case TypeOfNotification.INFO:
                InformationNotification.ShowWithHeadingOnly(messageNotification.Heading);
                mActiveNotification  = InformationNotification;
                break;

            case TypeOfNotification.ACHIEVEMENT:
			    // Achievements show their subheading under the view's fixed heading, and the award
			    // particle effect is passed along; the queued heading is not displayed.
			    AchivementNotification.ShowWithStaticHeading(messageNotification.SubHeading , AwardsParticalEffect);
                mActiveNotification  = AchivementNotification;
                MasterAudio.PlaySound("UI_Achievement");
                break;

            case TypeOfNotification.AREA:
                AreaNotification.ShowWithHeadingOnly(messageNotification.Heading);
                mActiveNotification = AreaNotification;
                break;

            case TypeOfNotification.COLLECTABLE:
                // Only the collectable name is shown; ShowWithHeadingOnly clears the subheading
                // label.
                CollectableNotification.ShowWithHeadingOnly(messageNotification.Heading);
                mActiveNotification  = CollectableNotification;
                break;

            case TypeOfNotification.BOWLING:
               BowlingNotification.ShowWithHeadingOnly(messageNotification.Heading);
                mActiveNotification = BowlingNotification;
                break;
            default:
                DebugUtils.LogError(" Unidentified TypeOfNotification Enum Type ! " );
                break;
        }
	}
}
