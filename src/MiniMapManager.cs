/*
 * Holds the minimap objects and controls their visibility and map generation. Awake finds the
 * objects by scene name and publishes the instance through the static Get; a second copy removes
 * itself instead. ShowMiniMap toggles the minimap camera. Initialise generates the map at most
 * once, since a successful GenerateMap sets mIsOptimised.
 */
using UnityEngine;

public class MiniMapManager : CalletorBehaviour {

	public MapViewHandler MapHandler;
	public UIMiniMap MiniMap;
	
	NJGMap mMap;
	UIMiniMap mMinimap;
	bool mIsOptimised;
	
	Camera mMinimapCamera;
	Camera mMinimapRenderer;

	private static MiniMapManager mInstance = null;

	public static MiniMapManager Get
	{
		get
		{
			return mInstance;
		}
	}

	protected override void Awake()
	{
		// Only this component is destroyed, immediately, and the method returns before the
		// existing instance or its references are touched.
		if(mInstance != null && mInstance != this)
		{
			DebugUtils.LogWarning("MiniMapManager - we were instantiating a second copy of MiniMapManager, so destroying this instance");
			DestroyImmediate(this,true);
			return;
		}
		
		base.Awake();

		mInstance = this;

	    // These lookups need active objects named NJG MiniMap and MiniMapCamera to exist in the
	    // scene when Awake runs.
	    MapHandler = GameObject.Find("NJG MiniMap").GetComponent<MapViewHandler>();
		DebugUtils.AssertMessage(MapHandler != null, "MapHandler shouldn't be null");

	    MiniMap = UIMiniMap.instance;
		DebugUtils.AssertMessage(MiniMap != null, "MiniMap shouldn't be null");

	    mMap = MapHandler.gameObject.GetComponent<NJGMap>();

        mMinimapCamera = GameObject.Find("MiniMapCamera").camera;
		DebugUtils.AssertMessage(mMinimapCamera != null, "mMinimapCamera shouldn't be null");
	}
	
	void Start ()
	{
	    ShowMiniMap(false);
	}

    public void ShowMiniMap(bool enabled)
    {
        string DeviceOS = SystemInfo.deviceModel;
        DeviceOS = DeviceOS.ToUpper();
        Debug.Log("This is the deviceModel: " + DeviceOS);

        // On a device whose upper-cased model contains this string, the camera is disabled
        // whatever the argument says.
        if (DeviceOS.Contains("AMAZON KFSOWI"))
        {
            mMinimapCamera.enabled = false;
            return;
        }

        mMinimapCamera.enabled = enabled;
    }

    public void Initialise ()
	{       
		if(mIsOptimised)
			return;
		
		GenerateMap();
	}

	public void SetColliderActive( bool state )
	{
		MapHandler.gameObject.SetActive(state);
		// The renderer camera is looked up and disabled once, on the first activation.
		if( mMinimapRenderer == null && state )
		{
			mMinimapRenderer = GameObject.Find("_NJGMapRenderer").camera;
			mMinimapRenderer.enabled = false;
		}
	}
	
	void GenerateMap()
	{
		// Returns only when this object is inactive and the map does not use a generated texture.
		// mIsOptimised then stays false, so a later Initialise tries again.
		if(!gameObject.activeInHierarchy && !mMap.useTextureGenerated)
			return;

		if (MiniMap == null)
			return;

		mMap.GenerateMap();
		ShowMiniMap(true);
		mIsOptimised = true;
	}
}
