/*
 * Turns a recognised point-cloud gesture into a petting animation on the player's dinosaur. A
 * long-touch start records the pointer position. When a gesture is later recognised, the
 * horizontal travel since that point picks the left or right variant, and the result goes to the
 * player's DinoPettingHandler. Gestures are ignored outside the paddock camera and while paint
 * mode is on.
 */
using UnityEngine;

public class DinoGestureManager : CalletorBehaviour
{
	Vector3 mInitialMousePosition;
	bool mAttachedToEvents;
	DinoPettingHandler mDinoPettingHandler;

	private void Start()
	{
		RegisterTouchHandler();
	}

	private void OnDestroy()
	{
		UnregisterTouchHandler();
	}

	/// <summary>
	/// The handler is looked up on the current player for every gesture. An unmatched template
	/// still reaches PlayAnimationByGestureType as None and still counts toward the petting
	/// achievement.
	/// </summary>
	private void OnCustomGesture(PointCloudGesture gesture)
	{
		if (CameraManager.Get().GetCameraMode() != CameraMode.Paddock)
		{
			return;
		}

		// don't do anim if we are painting
		if (PaddockDinoPaintManager.Get.PaintModeActive)
		{
			return;
		}

		mDinoPettingHandler = PlayerManager.Player.GetComponent<DinoPettingHandler>();
		DebugUtils.AssertMessage(mDinoPettingHandler != null, "DinoGestureManager.OnCustomGesture - mDinoPettingHandler is null");
		DinoPettingHandler.GestureType lType = GetGestureType(gesture.RecognizedTemplate.name);
		if (lType != DinoPettingHandler.GestureType.None)
		{
			InputManager.Get().OnReceiveValidPaddockGuesture();
		}
		mDinoPettingHandler.PlayAnimationByGestureType( lType );
		AchievementManager.Get.IncrementInteractionAchievement("ePetting", 1);
	}

	private DinoPettingHandler.GestureType GetGestureType(string gestureName)
	{
		// Example: a long touch starting at x 400 and ending at x 250 gives -150, so Balance
		// becomes BalanceLeft and Roll becomes RollRight. The reset to zero means a gesture with
		// no new long-touch start measures from the screen origin.
		Vector3 lDifference = Input.mousePosition - mInitialMousePosition;
		mInitialMousePosition = Vector3.zero;

		switch (gestureName)
		{
			case "Balance":
				{
					if (lDifference.x >= 0)
					{
						return DinoPettingHandler.GestureType.BalanceRight;
					}
					else
					{
						return DinoPettingHandler.GestureType.BalanceLeft;
					}
				}

			case "Nope":
				{
					return DinoPettingHandler.GestureType.Nope;
				}

			case "Petting":
				{
					return DinoPettingHandler.GestureType.Petting;
				}

			case "Roll":
				{
					if (lDifference.x >= 0)
					{
						return DinoPettingHandler.GestureType.RollLeft;
					}
					else
					{
						return DinoPettingHandler.GestureType.RollRight;
					}
				}

			case "Sneeze":
				{
					return DinoPettingHandler.GestureType.Sneeze;
				}

			default:
				{
					// gesture not handled
					DebugUtils.LogError("case not handled");
					break;
				}
		}

		return DinoPettingHandler.GestureType.None;
	}

	/// <summary>
	/// Subscribes at most once. If InputManager does not exist yet at Start, the subscription is
	/// skipped and not retried.
	/// </summary>
	private void RegisterTouchHandler()
	{
		if (mAttachedToEvents)
		{
			return;
		}

		if (InputManager.Get() == null)
		{
			return;
		}

		InputManager.Get().LongTouch.LongTouchStart += HandleLongTouchStart;
		mAttachedToEvents = true;
	}

	private void UnregisterTouchHandler()
	{
		if (!mAttachedToEvents)
		{
			return;
		}

		if (InputManager.Get() == null)
		{
			return;
		}

		InputManager.Get().LongTouch.LongTouchStart -= HandleLongTouchStart;
		mAttachedToEvents = false;
	}

	protected void HandleLongTouchStart(object sender, GestureEventArgs e)
	{
		mInitialMousePosition = Input.mousePosition;
	}
}
