using UnityEngine;

/// <summary>
/// The screen shown while scenes load; showing and hiding switch its object on and off.
/// </summary>
public class LoadingScreen : CalletorBehaviour
{
	private static LoadingScreen sInstance;

	public static LoadingScreen Get
	{
		get { return sInstance; }
	}

	protected override void Awake()
	{
		base.Awake();
		sInstance = this;
	}

	public void ShowLoadingScreen()
	{
		DebugUtils.LogMessage(MessageFilter.Gui, "LoadingScreen.ShowLoadingScreen");
		gameObject.SetActive(true);
	}

	public void HideLoadingScreen()
	{
		DebugUtils.LogMessage(MessageFilter.Gui, "LoadingScreen.HideLoadingScreen");
		gameObject.SetActive(false);
	}
}
