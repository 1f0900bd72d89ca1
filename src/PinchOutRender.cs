/*
 * Draws the pinch-out gesture with three markers: red for finger 1, blue for finger 2 and green
 * for the midpoint. The handlers for the PinchOut start, progress and end events of
 * InputManager.Get() are added lazily in Update and removed in OnDisable. Start reveals and
 * positions the markers, progress keeps them under the fingers, and end hides them. Every position
 * is a screen point projected through Camera.main at depth ZPosition.
 */
using UnityEngine;

public class PinchOutRender : CalletorBehaviour {

	//== Member Variables ===============================

	public GameObject Finger1Object;
	public GameObject Finger2Object;
	public GameObject CenterObject;
	/// <summary>
	/// This is the camera-space distance used as the z of every projected marker, and it must be
	/// non-zero for the assertion in Initialise to pass.
	/// </summary>
	public float ZPosition;

	/// <summary>
	/// This guards against double subscription. It is set by Initialise and cleared by
	/// Uninitialise.
	/// </summary>
	private bool		m_initialised;
	
	//== Public Methods =================================

	//-- Mono Methods ---------------------------------
	protected override void Awake() {
		base.Awake();
		// The colour is set once in Awake, after the base class's own Awake has run.
		Finger1Object.renderer.material.SetColor("_Color", Color.red);
		Finger2Object.renderer.material.SetColor("_Color", Color.blue);
		CenterObject.renderer.material.SetColor("_Color", Color.green);		
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
		// Only handlers that were actually added are removed, and the flag is reset so that
		// re-enabling subscribes afresh.
		if (m_initialised)
		{
			Uninitialise();
		}
	}
	
	void Start() {
	}
	
	void Update () 	{
		// Each frame checks the flag, so subscription happens once per enable.
		if (!m_initialised)
		{
			Initialise();
		}
	}
	
	void FixedUpdate() {
	}
	
	void OnDrawGizmos() {
	}
	
	//== Private Methods =================================
	
	// Register Event handlers
	void Initialise()
	{
		InputManager.Get().PinchOut.PinchStart += HandlePinchStart;
		InputManager.Get().PinchOut.PinchProgress += HandlePinchProgress;
		InputManager.Get().PinchOut.PinchEnd += HandlePinchEnd;
		
		// With ZPosition left at 0, ScreenToWorldPoint would return the camera position for every
		// marker.
		DebugUtils.AssertMessage(ZPosition != 0, "PinchOutRender - ZPosition has not been set.");

		m_initialised = true;
	}
	
	void Uninitialise()
	{
		InputManager.Get().PinchOut.PinchStart -= HandlePinchStart;
		InputManager.Get().PinchOut.PinchProgress -= HandlePinchProgress;
		InputManager.Get().PinchOut.PinchEnd -= HandlePinchEnd;
		
		m_initialised = false;
	}
	
	// Event Handlers
	private void HandlePinchStart(object sender, PinchEventArgs e)
	{
		DebugUtils.LogMessage("HandlePinchStart");
		// Activation comes first so the markers appear already in place on the first gesture
		// frame.
		ActivateChildren(true);
		
		UpdateChildren(e);
	}
	
	
	private void HandlePinchProgress(object sender, PinchEventArgs e)
	{
		DebugUtils.LogMessage("HandlePinchProgress");
		UpdateChildren(e);
	}
	
	private void HandlePinchFailed(object sender, System.EventArgs e)
	{
		DebugUtils.LogMessage("HandlePinchFailed");
		ActivateChildren(false);
	}
	
	private void HandlePinchEnd(object sender, System.EventArgs e)
	{
		DebugUtils.LogMessage("HandlePinchEnd");
		ActivateChildren(false);
	}
	
	private void ActivateChildren(bool active)
	{
		// All three markers always share one visibility state.
		Finger1Object.active = active;
		Finger2Object.active = active;
		CenterObject.active = active;
	}
	
	private void UpdateChildren(PinchEventArgs args)
	{
		// A finger at screen (300, 50) with ZPosition 5 ends up 5 units in front of the main
		// camera along the ray through that pixel.
		Finger1Object.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(args.Finger1Position.x, args.Finger1Position.y, ZPosition));
		Finger2Object.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(args.Finger2Position.x, args.Finger2Position.y, ZPosition));
		
		// The gesture centre is supplied by the event arguments and is mapped like the finger
		// points.
		Vector2 center = args.GetGestureCenter();
		CenterObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(center.x, center.y, ZPosition));
	}
}
