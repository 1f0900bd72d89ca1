using UnityEngine;
using System.Collections;

namespace DragonsVsAliens
{
	/// <summary>
	/// While enabled, repeatedly waits a random delay, plays every tween on this object and its
	/// children forward (in), then back (out). StartImidiate restarts the cycle without the delay.
	/// </summary>
	public class TweenInOutAtRandomDelay : MonoBehaviour
	{
		public float MinDelay = 2.0f;
		public float MaxDelay = 6.0f;

		private UITweener[] mTweens;
		private IEnumerator mRoutine;
		private bool mSkipDelay;

		void OnEnable()
		{
			Restart(false);
		}

		void OnDisable()
		{
			mRoutine = null;
		}

		public void StartImidiate()
		{
			Restart(true);
		}

		private void Restart(bool skipDelay)
		{
			if (mTweens == null)
				mTweens = GetComponentsInChildren<UITweener>();

			if (mRoutine != null)
				StopCoroutine(mRoutine);

			mSkipDelay = skipDelay;
			mRoutine = TweenInOut();
			StartCoroutine(mRoutine);
		}

		private IEnumerator TweenInOut()
		{
			while (true)
			{
				if (!mSkipDelay)
					yield return new WaitForSeconds(Random.Range(MinDelay, MaxDelay));
				mSkipDelay = false;

				float longest = 0.0f;
				foreach (UITweener tween in mTweens)
				{
					tween.PlayForward();
					longest = Mathf.Max(longest, tween.duration);
				}
				yield return new WaitForSeconds(longest);

				foreach (UITweener tween in mTweens)
				{
					tween.PlayReverse();
				}
				yield return new WaitForSeconds(longest);
			}
		}
	}
}
