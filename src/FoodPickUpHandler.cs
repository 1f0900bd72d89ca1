/*
 * Shows one food pickup at a time, counting down from the last array entry. When the shown index
 * drops below 1, it stops the player's behaviour and marks food finished. After 30 seconds of
 * Update time, it shows the last entry again.
 */
using UnityEngine;

public class FoodPickUpHandler : CalletorBehaviour
{
	public GameObject[] FoodPickUps;

	private float mCurrentRespawnTime;

	private bool mFoodFinished;

	private int mCurrentFoodPickUpID;

	private readonly float mRespawnTime = 30.0f;

	public bool IsFoodFinished
	{
		get
		{
			return mFoodFinished;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	void Start()
	{
		RespawnFood();
	}

	void Update()
	{
		if (!mFoodFinished)
		{
			return;
		}

		if (mCurrentRespawnTime >= mRespawnTime)
		{
			RespawnFood();
		}
		else
		{
			// The timer only runs while food is finished and restarts from zero in RespawnFood.
			mCurrentRespawnTime += Time.deltaTime;
		}
	}

	public void ShowNextFood()
	{
		mCurrentFoodPickUpID--;

		ShowFoodByID(mCurrentFoodPickUpID);
	}

	private void RespawnFood()
	{
		mCurrentFoodPickUpID = FoodPickUps.Length - 1;

		ShowFoodByID(mCurrentFoodPickUpID);

		mCurrentRespawnTime = 0;

		mFoodFinished = false;
	}

	private void ShowFoodByID(int id)
	{
		for (int i = 0; i < FoodPickUps.Length; i++)
		{
			if (i == id)
			{
				FoodPickUps[i].SetActive(true);
			}
			else
			{
				FoodPickUps[i].SetActive(false);
			}
		}

		// Index 0 also counts as finished. With four entries, food shows at 3, 2 and 1, then
		// finishes when ShowNextFood reaches 0, while that entry is still visible.
		if (id < 1)
		{
			FoodFinished();

			return;
		}
	}

	private void FoodFinished()
	{
		PlayerManager.Get().PlayerBehavior.StopBehavior = true;

		DinoNavigationHandler d = PlayerManager.Get().PlayerBehavior.gameObject.GetComponent<DinoNavigationHandler>();

		if (d.GetControlSystemPreset() == eControlSystem_Preset.TapHoldAndRun)
		{
			d.SetControlPreset(eControlSystem_Preset.TapHoldAndRun, d.mCurrentControlSystemPresetInverted);
		}

		mFoodFinished = true;
	}
}
