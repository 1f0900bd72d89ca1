using UnityEngine;

/// <summary>
/// Very basic script that will play the specified audio clip when the object is clicked on.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Play Sound")]
public class UISliderSound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
	}

	public Trigger trigger;
	public float PitchMultiplier;
	
	bool mIsOver = false;
	
	/// <summary>
	/// False when this component is disabled or an attached UIButton is disabled. No button at all
	/// counts as playable.
	/// </summary>
	bool canPlay
	{
		get
		{
			if (!enabled) return false;
			UIButton btn = GetComponent<UIButton>();
			return (btn == null) || btn.isEnabled;
		}
	}
	
	void Update()
	{
		PitchChange();
	}
	
	void OnPress(bool isPressed)
	{
		// Playback starts on every press and release. It is stopped again when the event matches
		// the chosen trigger.
		audio.Play();
		
		if (canPlay && ((isPressed && (trigger == Trigger.OnPress))
			|| (!isPressed && (trigger == Trigger.OnRelease))))
		{
			audio.Stop();
		}
	}
	
	//my method to change the pitch depending on the slider transform
	void PitchChange()
	{
		// Pitch follows the handle's x position: x 50 with multiplier 0.01 gives 1.5, and x 0
		// gives normal pitch.
		audio.pitch = transform.localPosition.x * PitchMultiplier + 1;
	}
}
