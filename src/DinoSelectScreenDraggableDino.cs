/*
 * Card for one dinosaur on the selection screen. Initialize takes the dino's saved data and
 * chooses the egg or baby model, the banners and the name label. Focus changes play an animation
 * on hatched dinos and tween the top leaves in or out, and a coroutine returns the animator to
 * idle. Pressing starts dragging in the parent DinoSelectScreenMenuHandler. The rename button
 * opens the shared name popup, whose OK result is written to the active user's profile and to the
 * label.
 */
using UnityEngine;
using System.Collections;
using System;

public class DinoSelectScreenDraggableDino : CalletorBehaviour
{
    public PlayerManager.DinosaurType TypeOfDinosaur;
    public UILabel LabelTypeOfDinosaur;
    public UILabel NameOfDino;
    public GameObject BabyDino;
    public GameObject Egg;
    public GameObject RenameButton;
    public TweenScale[] TopLeaves;
    public GameObject NewlyHatchedDinoBanner;
    public GameObject SpecialBanner;

    /// <summary>
    /// Null until Initialize; IsNeedName and IsHatched return false while it is null.
    /// </summary>
    private DinoData mDinoData;

    /// <summary>
    /// True while the focus animation plays, so a second focus does not restart it and OnOutOfFocus
    /// knows to cut it short.
    /// </summary>
    private bool mOnFocusAnimationRunning;
    private Animator mAnimator;
    private DinoSelectScreenMenuHandler mDinoSelectHandler;
    private IEnumerator mGoBackToIdleRoutine;

    public bool IsNeedName
    {
        get
        {
            if (mDinoData   == null)
            {
                return false;
            }

            return mDinoData.mDinoName.Equals(string.Empty);
        }
    }

    public bool IsHatched
    {
        get
        {
            if (mDinoData == null)
            {
                return false;
            }

            return mDinoData.mHatched;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        mAnimator   = BabyDino.GetComponent<Animator>();
        mDinoSelectHandler = GetComponentInParent<DinoSelectScreenMenuHandler>();

        // Child renderers that are inactive at Awake are not returned by GetComponentsInChildren
        // and keep their shadow settings.
        HideAnyShadowsBefoureActivate();
            
    }

	// Use this for initialization
	void Start ()
    {
        LabelTypeOfDinosaur.text = TypeOfDinosaur.ToString();

		
	}

    public void Initialize(DinoData dinoData)
    {
        mDinoData = dinoData;
        SetHatched(dinoData.mHatched);
        // The newly-hatched banner is only updated for hatched dinos other than Cerasinops; in
        // every other case it keeps its current state.
        if (dinoData.mHatched && dinoData.mDinoType != PlayerManager.DinosaurType.Cerasinops)
        {
            SetNewlyHatched(dinoData.mIsNewlyHatched);
        }

        if (dinoData.mHatched)
        {
            // A hatched dino with a null or empty name shows the no-name text.
            if (null == dinoData.mDinoName || dinoData.mDinoName == string.Empty)
            {
                NameOfDino.text = TextManager.Get.RequestText("DINO_NO_NAME");
            }
            else
            {   
                NameOfDino.text = dinoData.mDinoName;
            }

        }
        else
        {
            NameOfDino.text = TextManager.Get.RequestText("DINO_HAVENT_HATCHED");
        }

        var IsRecentlyReleased = GameManager.Get().GameRules.RECENTLY_RELEASED_DINOS.Contains(dinoData.mDinoType); 


        // Shown only for a recently released dino still in its egg; a recently released dino that
        // has hatched hides it.
        var enableBanner = IsRecentlyReleased && !dinoData.mHatched; 
        SpecialBanner.SetActive(enableBanner); // To prevent any activation issue
    }


    public void RenameGameObject(string newName)
    {
        gameObject.name = newName;
    }

    public void OnFocus()
    {
        foreach (TweenScale leaf in TopLeaves)
        {
            // Sampling at 0 resets each leaf, so every focus replays the tween from its start.
            leaf.Sample(0F, true);
        }

        if (IsHatched && mOnFocusAnimationRunning == false)
        {
            mAnimator.Play("Achieve2");
            // The routine is kept so OnOutOfFocus can stop it.
            mGoBackToIdleRoutine = GoBackToIdleWhenFinish();
            StartCoroutine(mGoBackToIdleRoutine);
        }


        foreach (TweenScale leaf in TopLeaves)
        {
            leaf.PlayForward();
        }


    }


    public void HideTopLeaves()
    {
        foreach (TweenScale leaf in TopLeaves)
        {
            leaf.PlayReverse();
        }
    }

    public void OnOutOfFocus()
    {
        if (mOnFocusAnimationRunning)
        {
            if (mGoBackToIdleRoutine != null)
            {
                StopCoroutine(mGoBackToIdleRoutine);
                mGoBackToIdleRoutine = null;
            }

            // Stopping the routine skips its own reset, so idle and the flag are restored here.
            mAnimator.Play("idle");
            mOnFocusAnimationRunning = false;
        }

        HideTopLeaves();
    }


    private void SetNewlyHatched(bool isNewlyHatched)
    {
        
        NewlyHatchedDinoBanner.SetActive(isNewlyHatched);
    }

    private void HideAnyShadowsBefoureActivate()
    {
        
        var renders = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var render in renders)
        {
            render.castShadows = false;
            render.receiveShadows = false;
        }
    } 

    private IEnumerator GoBackToIdleWhenFinish()
    {
        mOnFocusAnimationRunning    = true; 
            // Play takes effect on the next update, so the state info is read from the next frame.
            yield return null;

            // Waits out any transition into Achieve2, so the state read below belongs to the new
            // clip.
            while (mAnimator.IsInTransition(0))
            {
                yield return null;
            }

        // normalizedTime reaches 1.0 at the end of the state's first loop, for example 0.5 halfway
        // through.
        while (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0F)
        {
            yield return null;
        }

         mAnimator.Play("idle");
        mOnFocusAnimationRunning = false;

    }


    private void SetHatched(bool isHadtched )
    {
        BabyDino.SetActive(isHadtched); 
        Egg.SetActive(!isHadtched);
    }



    private void OnSelectNewName(System.Object sender, DinoNamePopUphandler.DinoNamePopUphandlerEventArgs e)
    {
        UserProfileManager.Get.RenameActiveUsersDino(e.DinoType, e.NewDinoName);
        NameOfDino.text = e.NewDinoName;
    }

    private void OnPress(bool pressed)
    {
        if (pressed == false)
        {
            return;
        }

        // Only the press-down event starts dragging; the release is ignored.
        mDinoSelectHandler.OnStartDragging();
    }

    public void OnClickChangeName()
    {
        

        if (mDinoData == null)
        {
            DebugUtils.LogError(" Dino Data is null - Robin ");
            return;
        }

        if (mDinoData.mHatched == false)
        {
            return;
        }

        // OnSelectNewName runs only through the popup's OK path; closing the popup leaves the name
        // unchanged.
        PopUpManager.Get.DinoNamePopup.ShowPopUp(OnSelectNewName, mDinoData.mDinoType , mDinoData.mDinoGender);
        
    }


}
