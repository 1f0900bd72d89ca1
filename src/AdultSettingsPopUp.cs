/*
 * Yes/no confirmation popup. Show stores the caller's handler, sets the label from a text tag and
 * plays the Checkmark clip forward from time zero. PressYes or PressNo sends the answer to that
 * handler as a UserResult. Hide then plays the same clip backward and deactivates the object once
 * the clip's length has passed.
 */
using UnityEngine;
using System;

public class AdultSettingsPopUp : CalletorBehaviour {

	public class UserResult : EventArgs
	{
		public bool IsYesPressed;
		
		public UserResult ()
		{
		}
		
		public UserResult(bool isYesPressed)
		{
			IsYesPressed   = isYesPressed; 
		}
	}

    private const string CHECKMARK_ANIMATION = "Checkmark";
    public UILabel ConfirmationText;
    private EventHandler<UserResult> mCallBack;

    public void Show(EventHandler<UserResult> onClosePopUp)
    {
        Show("DELEATE_USER_CONFORMATION" , onClosePopUp);
    }

    public void Show(string textTag , EventHandler<UserResult> onClosePopUp)
    {
        mCallBack = onClosePopUp;     
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        ConfirmationText.text = TextManager.Get.RequestText(textTag);
        // Hide leaves the clip at speed -1 with its time at the end, so both are restored before
        // playing forward.
        animation[CHECKMARK_ANIMATION].speed = 1.0F;
        animation[CHECKMARK_ANIMATION].time = 0.0F;
        animation.Play(CHECKMARK_ANIMATION);
        
    }

    private void Hide()
    {
        
        transform.localScale = Vector3.one;
        animation[CHECKMARK_ANIMATION].speed = -1.0F;
        animation[CHECKMARK_ANIMATION].time = animation[CHECKMARK_ANIMATION].length;
        animation.Play(CHECKMARK_ANIMATION);
        // The delay equals the clip length, so a 0.5 s clip deactivates after 0.5 s. Invoke finds
        // the method by its name string, so renaming DeactivateMe breaks this without an error.
        Invoke("DeactivateMe", animation[CHECKMARK_ANIMATION].time);
    }

    private void DeactivateMe()
    {
        gameObject.SetActive(false);
    } 

    public void PressYes()
    {
        if(mCallBack   != null)
        {
            // The handler runs before the hide animation starts.
            mCallBack.Invoke(this, new UserResult(true));
        }
        Hide();
    }

    public void PressNo()
    {
        if (mCallBack   != null)
        {
            mCallBack.Invoke(this, new UserResult(false));
        }
        Hide();
    }
}
