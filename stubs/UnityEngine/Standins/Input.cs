// Stand-in for the engine's Input and Touch: plain static state that the program or a test sets. While fingers
// touch, the first one also moves the left mouse button, as the engine does with simulateMouseWithTouches. See README.
namespace UnityEngine
{
	public class Input
	{
		private static readonly bool[] mHeld = new bool[3];
		private static readonly bool[] mDown = new bool[3];
		private static readonly bool[] mUp = new bool[3];
		private static Vector3 mMousePosition;

		public static Touch[] touches { get; set; } = new Touch[0];
		public static bool simulateMouseWithTouches { get; set; } = true;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		static bool Simulated(int button)
		{
			return simulateMouseWithTouches && button == 0 && touches.Length > 0;
		}

		public static Vector3 mousePosition
		{
			get { return simulateMouseWithTouches && touches.Length > 0 ? (Vector3)touches[0].position : mMousePosition; }
			set { mMousePosition = value; }
		}

		// down/up say whether the button went down/up this frame; they stay set until the next call.
		public static void SetMouseButton(int button, bool held, bool down = false, bool up = false)
		{
			mHeld[button] = held;
			mDown[button] = down;
			mUp[button] = up;
		}

		public static bool GetMouseButton(int button)
		{
			return Simulated(button) ? touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled : mHeld[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Simulated(button) ? touches[0].phase == TouchPhase.Began : mDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return Simulated(button) ? touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled : mUp[button];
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
