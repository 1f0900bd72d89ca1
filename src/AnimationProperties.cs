/*
 * Produces a pulsing scale for a UI transform. Initialise records a base scale, then each Update
 * call returns a scale that swings between a lower and an upper bound taken from the min and max
 * factors. The swing follows a squared sine that completes one pulse every Frequency seconds once
 * Delay has passed.
 */
using UnityEngine;

[System.Serializable]
public class AnimateTransformScale : AnimateTransformObject
{
	private TransformUIScale mScale;

	public TransformUIScale MinScaleFactor;

	public TransformUIScale MaxScaleFactor;

	private Vector3 mInitialScale;

	private float mOffsetX;

	private float mOffsetY;

	private float mMinX;

	private float mMaxX;

	private float mMinY;

	private float mMaxY;

	public AnimateTransformScale()
	{
	}

	public override void Initialise(Vector3 local)
	{
		// Only the first non-zero scale is kept, so calling Initialise again leaves the base
		// unchanged.
		if (mInitialScale == Vector3.zero)
		{
			mInitialScale = local;
		}

		base.Initialise(local);

		mScale = new TransformUIScale();

		mScale.x = mInitialScale.x;
		mScale.y = mInitialScale.y;

		mCurrentDelay = 0;
	}

	public Vector3 Update()
	{
		mCurrentDelay += Time.deltaTime * Time.timeScale;

		SetOffset();

		if (Frequency == 0)
		{
			return mInitialScale;
		}

		if (mCurrentDelay < Delay)
		{
			return mInitialScale;
		}

		float ratio = mCurrentDelay / Frequency;

		if (Loops > 0 && ratio > Loops)
		{
			return mInitialScale;
		}

		float rot = Mathf.PI * ratio;

		float fSin = Mathf.Sin(rot);

		// Sin squared of π·ratio goes 0→1→0 once per unit of ratio. For example, base 1,
		// MinScaleFactor 0.2 and MaxScaleFactor 0.3 give bounds 0.8 and 1.3, which are reached at
		// ratio 0 and 0.5.
		float final = Mathf.Pow(fSin, 2);

		Vector3 scaleTo = new Vector3(mOffsetX * final + mMinX, mOffsetY * final + mMinY, 1);
		return scaleTo;
	}

	private void SetOffset()
	{
		mMinX = mScale.x - MinScaleFactor.x * mScale.x;
		mMaxX = mScale.x + MaxScaleFactor.x * mScale.x;

		mMinY = mScale.y - MinScaleFactor.y * mScale.y;
		mMaxY = mScale.y + MaxScaleFactor.y * mScale.y;

		mOffsetX = mMaxX - mMinX;
		mOffsetY = mMaxY - mMinY;
	}
}

[System.Serializable]
public class TransformUIPosition
{
	public float x;

	public float y;
}

[System.Serializable]
public class TransformUIRotation
{
	public float z;
}

[System.Serializable]
public class TransformUIScale
{
	public float x;

	public float y;
}
