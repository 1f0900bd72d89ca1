/*
 * Shows three coloured markers that follow a pinch-in gesture: red for finger 1, blue for finger 2
 * and green for the centre. On the first Update while enabled, the component subscribes to the
 * PinchIn start, progress and end events of InputManager.Get(). OnDisable unsubscribes them again.
 * A start event makes the markers visible and places them, each progress event moves them, and the
 * end event hides them. Screen positions from the event arguments become world positions at a
 * fixed depth in front of the main camera.
 */
using UnityEngine;

public class PinchInRender : CalletorBehaviour {

	//== Member Variables ===============================

	public GameObject Finger1Object;
	public GameObject Finger2Object;
	public GameObject CenterObject;
	/// <summary>
	/// This is the depth in front of the camera that is passed as z to ScreenToWorldPoint, and
	/// Initialise asserts that it is not zero.
	/// </summary>
	public float ZPosition;
	
	/// <summary>
	/// This is true only while the pinch handlers are subscribed. It keeps Update from adding the
	/// handlers twice and lets OnDisable remove only what was added.
	/// </summary>
	private bool		m_initialised;
	
	//== Public Methods =================================

	//-- Mono Methods ---------------------------------
	protected override void Awake() {
		base.Awake();
		// Each marker's material gets its own colour, so the two fingers and the centre can be
		// told apart.
		Finger1Object.renderer.material.SetColor("_Color", Color.red);
		Finger2Object.renderer.material.SetColor("_Color", Color.blue);
		CenterObject.renderer.material.SetColor("_Color", Color.green);
	}

	void OnEnable() {
	}
	
	void OnDisable() {
		// Removing the handlers clears m_initialised, so the next Update after re-enabling
		// subscribes again.
		if (m_initialised)
		{
			Uninitialise();
		}
	}
	
	void Start() {
	}
	
	void Update () 	{
		// Subscribing happens here on the first frame after enabling; while the flag stays set,
		// later frames skip it.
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
		InputManager.Get().PinchIn.PinchStart += HandlePinchStart;
		InputManager.Get().PinchIn.PinchProgress += HandlePinchProgress;
		InputManager.Get().PinchIn.PinchEnd += HandlePinchEnd;

		// A z of zero would put every marker at the camera's own position instead of in front of
		// it.
		DebugUtils.AssertMessage(ZPosition != 0, "PinchInRender - ZPosition has not been set.");

		m_initialised = true;
	}
	
	void Uninitialise()
	{
		InputManager.Get().PinchIn.PinchStart -= HandlePinchStart;
		InputManager.Get().PinchIn.PinchProgress -= HandlePinchProgress;
		InputManager.Get().PinchIn.PinchEnd -= HandlePinchEnd;
		
		m_initialised = false;
	}

	// Event Handlers
	private void HandlePinchStart(object sender, PinchEventArgs e)
	{
		DebugUtils.LogMessage("HandlePinchStart");
		// The markers are made visible before they are placed, so the very first event already
		// draws them at the fingers.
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
		// Setting active on each GameObject shows or hides the marker and everything under it.
		Finger1Object.active = active;
		Finger2Object.active = active;
		CenterObject.active = active;
	}
	
	private void UpdateChildren(PinchEventArgs args)
	{
		// Screen x and y in pixels are used with ZPosition as depth. For example, a finger at
		// (100, 200) with ZPosition 10 maps to the world point 10 units in front of the camera
		// under that pixel.
		Finger1Object.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(args.Finger1Position.x, args.Finger1Position.y, ZPosition));
		Finger2Object.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(args.Finger2Position.x, args.Finger2Position.y, ZPosition));
		
		// The centre comes from the event arguments and is projected to the same depth, so all
		// three markers lie on one plane.
		Vector2 center = args.GetGestureCenter();
		CenterObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(center.x, center.y, ZPosition));
	}
}
