/*
 * Shows one nurturing value of the current player as a slider, a percentage label and a threshold
 * marker. Awake caches the child widgets and the background width. Start subscribes to player
 * changes and places the marker; every player change re-runs UpdateSlider. Each frame, Update
 * reads the value from the cached player behaviour and recolours the label and marker.
 */
using UnityEngine;

public class NurturingSliderHandler : CalletorBehaviour 
{
	public PlayerManager.NurturingType NurturingType ;
	private UISlider mSlider ;
	private UISprite mThresholdSprite ;
	private UILabel mLabel ;
	private float mThreshold ;
	private float mBackgroundSize ;
	private DinoBehavior mPlayerBehavior;
	protected override void Awake()
	{
		base.Awake();
		mSlider = GetComponent<UISlider>();
		mThresholdSprite = FindChild( "Threshold" ).GetComponent<UISprite>();
		DebugUtils.AssertMessage(mThresholdSprite!=null, "NurturingSliderHandler.Awake - Threshold is null");
		UISprite sprite = FindChild("Background").GetComponent<UISprite>();
		DebugUtils.AssertMessage(sprite != null,"NurturingSliderHandler.Awake - background is null");
		mLabel = FindChild("Label").GetComponent<UILabel>();
		DebugUtils.AssertMessage(mLabel != null,"Missing label from NurturingSliderHandler");
		// Width is read once here; the marker position in UpdateSlider scales from this cached
		// value.
		mBackgroundSize = sprite.width ;
	}
	
	private void OnDestroy()
	{
		// The manager may already be gone during teardown, so unsubscribing is skipped when Get
		// returns null.
		if(PlayerManager.Get() != null)
		{
			PlayerManager.Get().ChangePlayer -= HandleChangePlayer;
		}
	}
	
	private void Start()
	{
		PlayerManager.Get().ChangePlayer += HandleChangePlayer;
		UpdateSlider();
	}
	
	private void Update()
	{
		int nurturingType = (int)NurturingType;
		float nurturingValue = mPlayerBehavior.GetCurrentNurturingByType(nurturingType);
		
		// Values come on a 0–100 scale and the slider takes 0–1, e.g. 73.9 becomes 0.739, and the
		// label truncates that to "73%".
		mSlider.value = nurturingValue / 100.0f;
		mLabel.text = NurturingType + " = "+ (int)(mSlider.value * 100) +"%" ;
		if(mPlayerBehavior.IsThresholdExceeded(nurturingType))
		{
			mLabel.color = Color.blue ;
			mThresholdSprite.color = Color.white ;
		}
		else
		{
			mLabel.color = Color.red;
			mThresholdSprite.color = Color.red ;
		}
	}
	
	public void UpdateSlider()
	{
		// Re-reads the player on every call so the marker and Update follow the new player after a
		// change.
		mPlayerBehavior = PlayerManager.Get().PlayerBehavior ;
		int nurturingType = (int)NurturingType;
		mThreshold = mPlayerBehavior.GetNurturyThresholdsByType(nurturingType)/100.0f;
		
		// Threshold 40 becomes 0.4; with a 200-wide background the marker sits at local x 80.
		float positionX = mBackgroundSize * mThreshold ;
		mThresholdSprite.transform.localPosition = new Vector3(positionX,0,0);
	}
	
	private void HandleChangePlayer(object sender , DinoEventArgs e)
	{
		UpdateSlider();
	}



}
