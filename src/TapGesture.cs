using UnityEngine;
using System;

// A gesture that fires events for single and double taps.
// This will operate on a touch or mouse click.
public class TapGesture : Gesture
{
	private const float mDoubleClickLimit = 0.4f; // Longest time between clicks allowed 
	private const float mSingleClickLimit = 0.3f; // Longest time else a single click is made
	private const float mLockDuration = 0.4f; // How long clicks will be ignored for after doing a double click
	
	private TapState mSingle = new TapState();
	private TapState mDouble = new TapState();
	
	private float mSingleClickStart = -1f; // Time since first click
	private float mDoubleClickStart = -1f; // Time since the last click - used for a second one
	
	/// <summary>
	/// Written but never read.
	/// </summary>
	private int iFrameNumber = -1;
	private bool mDisableClicks = false; // Lock clicks when a double click has been pressed
	private float mLockEndTime = 0f; // Time at which locked clicks are allowed again
	
	//== Public Methods ======================================
	
	//-- Constructor ----------------------------------------
	public TapGesture()
	{
		
	}
	
	//-- Events ---------------------------------------------
	// Declare events
	public event TapHandler Single;
	public event TapHandler Double;
	
	// Declare event handlers
	public delegate void TapHandler(object sender, GestureEventArgs e);
	
	// Call events
	protected virtual void OnSingleTap(GestureEventArgs e)
	{
		if(Single != null)
		{
			Single(this, e);
		}
	}
	
	protected virtual void OnDoubleTap(GestureEventArgs e)
	{
		if(Double != null)
		{
			Double(this, e);
		}
	}
	
	//-- Gesture ---------------------------------------------
	public 
	override
	void Update(Touch[] touches)
	{
		// Only the first touch is looked at, and its tapCount decides which tracker gets it; a
		// third tap or more is ignored.
		foreach(Touch touch in touches)
		{
			// Single tap button
			if(touch.tapCount == 1)
			{
				// Once a single tap has been achieved, fire the event
				if(mSingle.Update(touch))
				{
					OnSingleTap(new GestureEventArgs(touch.position));
				}
			}
			else if(touch.tapCount == 2)
			{
				if(mDouble.Update(touch))
				{
					OnDoubleTap(new GestureEventArgs(touch.position));
				}
			}
			
			// Only the first touch is processed
			break;
		}
	}
	
	public 
	override
	void UpdateMouse()
	{
		// Don't process if we have this being processed
		if(mDisableClicks)
		{
			// After a double click, input is ignored until mLockEndTime, so a fast third click
			// cannot begin a new pair.
			if(Time.time < mLockEndTime)
			{
				return;
			}
			mDisableClicks = false;
		}
		
		// Set the timestamp for the first click - we need this so that we can check if the single tap was slow, and not actually a taget versus drag
		if(Input.GetMouseButtonDown(0))
		{
			mSingleClickStart = Time.time;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// Get the input
			Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			
			// Check time passed - confirm the taps after the timer has expired
			if(mSingleClickStart > 0f && 
				(Time.time - mSingleClickStart) < mSingleClickLimit)
			{
				OnSingleTap(new GestureEventArgs(position));
				mSingleClickStart = -1f;
			}
			
			// Fire off the event if we have already tapped within the second tap's timer
			float clickDelay = Time.time - mDoubleClickStart;
			if(mDoubleClickStart > 0f && 
				clickDelay < mDoubleClickLimit)
			{
				OnDoubleTap(new GestureEventArgs(position));
				
				mDoubleClickStart = -1f; // Reset the double tap time
				LockClicks(); // Lock clicks for a time so that we do glitch gesture motions and/or multiple events
			}
			else
			{
				// Set the timestamp for the second click (if any)
				mDoubleClickStart = Time.time;
				iFrameNumber = Time.frameCount;
			}
		}
	}
	
	private void LockClicks()
	{
		mDisableClicks = true;
		mLockEndTime = Time.time + mLockDuration;
	}
	
	//-- Private --------------------------------------------------------
	private 
	class
	TapState
	{
		/// <summary>
		/// A held touch counts as a tap only while it stays stationary for at most this many
		/// frames; the sixth stationary frame cancels it.
		/// </summary>
		private const int mMaxStationaryFrameCount = 5;
		
		public enum GestureState
		{
			Ready,
			InProgress,
		}
		
		private GestureState mState;
		
		private int mStationaryFrameCount;
		
		public 
		bool 
		Update(Touch touch)
		{
			switch(mState)
			{
				case GestureState.Ready:
				{
					// Only a fresh touch-down arms the tracker, so a touch that was already down
					// when tracking began never counts.
					if(touch.phase == TouchPhase.Began)
					{
						mState = GestureState.InProgress;
						mStationaryFrameCount = 0;
					}
					break;
				}
				case GestureState.InProgress:
				{
					switch(touch.phase)
					{
						case TouchPhase.Moved:
						case TouchPhase.Canceled:
						{
							// Any movement cancels the tap.
							mState = GestureState.Ready;
							break;
						}
						case TouchPhase.Stationary:
						{
							mStationaryFrameCount++;
							if(mStationaryFrameCount > mMaxStationaryFrameCount)
							{
								mState = GestureState.Ready;
							}
							break;
						}
						case TouchPhase.Ended:
						{
							mState = GestureState.Ready;
							return true;
						}
						case TouchPhase.Began:
						{
							break;
						}
						default:
						{
							DebugUtils.LogError("TapState.Update {0}, Touch phase {1} not recognised", mState, touch.phase);
							break;
						}
					}
					break;
				}
				default:
				{
					DebugUtils.LogError("Tap gesture state not recognised");
					break;
				}
			}
			
			return false;
		}
	}
}
