using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooser shown when several profiles exist: one button per profile, labelled with its name. The
/// chosen profile goes to UserProfilePopUpHandler.OnSelectUserFromMultipleUsers.
/// </summary>
public class LoginUserPopUp : CalletorBehaviour
{
	/// <summary>
	/// One name label per profile button, in the order of UserProfileManager's list; a label with
	/// no profile to show is switched off.
	/// </summary>
	public UILabel[] UserNameLabels;

	public void Show()
	{
		List<UserProfile> users = UserProfileManager.Get.Users;
		for (int i = 0; i < UserNameLabels.Length; ++i)
		{
			bool hasUser = users != null && i < users.Count;
			UserNameLabels[i].gameObject.SetActive(hasUser);
			if (hasUser)
			{
				UserNameLabels[i].text = users[i].Name;
			}
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Called by the profile button at that index.
	/// </summary>
	public void OnSelectUser(int index)
	{
		List<UserProfile> users = UserProfileManager.Get.Users;
		if (users == null || index < 0 || index >= users.Count)
		{
			DebugUtils.LogError("LoginUserPopUp.OnSelectUser - no profile at {0}", index);
			return;
		}

		DebugUtils.LogMessage(MessageFilter.Menu, "LoginUserPopUp.OnSelectUser - {0}", users[index].Name);
		// Hidden first, since the handler's callback may open another menu or popup.
		Hide();
		PopUpManager.Get.UserProfilePopupHandler.OnSelectUserFromMultipleUsers(users[index]);
	}
}
