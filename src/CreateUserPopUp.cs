/*
 * Runs a pop-up form that collects a new user's name and age, checks them, and passes valid values
 * to the handler given in Initialize. Show clears every field before activating the object. The
 * create button validates and then forwards the values, while the cancel button forwards to the
 * handler with no checks. Initialize must run before either button callback.
 */
using UnityEngine;

public class CreateUserPopUp : CalletorBehaviour {
	public UIInput UserNameLabel;
	public UIInput UserAgeLabel;
	public UILabel ErrorMessage;
	UserProfilePopUpHandler mUserProfilePopUpHandler;
	
	//----INITIALIZATION --------------------------------------------
	public void Initialize(UserProfilePopUpHandler userProfilePopUpHandler) {
		mUserProfilePopUpHandler = userProfilePopUpHandler;
	}
	
	//----INTERACTION --------------------------------------------
	public void Show() {
		ResetUI();
		gameObject.SetActive(true);
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
	
	void ResetUI() {
		UserNameLabel.value = string.Empty;
		UserAgeLabel.value= string.Empty;
		ErrorMessage.text = string.Empty;
	}
	
	/// <summary>
	/// Checks run in order and stop at the first failure, writing a localized message. A
	/// non-numeric age returns false without writing one.
	/// </summary>
	bool ValidateUserInputs() {
		string userName = UserNameLabel.value;
		string userAge = UserAgeLabel.value;
		
		if(userName.Equals(string.Empty)) {
			ErrorMessage.text = TextManager.Get.RequestText("CREATE_USER_EMPTY_NAME");
			return false;
		}
		if(UserProfileManager.Get.IsUserNameTaken(userName)) {
			ErrorMessage.text = TextManager.Get.RequestText("CREATE_USER_NAME_TAKEN");
			return false;
		}
		if(userAge.Equals(string.Empty)) {
			ErrorMessage.text = TextManager.Get.RequestText("CREATE_USER_NO_AGE");
			return false;
		}
		
		int age;
		bool parseSuccess = int.TryParse(userAge, out age);
		if(!parseSuccess) {
			return false;
		}
		
		// The accepted range is 0 to 120 inclusive, so 120 passes and 121 or -1 fails.
		if(age<0 || 120 < age) {
			ErrorMessage.text = TextManager.Get.RequestText("CREATE_USER_INVALID_AGE");
			return false;
		}
		
		if(!ProfanityFilter.Get.ValidateProfanity(userName)) {
			// Only the name field is cleared, and the age is kept.
			UserNameLabel.value = string.Empty;
			ErrorMessage.text = TextManager.Get.RequestText("CREATE_USER_CONTAIN_EXPLICIT");
			return false;
		}
		
		return true;
	}
	
	//----FEEDBACK RESPONSE --------------------------------------------
	public void OnEnteringInput() {
		ErrorMessage.text = string.Empty;
	}
	
	//----BUTTON CALLBACK --------------------------------------------
	public void CreateUserProfile() {
		if(ValidateUserInputs()) {
			// Validation has already parsed this same value, so int.Parse gets a string it
			// accepted.
			mUserProfilePopUpHandler.OnPressCreateNewUser(UserNameLabel.value, int.Parse(UserAgeLabel.value));
		}
	}
	
	public void CloseWithoutCreateUser() {
		mUserProfilePopUpHandler.OnCancelCreateNewUser();
	}
}
