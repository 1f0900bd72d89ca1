/*
 * On click, triggers the FirstTimeDarwin tutorial event and logs an analytics event.
 */
using UnityEngine;

public class ShowKAIUIButton : CalletorBehaviour
{
    void OnClick()
    {
        TutorialUIManager.Get().TriggerBRIMENIXEvent(TutorialUIManager.Events.FirstTimeDarwin);
        AnalyticsManager.Get.LogEvent(eAnalyticEventType.GAMEPLAY_MENU_Darwin);
    }
}
