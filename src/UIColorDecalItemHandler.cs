using UnityEngine;

/// <summary>
/// UI nGUI script for handling clicks on botton 
/// </summary>
public class UIColorDecalItemHandler : CalletorBehaviour
{
	/// <summary>
	/// he current color.
	/// </summary>
	private Color _currentColor;

	/// <summary>
	/// Awake this instance
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}
	
	
	private void Start()
	{
		// The swatch colour comes from the sprite's colour as set in the scene, and it is read
		// once at Start.
		UISprite sprite = GetComponent<UISprite>();
		_currentColor = sprite.color;
	}

	

	/// <summary>
	/// Called when [click].
	/// </summary>
	void OnClick()
	{
		// Each click applies this button's colour to the current decal and plays the splash sound.
		DinoDecalManager.Get.SetDecalColor( _currentColor );
        MasterAudio.PlaySound( "PaintSplash" );
	}
}
