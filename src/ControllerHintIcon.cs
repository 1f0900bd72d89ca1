/*
 * Keeps a controller hint icon attached to the player dinosaur while enabled and logs taps and
 * long touches that land on its own collider. Start finds the child icon, its Fader and the layer
 * mask, OnEnable reparents the object and subscribes to input, and OnDisable and OnDestroy
 * unsubscribe. The mAttachedToEvents flag lets these calls repeat without adding or removing
 * handlers twice.
 */
using UnityEngine;

public class ControllerHintIcon : CalletorBehaviour 
{
	/// <summary>
	/// Set only after all three handlers are added and cleared only after all three are removed.
	/// </summary>
	private bool mAttachedToEvents = false;
    private Transform mIcon;
	private Fader mFader;
	private int mLayerMask = 0;
	private bool mInverted = false;

	// Use this for initialization
	void Start () 
    {
		mIcon = gameObject.transform.FindChild( "ControllerHintIcon" );

		if( mIcon != null )
		{
			mFader = mIcon.gameObject.GetComponent<Fader>();
		}
		// Shifting 1 by the layer index gives a single-bit mask, e.g. layer 9 gives 512, so the
		// raycasts below only hit that layer.
		mLayerMask = 1 << LayerMask.NameToLayer( "ControlHint" );
	}

	void OnDestroy()
	{
		UnregisterTouchHandler();
	}

	void OnEnable()
	{
        if (PlayerManager.Get() != null && PlayerManager.Get().PlayerBehavior != null)
        {
            transform.parent = PlayerManager.Get().PlayerBehavior.gameObject.GetComponentInChildren<AlignNavMeshAgentWithTerrain>().transform; //We need to parent it so its always Anchored to the dinosaur, not jiggling about
            // Zeroing the local position and rotation after reparenting places the object exactly
            // at the parent's origin.
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
		RegisterTouchHandler();			//Register our income touch handler
	}

	void OnDisable()
	{
		UnregisterTouchHandler();			//Unregister it for touch input
	}

	public void FadeIn( float fTime )
	{}

	public void FadeOut( float fTime )
	{}

    #region Touch Handlers
    protected void RegisterTouchHandler()
    {
        if (mAttachedToEvents)
        {
            return;
        }

        // Returning before the flag is set means a later call can still subscribe once an
        // InputManager exists.
        if (InputManager.Get() == null)
        {
            return;
        }

        InputManager.Get().Tap.Single += HandleControllerHelpTap;
        InputManager.Get().LongTouch.LongTouchEnd += HandleControllerLongTouchEnd;
		InputManager.Get().LongTouch.LongTouchStart += HandleControllerLongTouchStart;
        mAttachedToEvents = true;
    }

	protected void UnregisterTouchHandler()
    {
        if (!mAttachedToEvents)
        {
            return;
        }

        if (InputManager.Get() == null)
        {
            // The flag stays true here, so a later call will try again to remove the handlers.
            return;
        }

        InputManager.Get().Tap.Single -= HandleControllerHelpTap;
		InputManager.Get().LongTouch.LongTouchEnd -= HandleControllerLongTouchEnd;
		InputManager.Get().LongTouch.LongTouchStart -= HandleControllerLongTouchStart;
        mAttachedToEvents = false;
    }

    protected void HandleControllerHelpTap(object sender, GestureEventArgs e)
    {
		if( Camera.main == null )
			return;

		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay( e.Position );
		// The ray reaches 1000 units and only the hint layer.
		if( !Physics.Raycast( ray, out hit, 1000.0f, mLayerMask ) )
			return;
		// Another collider on the same layer can block the ray, and then the gesture is ignored.
		if( hit.collider != this.collider )
			return;

		DebugUtils.Log( "Control Hint Icon Tapped" );
	}

	protected void HandleControllerLongTouchEnd( object sender, LongTouchEventArgs e )
	{
		if( Camera.main == null )
			return;
		
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay( e.Position );
		if( !Physics.Raycast( ray, out hit, 1000.0f, mLayerMask ) )
			return;
		if( hit.collider != this.collider )
			return;

		DebugUtils.Log( "Control Hint Longtouch End Tapped" );
	}

	protected void HandleControllerLongTouchStart( object sender, GestureEventArgs e )
	{
		if( Camera.main == null )
			return;
		
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay( e.Position );
		if( !Physics.Raycast( ray, out hit, 1000.0f, mLayerMask ) )
			return;
		if( hit.collider != this.collider )
			return;

		DebugUtils.Log( "Control Long touch Start" );
    }
    #endregion
}
