// Stand-in for the engine's Animator: keeps parameters and a current state per layer. Its controller (an asset the
// start provides) names the layers' states and their transitions: a trigger or bool leads from a state (or any) to
// another, taken on the next frame (a trigger is used up), and a transition with no parameter is taken when the
// state has played its length (exit time). No blending; a state lasts as long as the clip the controller gives it
// (one second if none), looping, and calls the clip's events as it plays past their times. See README.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
	}

	// The controller asset: its layers' states ("Layer.State", the first of a layer is where it starts) and its
	// transitions: from a state (null: from any), on a parameter (null: once the state has played), to a state.
	public class RuntimeAnimatorController : Object
	{
		public List<string> states = new List<string>();
		public List<(string from, string parameter, string to)> transitions = new List<(string, string, string)>();
		// The clip a state plays, by state: its length and its events.
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
	}

	public struct AnimatorStateInfo
	{
		internal int mFullPathHash;
		internal int mShortNameHash;
		internal float mLength;
		internal float mTime;

		// The hash of the full path, "Layer.State".
		public int nameHash
		{
			get { return mFullPathHash; }
		}

		public float length
		{
			get { return mLength; }
		}

		// Grows past 1 as the state keeps playing.
		public float normalizedTime
		{
			get { return mLength > 0f ? mTime / mLength : 0f; }
		}

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == mFullPathHash || hash == mShortNameHash;
		}
	}

	public sealed class Animator : Behaviour, IFrameTick
	{
		// With no clips, every state lasts this long.
		const float kStateLength = 1f;

		Dictionary<int, float> mFloats = new Dictionary<int, float>();
		Dictionary<int, int> mIntegers = new Dictionary<int, int>();
		Dictionary<int, bool> mBools = new Dictionary<int, bool>();
		Dictionary<int, float> mLayerWeights = new Dictionary<int, float>();
		Dictionary<int, AnimatorStateInfo> mLayerStates = new Dictionary<int, AnimatorStateInfo>();
		List<string> mLayerNames = new List<string> { "Base Layer" };
		RuntimeAnimatorController mController;
		HashSet<int> mTriggers = new HashSet<int>();
		List<int> mRaised = new List<int>();

		public AnimatorCullingMode cullingMode { get; set; }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return mController; }
			set
			{
				mController = value;
				mLayerNames = new List<string> { "Base Layer" };
				mLayerStates.Clear();
				foreach (string state in value != null ? value.states : new List<string>())
				{
					string layer = state.Substring(0, state.LastIndexOf('.'));
					if (!mLayerNames.Contains(layer))
					{
						mLayerNames.Add(layer);
					}
					if (!mLayerStates.ContainsKey(mLayerNames.IndexOf(layer)))
					{
						Play(state, mLayerNames.IndexOf(layer));
					}
				}
			}
		}

		public int layerCount
		{
			get { return mLayerNames.Count; }
		}

		// The engine's hash of a name (CRC-32 of its UTF-8 bytes): the same value on every run.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1u)));
				}
			}
			return (int)~crc;
		}

		public void SetFloat(string name, float value) { mFloats[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { mFloats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return mFloats.TryGetValue(id, out float v) ? v : 0f; }
		public void SetInteger(string name, int value) { mIntegers[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { mIntegers[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return mIntegers.TryGetValue(id, out int v) ? v : 0; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return mBools.TryGetValue(id, out bool v) && v; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void ResetTrigger(string name) { SetBool(name, false); }
		public void ResetTrigger(int id) { SetBool(id, false); }

		public void SetBool(int id, bool value)
		{
			if (value && !GetBool(id))
			{
				mRaised.Add(id);
			}
			mBools[id] = value;
		}

		public void SetTrigger(int id)
		{
			mTriggers.Add(id);
			SetBool(id, true);
		}

		public string GetLayerName(int layerIndex)
		{
			return mLayerNames[layerIndex];
		}

		// The animation update: each trigger or bool raised since, still set, takes the transition it has from its
		// layer's state (or else from any state); a trigger is used up by it. Then each layer whose state has played
		// its length takes that state's exit transition.
		void TakeTransitions()
		{
			if (mController == null)
			{
				return;
			}
			List<int> raised = mRaised;
			mRaised = new List<int>();
			foreach (int id in raised.Where(GetBool))
			{
				var taken = mController.transitions.Where(t => t.parameter != null && StringToHash(t.parameter) == id)
					.OrderBy(t => t.from == null).FirstOrDefault(t => t.from == null || IsIn(t.from));
				if (taken.to != null)
				{
					Enter(taken.to);
					if (mTriggers.Contains(id))
					{
						mBools[id] = false;
					}
				}
			}
			foreach (var exit in mController.transitions.Where(t => t.parameter == null && IsIn(t.from)).ToList())
			{
				if (GetCurrentAnimatorStateInfo(LayerOf(exit.from)).normalizedTime >= 1f)
				{
					Enter(exit.to);
				}
			}
		}

		int LayerOf(string state)
		{
			return mLayerNames.IndexOf(state.Substring(0, state.LastIndexOf('.')));
		}

		bool IsIn(string state)
		{
			return GetCurrentAnimatorStateInfo(LayerOf(state)).nameHash == StringToHash(state);
		}

		void Enter(string state)
		{
			Play(state, LayerOf(state));
		}

		public float GetLayerWeight(int layerIndex)
		{
			return mLayerWeights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1f : 0f);
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			mLayerWeights[layerIndex] = weight;
		}

		// Records the state as the layer's current one; a short name is taken to be in that layer.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			layer = layer < 0 ? 0 : layer;
			string fullPath = stateName.Contains(".") ? stateName : (layer < mLayerNames.Count ? mLayerNames[layer] : "") + "." + stateName;
			Record(layer, StringToHash(fullPath), StringToHash(stateName.Substring(stateName.LastIndexOf('.') + 1)), normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Record(layer < 0 ? 0 : layer, stateNameHash, stateNameHash, normalizedTime);
		}

		void Record(int layer, int fullPathHash, int shortNameHash, float normalizedTime)
		{
			float length = ClipOf(fullPathHash)?.length ?? kStateLength;
			mLayerStates[layer] = new AnimatorStateInfo { mFullPathHash = fullPathHash, mShortNameHash = shortNameHash, mLength = length, mTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * length };
		}

		AnimationClip ClipOf(int fullPathHash)
		{
			return mController?.clips.FirstOrDefault(clip => StringToHash(clip.Key) == fullPathHash).Value;
		}

		// Until told to play, layer 0 is in a nameless state that began when the animator first ran.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return mLayerStates.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo { mLength = kStateLength };
		}

		// There are no transitions, so no next state.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		void IFrameTick.FrameTick(float deltaTime)
		{
			if (!mLayerStates.ContainsKey(0))
			{
				Record(0, 0, 0, 0f);
			}
			TakeTransitions();
			foreach (int layer in new List<int>(mLayerStates.Keys))
			{
				AnimatorStateInfo info = mLayerStates[layer];
				info.mTime += deltaTime;
				mLayerStates[layer] = info;
				ClipOf(info.mFullPathHash)?.SendEvents(gameObject, info.mTime - deltaTime, info.mTime, true);
			}
		}

		internal override void ResetEngineState(GameObject go)
		{
			base.ResetEngineState(go);
			mFloats = new Dictionary<int, float>(mFloats);
			mIntegers = new Dictionary<int, int>(mIntegers);
			mBools = new Dictionary<int, bool>(mBools);
			mLayerWeights = new Dictionary<int, float>(mLayerWeights);
			mLayerStates = new Dictionary<int, AnimatorStateInfo>(mLayerStates);
			mLayerNames = new List<string>(mLayerNames);
			mTriggers = new HashSet<int>(mTriggers);
			mRaised = new List<int>(mRaised);
		}
	}
}
