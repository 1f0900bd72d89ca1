using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives a dinosaur's Animator by PlayerManager.ActionType: each action maps to an Animator
/// parameter name (the "AnimatorParameters" file) and to the hashes of its states (the
/// "AnimatorStateHashes" file).
/// </summary>
public class DinoAnimationHandler : CalletorBehaviour
{
	/// <summary>
	/// Layer holding the look-around that overlays the run; LerpRunLookAroundAnimation blends its
	/// weight.
	/// </summary>
	private const string RUN_LOOK_AROUND_LAYER = "RunLookAround";
	private const float RUN_LOOK_AROUND_BLEND_SPEED = 2.0f;

	private Animator mAnimator;
	private Dictionary<PlayerManager.ActionType, string> mParameters = new Dictionary<PlayerManager.ActionType, string>();
	private Dictionary<PlayerManager.ActionType, List<int>> mStateHashes = new Dictionary<PlayerManager.ActionType, List<int>>();
	/// <summary>
	/// Every trigger set so far, so ResetAll clears them without touching the float parameters.
	/// </summary>
	private HashSet<string> mTriggers = new HashSet<string>();
	private int mRunLookAroundLayer = -1;

	public void InitialiseAnimation(string parametersFile, string stateHashesFile)
	{
		mAnimator = GetComponent<Animator>();
		if (mAnimator == null)
		{
			mAnimator = GetComponentInChildren<Animator>();
		}
		DebugUtils.AssertMessage(mAnimator != null, "DinoAnimationHandler: no Animator on " + name);

		TextAsset parameterData = Resources.Load(parametersFile) as TextAsset;
		if (parameterData != null)
		{
			foreach (AnimatorParameterInfo.ParameterInfo info in Serialization.DeserialiseFromTextAsset<AnimatorParameterInfo>(parameterData).ParametersInfo)
			{
				mParameters[info.Type] = info.Name;
			}
		}
		else
		{
			DebugUtils.LogError("DinoAnimationHandler: missing resource " + parametersFile);
		}

		TextAsset hashData = Resources.Load(stateHashesFile) as TextAsset;
		if (hashData != null)
		{
			foreach (AnimationHashInfo.AnimationInfo info in Serialization.DeserialiseFromTextAsset<AnimationHashInfo>(hashData).AnimationsInfo)
			{
				if (!mStateHashes.ContainsKey(info.Type))
				{
					mStateHashes.Add(info.Type, new List<int>());
				}
				mStateHashes[info.Type].Add(Animator.StringToHash(info.Name));
			}
		}
		else
		{
			DebugUtils.LogError("DinoAnimationHandler: missing resource " + stateHashesFile);
		}

		mRunLookAroundLayer = GetLayerIndex(RUN_LOOK_AROUND_LAYER);
	}

	public void SetTrigger(PlayerManager.ActionType action)
	{
		string parameter = GetParameterName(action);
		if (parameter == null)
			return;

		mTriggers.Add(parameter);
		mAnimator.SetTrigger(parameter);
	}

	public void Reset(PlayerManager.ActionType action)
	{
		string parameter = GetParameterName(action);
		if (parameter == null)
			return;

		mAnimator.ResetTrigger(parameter);
	}

	public void ResetAll()
	{
		foreach (string trigger in mTriggers)
		{
			mAnimator.ResetTrigger(trigger);
		}
	}

	public void SetFloat(PlayerManager.ActionType action, float value)
	{
		string parameter = GetParameterName(action);
		if (parameter == null)
			return;

		mAnimator.SetFloat(parameter, value);
	}

	public void SetParameterFloat(string parameter, float value)
	{
		mAnimator.SetFloat(parameter, value);
	}

	public bool IsAnimationState(PlayerManager.ActionType action)
	{
		return IsAnimationState(0, action);
	}

	/// <summary>
	/// True when the layer's current state is one of the states listed for the action.
	/// </summary>
	public bool IsAnimationState(int layer, PlayerManager.ActionType action)
	{
		List<int> hashes;
		if (!mStateHashes.TryGetValue(action, out hashes))
			return false;

		return hashes.Contains(mAnimator.GetCurrentAnimatorStateInfo(layer).nameHash);
	}

	public bool IsInTransition(int layer)
	{
		return mAnimator.IsInTransition(layer);
	}

	public AnimatorStateInfo GetCurrentAnimStateInfo(int layer)
	{
		return mAnimator.GetCurrentAnimatorStateInfo(layer);
	}

	public AnimatorStateInfo GetNextAnimStateInfo(int layer)
	{
		return mAnimator.GetNextAnimatorStateInfo(layer);
	}

	/// <summary>
	/// -1 when the Animator has no layer of that name.
	/// </summary>
	public int GetLayerIndex(string layerName)
	{
		for (int i = 0; i < mAnimator.layerCount; ++i)
		{
			if (mAnimator.GetLayerName(i) == layerName)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Called every frame: eases the look-around layer's weight toward 1 while the flag is on and
	/// back toward 0 when it is off.
	/// </summary>
	public void LerpRunLookAroundAnimation(bool lookAround)
	{
		if (mRunLookAroundLayer == -1)
			return;

		float weight = mAnimator.GetLayerWeight(mRunLookAroundLayer);
		float target = lookAround ? 1.0f : 0.0f;
		mAnimator.SetLayerWeight(mRunLookAroundLayer, Mathf.Lerp(weight, target, Time.deltaTime * RUN_LOOK_AROUND_BLEND_SPEED));
	}

	private string GetParameterName(PlayerManager.ActionType action)
	{
		string parameter;
		if (mParameters.TryGetValue(action, out parameter))
			return parameter;

		DebugUtils.LogMessage(MessageFilter.Gfx, "DinoAnimationHandler: no Animator parameter for " + action);
		return null;
	}
}
