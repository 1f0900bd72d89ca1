using UnityEngine;

/// <summary>
/// Holds the front end's popups, set in the scene, so menus can reach them.
/// </summary>
public class PopUpManager : CalletorBehaviour
{
	public UserProfilePopUpHandler UserProfilePopupHandler;
	public DinoNamePopUphandler DinoNamePopup;
	/// <summary>
	/// The information page for parents: a plain panel that Show switches on and Hide off.
	/// </summary>
	public Menu ParentsInfoPopupHandler;

	private static PopUpManager sInstance;

	public static PopUpManager Get
	{
		get { return sInstance; }
	}

	protected override void Awake()
	{
		base.Awake();
		sInstance = this;
	}
}
