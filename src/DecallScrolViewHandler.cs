using System.Collections;
using UnityEngine;

/// <summary>
/// Initialises the decal scroll view.
/// </summary>
public class DecallScrolViewHandler : CalletorBehaviour
{
	/// <summary>
	/// Wrapper for the infinite scrolling.
	/// </summary>
	public ArrowsBasedScrolViewlWrapper Wrapper;
	
	
	/// <summary>
	/// Decal item prefab
	/// </summary>
	public GameObject DecalPrefab;
	
	/// <summary>
	/// Cached center item.
	/// </summary>
	private UICenterOnChild mCenterHandler;
	
	
	/// <summary>
	/// Awake this instance
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	
		mCenterHandler = GetComponent<UICenterOnChild>();
		DebugUtils.AssertMessage( mCenterHandler != null , "DecallScrolViewHandler cannot finds UICenterOnChild component on attached object! ");
	}
	
	/// <summary>
	/// When the panel is enabled.
	/// </summary>
	void OnEnable()
	{
		if ( PlayerManager.Get() == null )
		{
			return;
		}
		
		
	}
	
	
	/// <summary>
	/// Populates the decals.
	/// </summary>
	public void PopulateDecals()
	{
		// Old items are destroyed at once, so repeated calls never leave duplicates in the scroll
		// view.
		ResetScrollPanel();
		
		// populate
		int scrollIndex = 0;
		Transform centerTransform = null;
		foreach (string decalTextureName in DinoDecalManager.Get.TextureNames)
		{
			GameObject newItem = (GameObject)Instantiate( DecalPrefab );
			newItem.transform.parent = transform;
			newItem.transform.localPosition = Vector3.zero;
			newItem.transform.localScale = Vector3.one;
			
			// Names start at Decal_10 so that every index has two digits and the items sort in
			// creation order by name.
			newItem.name = "Decal_" + (10 + scrollIndex);
			
			scrollIndex++;
			
			// The middle item is chosen as the centre target. With 7 textures, 7 / 2 = 3, so the
			// third item created is centred. With 0 or 1 texture, no item matches and no centring
			// happens.
			if ( DinoDecalManager.Get.TextureNames.Length / 2 == scrollIndex )
			{
				centerTransform = newItem.transform;       
			}
			
			UIDecalScrollPanelItemHandler itemHandler = newItem.GetComponent<UIDecalScrollPanelItemHandler>();
			itemHandler.Initialise( decalTextureName );
		}
		
		
		Wrapper.SortBasedOnScrollMovement();
		
		if (centerTransform != null)
		{
			// Centring is delayed by a coroutine so that the wrapper's sort and layout finish
			// first.
			StartCoroutine( MoveToCenter( centerTransform ) );
		}
		
	}
	
	
	private IEnumerator MoveToCenter(Transform trans)
	{
		yield return new WaitForSeconds( 0.25f);
		mCenterHandler.CenterOn( trans );
	}
	
	/// <summary>
	/// Reset scroll.
	/// </summary>
	private void ResetScrollPanel()
	{
		for ( int i = transform.childCount - 1; i >= 0; i-- )
		{
			// DestroyImmediate is used so the children are gone before the new items are added
			// during the same call.
			Object.DestroyImmediate( transform.GetChild( i ).gameObject );
		}
	}
}
