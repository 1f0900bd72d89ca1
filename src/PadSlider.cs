using UnityEngine;

/// <summary>
/// The pad controls' speed slider; it slides onto the screen with its TweenPosition. Exposed
/// through the static Get.
/// </summary>
public class PadSlider : CalletorBehaviour
{
	public static PadSlider Get { get; private set; }

	public UISlider Slider;
	public TweenPosition IntoScreenTween;

	protected override void Awake()
	{
		base.Awake();

		Get = this;

		if (Slider == null)
			Slider = GetComponentInChildren<UISlider>();
		if (IntoScreenTween == null)
			IntoScreenTween = GetComponent<TweenPosition>();
	}

	public void TweenIntoScreen()
	{
		DebugUtils.LogMessage(MessageFilter.Gui, "PadSlider: TweenIntoScreen");
		IntoScreenTween.PlayForward();
	}
}
