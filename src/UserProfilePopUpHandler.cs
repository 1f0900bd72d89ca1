/*
 * Shows either an account-creation popup or an account-selection popup and reports the result
 * through one stored callback. ShowPopUp saves the callback, and each result method takes it,
 * clears it and calls it once with the new, chosen or null profile.
 */
using UnityEngine;

public class UserProfileCloseEventArgs : System.EventArgs
{
	public UserProfile Profile;
	public UserProfileCloseEventArgs()
	{
	}

	public UserProfileCloseEventArgs( UserProfile profile )
	{
		Profile = profile;
	}
}

public class UserProfilePopUpHandler : CalletorBehaviour
{
	public enum PopUpType
	{
		MultipleAccounts,
		CreateAccount,
	}

	/// <summary>
	/// Holds one pending callback. A second ShowPopUp before a result replaces the first, and
	/// results that arrive with none stored are dropped.
	/// </summary>
	private System.EventHandler<UserProfileCloseEventArgs> mOnClosePopUp;

	public LoginUserPopUp MultipleAccountRoot;
	public CreateUserPopUp CreateAccountRoot;

	void Start()
	{
		CreateAccountRoot.Hide();
		MultipleAccountRoot.Hide();
	}

	public void Initialize()
	{
		// Only the create popup receives this handler; the selection popup is not initialized
		// here.
		CreateAccountRoot.Initialize( this );
	}

	public void ShowPopUp( PopUpType typeOfPopUp, System.EventHandler<UserProfileCloseEventArgs> onClosePopUp )
	{
		mOnClosePopUp = onClosePopUp;
		switch ( typeOfPopUp )
		{
			case PopUpType.CreateAccount:
				CreateAccountRoot.Show();
				break;
			case PopUpType.MultipleAccounts:
				MultipleAccountRoot.Show();
				break;
			default:
				DebugUtils.LogError( "Undeclared enum type in PopUpType" );
				break;
		}
	}

	public void OnPressCreateNewUser( string userName, int age )
	{
		UserProfile newUser = UserProfileManager.Get.CreateNewUser( userName, age );
		CreateAccountRoot.Hide();
		if ( mOnClosePopUp != null )
		{
			// Cleared before calling with the new profile, so the callback may open another popup.
			System.EventHandler<UserProfileCloseEventArgs> onClose = mOnClosePopUp;
			mOnClosePopUp = null;
			onClose( this, new UserProfileCloseEventArgs( newUser ) );
		}
	}

	public void OnCancelCreateNewUser()
	{
		CreateAccountRoot.Hide();
		if ( mOnClosePopUp != null )
		{
			System.EventHandler<UserProfileCloseEventArgs> onClose = mOnClosePopUp;
			mOnClosePopUp = null;
			onClose( this, new UserProfileCloseEventArgs( null ) );
		}
	}

	/// <summary>
	/// Unlike the create paths, selection does not hide MultipleAccountRoot here.
	/// </summary>
	public void OnSelectUserFromMultipleUsers( UserProfile profile )
	{
		if ( mOnClosePopUp != null )
		{
			System.EventHandler<UserProfileCloseEventArgs> onClose = mOnClosePopUp;
			mOnClosePopUp = null;
			onClose( this, new UserProfileCloseEventArgs( profile ) );
		}
	}
}
