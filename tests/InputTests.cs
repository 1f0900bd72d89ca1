/*
 * Drives the gesture recognisers of InputManager with made-up touches on a device platform and
 * checks which gesture events they raise. Each frame's fingers are written whole into
 * Input.touches before one engine frame runs, and handlers append event names to a list in the
 * order they fire. Each scenario clears the list, plays its touches, ends on an empty frame so no
 * finger stays down, and then compares the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InputTests : EngineTest
{
	/// <summary>
	/// deltaTime is the engine's frame time, so a delta reads as a speed: at 1/30 s a frame, a
	/// 40-pixel delta is 1200 pixels per second.
	/// </summary>
	static Touch Finger(int id, Vector2 position, TouchPhase phase, Vector2 delta = default(Vector2), int taps = 1)
	{
		return new Touch { fingerId = id, position = position, phase = phase, deltaPosition = delta, deltaTime = Engine.FrameTime, tapCount = taps };
	}

	// The fingers on the screen for the next frame.
	static void Touching(params Touch[] fingers)
	{
		// The array replaces the last frame's fingers, so a finger left out has left the screen;
		// Touching() with no fingers clears them all.
		Input.touches = fingers;
		Engine.RunFrame();
	}

	[Fact]
	public void OnADeviceTouchesBecomeTapsLongTouchesSwipesSlashesStrokesPinchesAndTwists()
	{
		// Set before StartGame, so the level loads with the device platform already in place.
		Engine.Platform = RuntimePlatform.IPhonePlayer;
		StartGame();
		InputManager input = InputManager.Get();
		// Kept in firing order, since the assertions below compare sequences and not just sets.
		List<string> heard = new List<string>();
		input.Tap.Single += (s, e) => heard.Add("tap");
		input.Tap.Double += (s, e) => heard.Add("double");
		input.LongTouch.LongTouchStart += (s, e) => heard.Add("hold");
		input.LongTouch.LongTouchEnd += (s, e) => heard.Add("release");
		input.FreeformSwipe.SwipeEnd += (s, e) => heard.Add("swipe");
		input.CombatSlash.SwipeEnd += (s, e) => heard.Add("slash");
		input.Stroke.StrokeEnd += (s, e) => heard.Add("stroke");
		input.PinchOut.PinchProgress += (s, e) => heard.Add("pinch out");
		input.PinchIn.PinchEnd += (s, e) => heard.Add("pinch in ends");
		input.ThreeFingerTwist.ThreeFingerTwistInProgress += (s, e) => heard.Add("twist");
		Vector2 at = new Vector2(700, 500);

		// A quick tap, then a second one as the device counts it (a stroke ends with each, too).
		Touching(Finger(0, at, TouchPhase.Began));
		Touching(Finger(0, at, TouchPhase.Ended));
		// A frame with no fingers between the taps, so the second one starts a fresh touch.
		Touching();
		Touching(Finger(0, at, TouchPhase.Began, taps: 2));
		Touching(Finger(0, at, TouchPhase.Ended, taps: 2));
		Touching();
		Assert.Equal(new[] { "hold", "tap", "release", "hold", "double", "release" }, heard.FindAll(h => h != "stroke"));

		// A finger held still is a long touch and no tap.
		heard.Clear();
		Touching(Finger(0, at, TouchPhase.Began));
		// Ten stationary frames with no movement; the assertion expects hold and release but no
		// tap.
		for (int i = 0; i < 10; i++)
		{
			Touching(Finger(0, at, TouchPhase.Stationary));
		}
		Touching(Finger(0, at, TouchPhase.Ended));
		Touching();
		Assert.Equal(new[] { "hold", "release" }, heard.FindAll(h => h != "stroke"));

		// A fast straight drag is a swipe, a slash and a stroke.
		heard.Clear();
		Touching(Finger(0, at, TouchPhase.Began));
		for (int i = 1; i <= 5; i++)
		{
			// Each frame moves 40 pixels with a matching delta, reaching 200 after five frames,
			// where the finger is lifted.
			Touching(Finger(0, at + new Vector2(40 * i, 0), TouchPhase.Moved, new Vector2(40, 0)));
		}
		Touching(Finger(0, at + new Vector2(200, 0), TouchPhase.Ended));
		Touching();
		// Unfiltered here, so the stroke must come last, after the swipe and the slash.
		Assert.Equal(new[] { "hold", "release", "swipe", "slash", "stroke" }, heard);

		// Two fingers moving apart pinch out, which ends a pinch in.
		heard.Clear();
		Touching(Finger(0, at, TouchPhase.Began), Finger(1, at + new Vector2(100, 0), TouchPhase.Began));
		for (int i = 1; i <= 3; i++)
		{
			// The gap between the fingers grows by 40 pixels a frame: 100, 140, 180, 220.
			Touching(Finger(0, at - new Vector2(20 * i, 0), TouchPhase.Moved, new Vector2(-20, 0)), Finger(1, at + new Vector2(100 + 20 * i, 0), TouchPhase.Moved, new Vector2(20, 0)));
		}
		Touching(Finger(0, at - new Vector2(60, 0), TouchPhase.Ended), Finger(1, at + new Vector2(160, 0), TouchPhase.Ended));
		Touching();
		// At least three, one for each moved frame, with room for more progress reports.
		Assert.True(heard.FindAll(h => h == "pinch out").Count >= 3);
		Assert.Equal(1, heard.FindAll(h => h == "pinch in ends").Count);

		// A moment later three fingers down, the middle one lifted: the other two, moving apart, pinch out all the same.
		heard.Clear();
		Touching();
		Vector2 right = at + new Vector2(100, 0);
		Touching(Finger(0, at, TouchPhase.Began), Finger(1, at + new Vector2(50, 200), TouchPhase.Began), Finger(2, right, TouchPhase.Began));
		// Finger 1 ends here and is left out of the next frame's array.
		Touching(Finger(0, at, TouchPhase.Stationary), Finger(1, at + new Vector2(50, 200), TouchPhase.Ended), Finger(2, right, TouchPhase.Stationary));
		Touching(Finger(0, at, TouchPhase.Stationary), Finger(2, right, TouchPhase.Stationary));
		for (int i = 1; i <= 3; i++)
		{
			Touching(Finger(0, at - new Vector2(20 * i, 0), TouchPhase.Moved, new Vector2(-20, 0)), Finger(2, right + new Vector2(20 * i, 0), TouchPhase.Moved, new Vector2(20, 0)));
		}
		Touching();
		Assert.Empty(Engine.Exceptions);
		// Exactly one pinch-out progress per moved frame, as the gap grows from 100 to 160.
		Assert.Equal(3, heard.FindAll(h => h == "pinch out").Count);

		// Three fingers put on the twist sprite and turned twist.
		heard.Clear();
		Vector2 sprite = CameraManager.Get().UICamera.WorldToScreenPoint(GameObject.Find("ThreeFingerTwistSprite").transform.position);
		// Three points about 30 pixels from the sprite's centre, 120 degrees apart, since 26
		// squared plus 15 squared is about 30 squared.
		Vector2[] starts = { sprite + new Vector2(0, 30), sprite + new Vector2(26, -15), sprite + new Vector2(-26, -15) };
		Touching(Finger(0, starts[0], TouchPhase.Began), Finger(1, starts[1], TouchPhase.Began), Finger(2, starts[2], TouchPhase.Began));
		// Each finger moves about 10 pixels along its circle's tangent, all counterclockwise, so
		// the three turn together.
		Touching(Finger(0, starts[0] + new Vector2(-10, 0), TouchPhase.Moved), Finger(1, starts[1] + new Vector2(5, 9), TouchPhase.Moved), Finger(2, starts[2] + new Vector2(5, -9), TouchPhase.Moved));
		Touching(Finger(0, starts[0] + new Vector2(-10, 0), TouchPhase.Ended), Finger(1, starts[1] + new Vector2(5, 9), TouchPhase.Ended), Finger(2, starts[2] + new Vector2(5, -9), TouchPhase.Ended));
		Touching();
		Assert.Contains("twist", heard);
		Assert.Empty(Engine.Exceptions);
	}
}
