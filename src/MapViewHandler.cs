/*
 * Wraps the world map and the mini map. Visibility is read from the NJG map singletons.
 * HideWorldMap queues callbacks that run once the world map's tween clip has had time to play, or
 * at once if the map is already hidden. The callbacks are one-shot, because the event is cleared
 * after each firing.
 */
using UnityEngine;

public class MapViewHandler : CalletorBehaviour
{
    public Animation WorldMapTweenInAnimation;
    public BoxCollider MiniMapCollider;
    
    private event System.EventHandler<System.EventArgs> WindowInAnimationFinished;
    
    private bool mWorldMapIsVisible = false;

    public bool IsWorldMapVisible
    {
        get 
        {
            return NJG.UIWorldMapBase.inst.isVisible;
        }
    }

    public bool IsMiniMapVisible
    {
        get
        {
            return NJG.UIMiniMapBase.inst.isVisible;
        }
    }

    public void ActivateMiniMap(bool status)
    {
        gameObject.SetActive(status);
    }
    
    public void HideWorldMap(System.EventHandler<System.EventArgs> OnFinishHide)
    {
        if (!IsWorldMapVisible) 
        {
            // Interpret the already hidden state 
            WindowInAnimationFinished += OnFinishHide;
            // The map is already hidden, so this callback runs now, together with any still
            // queued.
            OnWindowInAnimationFinished(System.EventArgs.Empty);
        }
        else 
        {
            WindowInAnimationFinished += OnFinishHide;
            // Every callback added before the wait ends runs when the first wait completes.
            StartCoroutine(OnWindowAnimationFinished());
        }
    }
    
    public void OnTap()
    {
        // This toggle is tracked apart from the NJG visibility and is used only to log the map
        // being opened.
        mWorldMapIsVisible = !mWorldMapIsVisible;
        if(mWorldMapIsVisible)
        {
             AnalyticsManager.Get.LogEvent(eAnalyticEventType.GAMEPLAY_MENU_Map);
        }
    }

    private System.Collections.IEnumerator OnWindowAnimationFinished()
    {
        yield return new WaitForSeconds(WorldMapTweenInAnimation[WorldMapTweenInAnimation.clip.name].length);        
        OnWindowInAnimationFinished(System.EventArgs.Empty);
        yield return 1;
    }

    private void OnWindowInAnimationFinished(System.EventArgs e)
    {
        System.EventHandler<System.EventArgs> handler = WindowInAnimationFinished;
        if (handler != null)
        {
            handler(this, e);            
        }
        WindowInAnimationFinished = null;
    }
}
