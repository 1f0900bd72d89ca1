using UnityEngine;

/// <summary>
/// On-screen direction buttons for the joystick controls. Each button reports its NGUI OnPress to
/// this component, which answers Left/Right/Up while that button is held. Exposed through the
/// static Get.
/// </summary>
public class OnScreenJoystick : CalletorBehaviour
{
	public static OnScreenJoystick Get { get; private set; }

	public GameObject LeftButton;
	public GameObject RightButton;
	public GameObject UpButton;

	private bool mLeft;
	private bool mRight;
	private bool mUp;

	protected override void Awake()
	{
		base.Awake();

		Get = this;

		Listen(LeftButton).Pressed = isPressed => mLeft = isPressed;
		Listen(RightButton).Pressed = isPressed => mRight = isPressed;
		Listen(UpButton).Pressed = isPressed => mUp = isPressed;
	}

	void OnDisable()
	{
		// A button released while hidden never reports it, so nothing stays held.
		mLeft = mRight = mUp = false;
	}

	public bool Any()
	{
		return mLeft || mRight || mUp;
	}

	public bool Left()
	{
		return mLeft;
	}

	public bool Right()
	{
		return mRight;
	}

	public bool Up()
	{
		return mUp;
	}

	private static ButtonPressListener Listen(GameObject button)
	{
		return button.AddComponent<ButtonPressListener>();
	}

	/// <summary>
	/// Sits on one button and forwards NGUI's OnPress(bool) for it.
	/// </summary>
	private class ButtonPressListener : MonoBehaviour
	{
		public System.Action<bool> Pressed;

		void OnPress(bool isPressed)
		{
			if (Pressed != null)
				Pressed(isPressed);
		}
	}
}
