using UnityEngine;
using System;

/// <summary>
/// Each frame sets local position, rotation and scale by sine waves around their initial values,
/// from the three settings. Each setting restarts its clock whenever the object is enabled.
/// </summary>
public class AnimateTransform : CalletorBehaviour
{
	private Transform mTransform;
	private float mInitialtime;

	public AnimateTransformPosition TransformPosition;
	public AnimateTransformRotation TransformRotation;
	public AnimateTransformScale TransformScale;

	protected override void Awake()
	{
		mTransform = transform;
		mInitialtime = Time.time;

		base.Awake();
	}

	void OnEnable()
	{
		Initialise();
	}

	private void Update()
	{
		UpdateTransformValues();
	}

	void UpdateTransformValues()
	{
		mTransform.localPosition = TransformPosition.Update();
		mTransform.localRotation = TransformRotation.Update();
		mTransform.localScale = TransformScale.Update();
	}

	public void Initialise()
	{
		TransformPosition.Initialise(mTransform.localPosition);
		TransformRotation.Initialise(mTransform.localRotation.eulerAngles);
		TransformScale.Initialise(mTransform.localScale);
	}
}

[Serializable]
public class AnimateTransformObject
{
	public float Delay;
	public int Loops;
	public float Frequency;

	protected float mCurrentDelay;

	public virtual void Initialise(Vector3 local)
	{
		mCurrentDelay = 0;
	}
}

[Serializable]
public class AnimateTransformPosition : AnimateTransformObject
{
	public TransformUIPosition PositionFactor;

	private Vector3 mInitialLocalPosition;

	public override void Initialise(Vector3 local)
	{
		mInitialLocalPosition = local;
		base.Initialise(local);
	}

	/// <summary>
	/// Frequency is the period in seconds: the wave completes one cycle every Frequency seconds
	/// after Delay. Loops of zero or less repeats forever. The offset is added to the initial
	/// position.
	/// </summary>
	public virtual Vector3 Update()
	{
		// Time.deltaTime is already scaled by timeScale, so this scales twice: at timeScale 0.5
		// the clock runs at a quarter speed.
		mCurrentDelay += Time.deltaTime * Time.timeScale;

		if (Frequency == 0)
		{
			return mInitialLocalPosition;
		}

		if (mCurrentDelay < Delay)
		{
			return mInitialLocalPosition;
		}

		float lWaveTime = mCurrentDelay / Frequency;

		if (Loops > 0 && lWaveTime > (float)Loops)
		{
			return mInitialLocalPosition;
		}

		// Both axes share one phase. For example, a factor of (2,1) swings along a line, not an
		// ellipse.
		float x = PositionFactor.x * Mathf.Sin(2 * Mathf.PI * lWaveTime);
		float y = PositionFactor.y * Mathf.Sin(2 * Mathf.PI * lWaveTime);

		return mInitialLocalPosition + new Vector3(x, y, 0);
	}
}

[Serializable]
public class AnimateTransformRotation : AnimateTransformObject
{
	public TransformUIRotation RotationFactor;

	private Vector3 mInitialLocalRotation;

	public override void Initialise(Vector3 local)
	{
		mInitialLocalRotation = local;
		base.Initialise(local);
	}

	public Quaternion Update()
	{
		mCurrentDelay += Time.deltaTime * Time.timeScale;

		if (Frequency == 0)
		{
			return Quaternion.Euler(mInitialLocalRotation);
		}

		if (mCurrentDelay < Delay)
		{
			return Quaternion.Euler(mInitialLocalRotation);
		}

		float lWaveTime = mCurrentDelay / Frequency;

		if (Loops > 0 && lWaveTime > (float)Loops)
		{
			return Quaternion.Euler(mInitialLocalRotation);
		}

		// Only z is animated, around the initial rotation.
		float z = RotationFactor.z * Mathf.Sin(2 * Mathf.PI * lWaveTime);
		return Quaternion.Euler(mInitialLocalRotation + new Vector3(0, 0, z));
	}
}
