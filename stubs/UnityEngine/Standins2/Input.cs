// Stand-in for the engine's Input and Touch: plain static state that the program or a test sets. See README.
namespace UnityEngine
{
	public class Input
	{
		private static readonly bool[] mHeld = new bool[3];
		private static readonly bool[] mDown = new bool[3];
		private static readonly bool[] mUp = new bool[3];

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];

		// down/up say whether the button went down/up this frame; they stay set until the next call.
		public static void SetMouseButton(int button, bool held, bool down = false, bool up = false)
		{
			mHeld[button] = held;
			mDown[button] = down;
			mUp[button] = up;
		}

		public static bool GetMouseButton(int button)
		{
			return mHeld[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return mUp[button];
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}
}
