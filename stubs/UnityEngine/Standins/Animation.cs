// Stand-in for the engine's legacy Animation: clip states run against the frame clock and stop at their length, calling
// their clips' events on the way; nothing moves. See README.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
	}

	public abstract class TrackedReference
	{
		public static implicit operator bool(TrackedReference reference)
		{
			return !ReferenceEquals(reference, null);
		}
	}

	public sealed class AnimationClip : Object
	{
		// Settable: clips carry no data here, so a scene or test gives them their length and events.
		public float length { get; set; }

		// The functions the clip calls on its object as it plays past their times.
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];

		public void AddEvent(AnimationEvent evt)
		{
			events = events.Concat(new[] { evt }).ToArray();
		}

		// Sends each event whose time, repeated every length while the clip loops, lies in (from, to].
		internal void SendEvents(GameObject go, float from, float to, bool loop)
		{
			foreach (AnimationEvent evt in events)
			{
				for (float at = evt.time; at <= to && (loop || at == evt.time); at += length > 0f ? length : float.PositiveInfinity)
				{
					if (at > from)
					{
						Engine.SendMessage(go, evt.functionName, null);
					}
				}
			}
		}
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public sealed class AnimationState : TrackedReference
	{
		// A state is playing while it is enabled.
		public bool enabled { get; set; }
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip.length; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable, IFrameTick
	{
		List<AnimationState> mStates = new List<AnimationState>();
		List<string> mQueue = new List<string>();
		AnimationClip mClip;

		public AnimationCullingType cullingType { get; set; }
		// Set, the default clip plays when the object becomes active; the level that holds the animation sets it.
		public bool playAutomatically { get; set; }

		// The default clip: the one set, else the first state's, else a blank placeholder.
		public AnimationClip clip
		{
			get
			{
				if (mClip == null)
				{
					mClip = mStates.Count > 0 ? mStates[0].clip : new AnimationClip { name = "default" };
				}
				return mClip;
			}
			set { mClip = value; }
		}

		// States are made on demand, each with a clip of its name (the default clip for its name).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = mStates.Find(s => s.name == name);
				if (state == null)
				{
					state = new AnimationState { name = name, clip = mClip != null && mClip.name == name ? mClip : new AnimationClip { name = name } };
					mStates.Add(state);
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get { return mStates.Exists(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = mStates.Find(s => s.name == name);
			return state != null && state.enabled;
		}

		public bool Play()
		{
			return Play(clip.name);
		}

		internal void Activated()
		{
			if (enabled && playAutomatically && mClip != null)
			{
				Play();
			}
		}

		// Plays from the time the game set; a state standing at its end for its direction starts over.
		public bool Play(string name)
		{
			mQueue.Clear();
			Start(name);
			return true;
		}

		public void CrossFade(string name)
		{
			Play(name);
		}

		// Starts once nothing else plays.
		public AnimationState CrossFadeQueued(string name)
		{
			if (isPlaying)
			{
				mQueue.Add(name);
			}
			else
			{
				Start(name);
			}
			return this[name];
		}

		public void Stop()
		{
			mQueue.Clear();
			mStates.ForEach(Stop);
		}

		public IEnumerator GetEnumerator()
		{
			if (mClip != null)
			{
				_ = this[mClip.name];
			}
			return mStates.ToArray().GetEnumerator();
		}

		void Start(string name)
		{
			AnimationState state = this[name];
			foreach (AnimationState other in mStates)
			{
				if (other != state)
				{
					Stop(other);
				}
			}
			if (state.speed < 0f ? state.time <= 0f : state.time >= state.length)
			{
				state.time = state.speed < 0f ? state.length : 0f;
			}
			state.enabled = true;
			state.weight = 1f;
		}

		static void Stop(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
			state.weight = 0f;
		}

		// Playing states advance by deltaTime * speed; a looping one wraps, any other stops (rewound) at its end.
		void IFrameTick.FrameTick(float deltaTime)
		{
			foreach (AnimationState state in mStates)
			{
				if (!state.enabled)
				{
					continue;
				}
				float from = state.time;
				state.time += deltaTime * state.speed;
				state.clip.SendEvents(gameObject, from, state.time, state.wrapMode == WrapMode.Loop);
				if (state.wrapMode == WrapMode.Loop && state.length > 0f)
				{
					state.time = Mathf.Repeat(state.time, state.length);
				}
				else if (state.speed < 0f ? state.time <= 0f : state.time >= state.length)
				{
					Stop(state);
				}
			}
			if (mQueue.Count > 0 && !isPlaying)
			{
				string next = mQueue[0];
				mQueue.RemoveAt(0);
				Start(next);
			}
		}

		internal override void ResetEngineState(GameObject go)
		{
			base.ResetEngineState(go);
			mStates = mStates.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, time = s.time, speed = s.speed, weight = s.weight, wrapMode = s.wrapMode, enabled = s.enabled });
			mQueue = new List<string>(mQueue);
		}
	}
}
