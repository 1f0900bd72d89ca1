/*
 * Singleton registry that maps each CutsceneType to a CutsceneHandler among its children,
 * including inactive ones, and starts cutscenes by type. The first handler found for a type is
 * kept, and later ones with the same type are only logged. GetCurrentlyPlayingCutscene searches
 * the children again and returns the first handler whose IsPlaying is set, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutsceneManager : CalletorBehaviour
{
	private static CutsceneManager mInstance;
	private Dictionary<CutsceneHandler.CutsceneType, CutsceneHandler> mStoryBookCutscene;
	
	public static CutsceneManager Get
	{
		get
		{
			return mInstance;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		// The last CutsceneManager to wake becomes the instance that Get returns.
		mInstance = this;
		
		CutsceneHandler[] cutScenes = GetComponentsInChildren<CutsceneHandler>(true);
		
		mStoryBookCutscene = new Dictionary<CutsceneHandler.CutsceneType, CutsceneHandler>();
		foreach (CutsceneHandler storyCutscene in cutScenes)
		{
            try
            {
                // Dictionary.Add throws on a duplicate key. The catch turns that into a log
                // message, so the first handler stays registered.
                mStoryBookCutscene.Add(storyCutscene.CurrentCutsceneType, storyCutscene);
            }
            catch
            {
                DebugUtils.LogMessage("Dictonery already have same Key " + storyCutscene.CurrentCutsceneType);
            }                        
		}
	}
	
	public void PlayCutScene(CutsceneHandler.CutsceneType cutsceneToPlay)
	{
		CutsceneHandler cutsceneHandler;
		bool objFound = mStoryBookCutscene.TryGetValue(cutsceneToPlay, out cutsceneHandler);
		
		if(objFound == false)
		{
            DebugUtils.LogMessage(" Cutscene looking for not available in Dictionary<,> " + cutsceneToPlay.ToString());
			return;
		}
		
		cutsceneHandler.PlayCutScene();
	}
	
	public CutsceneHandler GetCurrentlyPlayingCutscene()
	{
		CutsceneHandler[] cutScenes = GetComponentsInChildren<CutsceneHandler>(true);
		foreach(CutsceneHandler cutScene in cutScenes)
		{
            if (cutScene.IsPlaying)
            {
                return cutScene;
            }
		}
		
		return null;
	}
}
