/*
 * Popup for naming a dinosaur and setting its gender. ShowPopUp stores an OK handler and an
 * optional exit handler, clears the input and sets the gender toggle; in the game scene it
 * prefills the dino's current name. Entering a name saves the chosen gender and rejects profane
 * names with an error that keeps the popup open. Otherwise the name and dino type go to the OK
 * handler once before hiding. The close button drops the OK handler and calls the exit handler
 * instead.
 */
using UnityEngine;
using System;

public class DinoNamePopUphandler : CalletorBehaviour {

    public class DinoNamePopUphandlerEventArgs : EventArgs
    {
        public DinoNamePopUphandlerEventArgs(string newName, PlayerManager.DinosaurType dinoType)
        {
            NewDinoName = newName;
            DinoType = dinoType;
        }
        public string NewDinoName { get; set; }
        public PlayerManager.DinosaurType DinoType { get; set; }
    }

    public UIInput NameInput;
    public UIButton PlayButton;
    public UILabel ErrorMessage;
    public UIToggle MaleToggle;
    public UIToggle FemaleToggle;

    private EventHandler<DinoNamePopUphandlerEventArgs> mOnPressOk;
    private EventHandler mOnPressExit;
    private PlayerManager.DinosaurType mDinoType;
    private string mDefaultText;

    private eDinoGender mOldGender;

    protected override void Awake()
    {
        base.Awake();
        // Starts hidden; only ShowPopUp activates it.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
        // The placeholder text is looked up only in the front-end scene; elsewhere Hide restores
        // an empty placeholder.
        string defaultText = string.Empty;
        if (SceneManager.Get.ActiveScene == SceneManager.SCENE_ID.eFRONT_END_SCENE)
        {
            defaultText = TextManager.Get.RequestText("DINO_NAME_USER_INPUT_TEXT");
        }
        mDefaultText = defaultText;
	}

    public void Hide()
    {
        gameObject.SetActive(false);
        NameInput.defaultText = mDefaultText;
    }

    public void ShowPopUp(EventHandler<DinoNamePopUphandlerEventArgs> onClosePopUp, PlayerManager.DinosaurType dinoType , eDinoGender gender , EventHandler onPressExit = null)
    {
        ErrorMessage.text = string.Empty;
        NameInput.value = string.Empty;
        
        if (SceneManager.Get.ActiveScene == SceneManager.SCENE_ID.eGAME_SCENE )
        {
            var dino = PlayerManager.Get().GetDinoByType(dinoType);
            if (dino != null)
            {
                NameInput.value = dino.DinoName;
            }
        }

        mOnPressOk      = onClosePopUp;
        // A null argument leaves any exit handler from an earlier call in place.
        if (onPressExit != null)
        {
            mOnPressExit  = onPressExit;
        }
        
        mDinoType       = dinoType;
        // Play starts enabled even with an empty input; OnInputChange disables it once the text is
        // edited down to empty.
        PlayButton.isEnabled = true;
        gameObject.SetActive(true);
        mOldGender = gender;
        if (gender == eDinoGender.Female)
        {
            FemaleToggle.value = true;
        }
        else if (gender == eDinoGender.Male)
        {
            MaleToggle.value = true;
        }
        else
        {
            Debug.LogError("Unindentified Gender ");
        }
        

       
    }

    public void NameNewDino()
    {
        if (mOnPressOk != null)
        {
            mOnPressOk.Invoke(this, new DinoNamePopUphandlerEventArgs(NameInput.value, mDinoType));
            // Cleared so the OK handler fires at most once per ShowPopUp.
            mOnPressOk = null;
        }
         
        Hide();
        
    }

    private void  UpdateGender()
    {
        // Female unless the male toggle is on, so a state with neither toggle set saves Female.
        var gender = eDinoGender.Female ;
        if (MaleToggle.value == true)
        {
            gender = eDinoGender.Male ;
        }

        UserProfileManager.Get.UpdateGenderOfActiveUsersDino( mDinoType, gender  );
        if (StorybookTextData.Get() != null)
        {
            StorybookTextData.Get().SetGender(gender);
        }
    }

    public void OnPressCloseButton()
    {
        mOnPressOk = null;
        if (mOnPressExit    != null)
        {
            mOnPressExit.Invoke(this, EventArgs.Empty);
        }
        Hide();
    }

    public void OnChangeInput()
    {
        ErrorMessage.text = string.Empty;
    }

    public void OnInputChange()
    {
      
        ErrorMessage.text = string.Empty;

        if (!NameInput.value.Equals(string.Empty))
        {     
            PlayButton.isEnabled = true;
        }
        else
        {
            PlayButton.isEnabled = false;
        }
    }

    public void OnEnterNewName()
    {
       
        // Gender is saved first, so it is stored even when the name is empty or rejected.
        UpdateGender();

            if (!NameInput.value.Equals(string.Empty))
        {

            // Check for Inappropriate words / profanities

            if (false == ProfanityFilter.Get.ValidateProfanity(NameInput.value))
            {
                // A rejected name clears the field and shows the error, then returns without
                // hiding so the user can try again.
                NameInput.value = string.Empty;
                NameInput.label.text = string.Empty;
                ErrorMessage.text = TextManager.Get.RequestText("DINO_NAME_INAPPROPRIATE");
                return;
            }


            // NameNewDino already hides; the Hide below also handles an empty name, which closes
            // the popup without calling the OK handler.
            NameNewDino();

        }
		
		Hide();
		
    }


}
