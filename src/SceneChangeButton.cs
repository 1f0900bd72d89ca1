/*
 * A button whose NextScene value chooses an action on click. The two paddock entries log
 * analytics, switch into paddock mode, set the paint mode and fire a tutorial event. test_08
 * returns to exploration. None does nothing.
 */
using UnityEngine;

public class SceneChangeButton : CalletorBehaviour
{
    public enum SceneName
    {
        None,
        test_08,
        PaddockNurture,
        PaddockPaint
    }
    public SceneName NextScene;

    private void OnClick()
    {
        switch (NextScene)
        {
            case SceneName.PaddockNurture://Cuddle Corner
				AnalyticsManager.Get.LogEvent(eAnalyticEventType.GAMEPLAY_MENU_CuddleCorner);
                // GotoPaddockMode can return early, but the paint mode, animation and tutorial
                // steps below still run.
                GotoPaddockMode();
                PaddockDinoPaintManager nurtureManager = PaddockDinoPaintManager.Get;
                nurtureManager.SetPaintMode(false);
                nurtureManager.PaddocGuestureAnimationHandler.PlayNextAnimation();

                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.Petting);
                break;
                
            case SceneName.PaddockPaint:
				AnalyticsManager.Get.LogEvent(eAnalyticEventType.GAMEPLAY_MENU_BerryBlaster);
                GotoPaddockMode();
                PaddockDinoPaintManager.Get.SetPaintMode(true);

                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.Paint);
                break;

            case SceneName.test_08:

                MasterAudio.PlaySound("CameraWhoosh01");

                GameManager.Get().ChangePlayModeByType(GameManager.PlayModeType.Exploration);
                PlayerManager.Get().OnShowTemporarilyHiddenFeeling(System.EventArgs.Empty);

                if (DinoDecalManager.Get.DecalSizeWasChanged)
                {
                    // The flag is reset as the event is logged, so each change is reported once.
                    DinoDecalManager.Get.DecalSizeWasChanged = false;
                    AnalyticsManager.Get.LogEvent(eAnalyticEventType.BERRY_BLASTER_DecalSizeModified);
                }

                break;
        }
    }
    
    private static void GotoPaddockMode()
    {
        if (!PlayerManager.Get().PlayerBehavior.CanGoToPaddock())
        {
            return;
        }
        
        MasterAudio.PlaySound("CameraWhoosh01");
        
        GameManager.Get().ChangePlayModeByType(GameManager.PlayModeType.Paddock);
        // Paired with OnShowTemporarilyHiddenFeeling in the exploration branch.
        PlayerManager.Get().OnHideFeelingTemporarily(System.EventArgs.Empty);
    }
}
