/*
 * Shows one user slot in settings, either empty or bound to a profile. Clicking an empty slot adds
 * an account. Clicking a valid user opens a confirmation popup, and a yes answer deletes that user
 * and resets storybooks, the chapter and tutorial state.
 */
using UnityEngine;

public class SettingsPageUserButton : CalletorBehaviour
{
	const string EMPTY_SLOT_TEXT_ID = "WORD_EMPTY_SLOT";

	public UILabel ButtonText;
	public GameObject CrossIcon;
	public GameObject Stone;
	public bool IsEmpty = false;

	UserProfile mUser;

	public void SetAsEmptyBuuton()
	{
		ButtonText.text = TextManager.Get.RequestText( EMPTY_SLOT_TEXT_ID );
		IsEmpty = true;
		CrossIcon.SetActive( false );
		Stone.SetActive( false );
	}
	public void SetUser( UserProfile user )
	{
		mUser = user;
		ButtonText.text = user.Name;
		IsEmpty = false;
		CrossIcon.SetActive( true );
		Stone.SetActive( true );
	}

	void HandleClosePopUp( System.Object sender, AdultSettingsPopUp.UserResult e )
	{
		if ( e.IsYesPressed )
		{
			AdultSettings.Get.DeleteUser( mUser );
			StorybookManager.Get.DeleteAllStorybooks();
			QAUtils.Get().SetCurrentChapter( 0 );
			TutorialUIManager.Get().Reset();
		}
	}

	public void OnClick()
	{
		if ( IsEmpty == true )
		{
			AdultSettings.Get.AddNewAccount();
		}
		else
		{
			// A filled slot whose SetUser was never called only logs and does nothing.
			if ( mUser == null )
			{
				Debug.Log( " User is Null - Pat " );
				return;
			}

			if ( UserProfileManager.Get.IsValidUserProfile( mUser ) == false )
			{
				return;
			}

			AdultSettings.Get.PopUpMessageBox.Show( this.HandleClosePopUp );
		}
	}
}
