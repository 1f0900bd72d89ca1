/*
 * Changes an Animator on whatever enters this trigger and can put it back on exit. On entry it
 * either sets a named bool or float parameter or, when Parameter is empty, finds a layer by
 * LayerName and sets its weight, first storing the old value in mOriginalBool or mOriginalFloat.
 * On exit with ResetOnExit set, the stored value is written back, or a layer weight is eased back
 * through iTween, which calls UpdateReset with each tweened weight. The saved values are single
 * fields, so they hold only the originals from the most recent entry.
 */
using UnityEngine;

public class CutsceneAnimatorControl : CalletorBehaviour
{
	public string Parameter;
	public bool UseBool;
	public bool BoolValue;
	public bool UseFloat;
	public float FloatValue;
	public string LayerName;
	public bool ResetOnExit;
	public float EaseoutDuration;

    private bool mOriginalBool;
    private float mOriginalFloat;

    private int mLayerIndex;
	private Animator mAnimator;

    private void OnTriggerEnter(Collider other)
    {
        Animator animator = other.gameObject.GetComponent<Animator>();

        if (animator != null)
        {
            if (Parameter != string.Empty)
            {
                if (UseBool)
                {
                    mOriginalBool = animator.GetBool(Parameter);

                    animator.SetBool(Parameter, BoolValue);
                }
                else
                {
                    mOriginalFloat = animator.GetFloat(Parameter);

                    animator.SetFloat(Parameter, FloatValue);
                }
            }

            else if (LayerName != string.Empty)
            {
                // -1 means no layer matched, and it stays -1 if no name matches, so no weight is
                // stored or set below.
                mLayerIndex = -1;

                for (int i = 0; i < animator.layerCount; ++i)
                {
                    if (animator.GetLayerName(i) == LayerName)
                    {
                        mLayerIndex = i;
                        break;
                    }
                }

                if (mLayerIndex > -1)
                {
                    // The layer weight shares mOriginalFloat with the float-parameter path. Only
                    // one path runs per entry because a non-empty Parameter takes precedence.
                    mOriginalFloat = animator.GetLayerWeight(mLayerIndex);
                    animator.SetLayerWeight(mLayerIndex, FloatValue);
                }
            }
        }
    }

	void OnTriggerExit (Collider other)
	{
		Animator animator = other.gameObject.GetComponent<Animator>();
		
		if (animator != null)
		{
			if (ResetOnExit)
			{
				if (Parameter != string.Empty)
				{
					if (UseBool)
					{
						animator.SetBool(Parameter, mOriginalBool);				
					}
					else
					{
						animator.SetFloat(Parameter, mOriginalFloat);
					}
				}
				
				else if (LayerName != string.Empty)
				{
					if (EaseoutDuration > 0)
					{
                        // The Animator is kept so that UpdateReset knows which one to change.
                        // iTween calls UpdateReset by name on this GameObject as it tweens from
                        // FloatValue back to the saved weight over EaseoutDuration seconds.
                        mAnimator = animator;                     
                        iTween.ValueTo(gameObject, iTween.Hash("from", FloatValue, "to", mOriginalFloat, "time", EaseoutDuration, "onupdate", "UpdateReset"));
                    }
                    else
					{
						// Uses the layer index found on the matching OnTriggerEnter.
						animator.SetLayerWeight(mLayerIndex, mOriginalFloat);
					}
				}
			}
		}
	}

    /// <summary>
    /// Receives each step of the ease-out and applies it as the layer weight. For example, with
    /// FloatValue 1 and a saved weight of 0, f falls from 1 toward 0.
    /// </summary>
    public void UpdateReset(float f)
    {
        if (mAnimator != null)
            mAnimator.SetLayerWeight(mLayerIndex, f);
    }
}
