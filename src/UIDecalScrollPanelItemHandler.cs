using UnityEngine;

/// <summary>
/// Item of the decal scroll panel.
/// </summary>
public class UIDecalScrollPanelItemHandler : CalletorBehaviour
{
	/// <summary>
	/// The same sound id is used by the colour swatch buttons.
	/// </summary>
	private const string PAINT_SPLASH_AUDIO_EFFECT_ID = "PaintSplash";

	/// <summary>
	/// The sprite render dor display of texture
	/// </summary>
	public UISprite IconSprite;

	/// <summary>
	/// Items texture name.
	/// </summary>
	private string mTextureName;

	/// <summary>
	/// Awake this instance
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Initialises this instance.
	/// </summary>
	/// <param name="spriteName">The sprite name.</param>
	public void Initialise(string spriteName)
	{
		mTextureName = spriteName;	
		IconSprite.spriteName = mTextureName;
	}
	

	/// <summary>
	/// Sets the sprite enable.
	/// </summary>
	/// <param name="enabled">if set to <c>true</c> [enabled].</param>
	protected void SetSpriteEnable(bool enabled)
	{
		IconSprite.gameObject.SetActive( enabled );
	}
	
	/// <summary>
	/// Called when [click].
	/// </summary>
	void OnClick()
	{
        // A decal click counts toward the interaction achievement, applies the decal, plays the
        // splash sound and logs the texture name to analytics.
        AchievementManager.Get.IncrementInteractionAchievement("eDecal", 1);
        DinoDecalManager.Get.SetDecalByName(mTextureName);
        MasterAudio.PlaySound(PAINT_SPLASH_AUDIO_EFFECT_ID);
        AnalyticsManager.Get.LogBerryBlasterDecalEvent(mTextureName);
	}

    /// <summary>
    /// Select the specified enabled.
    /// </summary>
    /// <param name='enabled'>
    /// Enabled.
    /// </param>
    public void Select( bool enabled )
    {
    }

}
