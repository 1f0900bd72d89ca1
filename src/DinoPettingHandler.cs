/*
 * Plays petting animations on this dinosaur and shows sparkles under the pointer during a long
 * touch. PlayAnimationByGestureType maps each gesture onto the action of the same name on
 * DinoBehavior. The long-touch progress event moves and starts the sparkle emitter only while the
 * game is in paddock mode, this dinosaur is the player's and paint mode is off. The long-touch end
 * event stops it.
 */
using UnityEngine;

public class DinoPettingHandler : CalletorBehaviour
{
	public enum GestureType
	{
		None,
		Petting,
		RollLeft,
		RollRight,
		Sneeze,
		BalanceRight,
		BalanceLeft,
		Nope
	}

	public GameObject mSparklesObject;
	bool mAttachedToEvents;
	DinoBehavior mDinoBehavior;
	/// <summary>
	/// Stays null when mSparklesObject is unset.
	/// </summary>
	ParticleEmitter mSparklesParticle;
	private bool mIsPetting;

	void Start()
	{
		RegisterTouchHandler();
		mDinoBehavior = gameObject.GetComponent<DinoBehavior>();
		if (mSparklesObject == null)
		{
			return;
		}

		mSparklesParticle = mSparklesObject.GetComponentInChildren<ParticleEmitter>();
		DebugUtils.AssertMessage(mSparklesParticle != null, "DinoPettingHandler.Start - mSparklesParticle is null");
	}

	private void OnDisable()
	{
		UnregisterTouchHandler();
	}

	/// <summary>
	/// None falls to the default branch, which only logs an error and plays no animation.
	/// DinoGestureManager passes None for unmatched gestures.
	/// </summary>
	public void PlayAnimationByGestureType( GestureType gestureType )
	{
		switch (gestureType)
		{
			case GestureType.BalanceLeft:
				{
					mDinoBehavior.PlayAnimation(PlayerManager.ActionType.BalanceLeft);
					break;
				}

			case GestureType.BalanceRight:
				{
					mDinoBehavior.PlayAnimation(PlayerManager.ActionType.BalanceRight);
					break;
				}

			case GestureType.Petting:
				{
					mDinoBehavior.PlayAnimation(PlayerManager.ActionType.Petting);
					break;
				}

			case GestureType.Sneeze:
				{
					mDinoBehavior.PlayAnimation(PlayerManager.ActionType.Sneeze);
					break;
				}

			case GestureType.RollLeft:
				{
					mDinoBehavior.PlayAnimation(PlayerManager.ActionType.RollLeft);
					break;
				}

			case GestureType.RollRight:
				{
					mDinoBehavior.PlayAnimation(PlayerManager.ActionType.RollRight);
					break;
				}

			case GestureType.Nope:
				{
					mDinoBehavior.PlayAnimation(PlayerManager.ActionType.Nope);
					break;
				}

			default:
				{
					DebugUtils.LogError("default state is not handled");
					break;
				}
		}
	}

	/// <summary>
	/// Called only from Start, which Unity runs once per component. Once OnDisable detaches the
	/// handlers, enabling the component again does not reattach them. A missing InputManager at
	/// Start also leaves them unattached.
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

		InputManager.Get().LongTouch.LongTouchEnd += HandleLongTouchEnd;
		InputManager.Get().LongTouch.LongTouchProgress += HandleLongTouchProgress;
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

		InputManager.Get().LongTouch.LongTouchEnd -= HandleLongTouchEnd;
		InputManager.Get().LongTouch.LongTouchProgress -= HandleLongTouchProgress;
		mAttachedToEvents = false;
	}

	protected void HandleLongTouchEnd(object sender, LongTouchEventArgs e)
	{
		if (mSparklesParticle == null)
		{
			return;
		}

		mSparklesParticle.emit = false;
	}

	protected void HandleLongTouchProgress(object sender, LongTouchEventArgs e)
	{
		if (GameManager.Get().CurrentPlayModeType != GameManager.PlayModeType.Paddock || 
			PlayerManager.Get().PlayerBehavior != mDinoBehavior ||
			PaddockDinoPaintManager.Get.PaintModeActive || mSparklesParticle == null )
	    {
			return;
	    }

		// Subtracting (0,0,-3) raises z by 3. Because the mouse position has z 0, the sparkles
		// land 3 world units in front of the main camera, under the pointer.
		Vector3 clickPosition = Input.mousePosition - new Vector3(0, 0, -3);
		mSparklesObject.transform.position = Camera.main.ScreenToWorldPoint(clickPosition);
		mSparklesParticle.emit = true;
	}
}
