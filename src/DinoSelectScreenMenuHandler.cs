/*
 * Drives a dinosaur selection carousel. On Show it initializes each item from the active user's
 * dinos, reorders the items by renaming them and sorting the wrap content, then centers one after
 * a half-second delay. Each finished centering records the centered type, toggles the leaf scale
 * tweens and the select button by whether that dino is hatched, and focuses it. HandleClickPlay
 * later uses that type to start the game. Dragging disables the button and shrinks the leaves.
 * Awake must run before Show, since it builds the type-to-item dictionary that both use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DinoSelectScreenMenuHandler : Menu 
{
	public TweenPosition BackButtonTween;

	public UICenterOnChild CenterHandler;
	public List<DinoSelectScreenDraggableDino> DraggableDinos;
	public UIButton SelectButton;
	public GameObject LeafsRoot;
	/// <summary>
	/// Degrees added to each leaf's z euler angle to give the far end of its ping-pong rotation
	/// tween.
	/// </summary>
	public float LeafsRotationOffect = 8.0f;
	public float LeafsAnimationLength = 3.0f;

	/// <summary>
	/// Type of the last centered item; it keeps its default value until the first centering
	/// finishes, and HandleClickPlay reads it.
	/// </summary>
	private PlayerManager.DinosaurType mCenterdDinosaurType;
	private Transform mGridTransform;
	private TweenScale[] mLeafsScales;
	private UIWrapContent mWrapper;
	/// <summary>
	/// Lookup from dinosaur type to carousel item, built in Awake; Add throws if two entries in
	/// DraggableDinos share a type.
	/// </summary>
	private Dictionary<PlayerManager.DinosaurType, DinoSelectScreenDraggableDino> mIndexedDinos;

	protected override void Awake()
	{
		base.Awake();

		mGridTransform = CenterHandler.transform;
		// With this registered, every finished centering updates mCenterdDinosaurType and the leaf
		// and button state.
		CenterHandler.onFinished = OnFinishCenteringChild;
		mIndexedDinos = new Dictionary<PlayerManager.DinosaurType, DinoSelectScreenDraggableDino>();
		foreach ( var dino in DraggableDinos )
		{
			mIndexedDinos.Add( dino.TypeOfDinosaur, dino );
		}
		mWrapper = CenterHandler.GetComponent<UIWrapContent>();
	}

	// Use this for initialization
	void Start()
	{
		SetUpLeavesTweens();
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void Show()
	{
		List<DinoData> usersHatchedList = UserProfileManager.Get.FetchActiveUsersDinos();
		foreach ( var dino in usersHatchedList )
		{
			// Profile dinos with no matching carousel item are skipped, and items with no profile
			// entry are not initialized here.
			if ( !mIndexedDinos.ContainsKey( dino.mDinoType ) )
			{
				continue;
			}
			mIndexedDinos[ dino.mDinoType ].Initialize( dino );
		}

		BackButtonTween.ResetToBeginning();
		BackButtonTween.PlayForward();
		base.Show();
		// Sorting reads each item's IsHatched after the Initialize calls above, and runs as a
		// coroutine so it can wait before centering.
		StartCoroutine( SortDinos() );
	}

	public void OnStartDragging()
	{
		SelectButton.isEnabled = false;
		foreach ( var currentTweenScale in mLeafsScales )
		{
			// Jumping to the full-scale end before reversing makes the leaves always shrink from
			// full size, whatever their current state.
			currentTweenScale.Sample( 1.0f, true );
			currentTweenScale.PlayReverse();
		}

		// Only the currently centered item gets HideTopLeaves; the loop stops at the first match.
		foreach ( var currentDino in mIndexedDinos )
		{
			if ( currentDino.Key != mCenterdDinosaurType )
			{
				continue;
			}

			currentDino.Value.HideTopLeaves();
			break;
		}
	}

	private void SetUpLeavesTweens()
	{
		// Passing true includes inactive children, so hidden leaves also get rotation tweens.
		mLeafsScales = LeafsRoot.GetComponentsInChildren<TweenScale>( true );

		foreach ( var tween in mLeafsScales )
		{
			var currentRotation = tween.transform.localRotation;
			var tweenRotation = tween.gameObject.AddComponent<TweenRotation>();
			tweenRotation.enabled = false;
			// Example: a leaf at z 30 with the default offset 8 ping-pongs between z 30 and z 38
			// with a duration of 3.
			tweenRotation.from = currentRotation.eulerAngles;
			var targetRotation = currentRotation.eulerAngles;
			targetRotation.z += LeafsRotationOffect;
			tweenRotation.to = targetRotation;
			tweenRotation.style = UITweener.Style.PingPong;
			tweenRotation.duration = LeafsAnimationLength;
			tweenRotation.PlayForward();
		}
	}

	public void HandleClickPlay()
	{
		// Nothing happens until a hatched dino has been centered.
		if ( mCenterdDinosaurType == PlayerManager.DinosaurType.None )
		{
			return;
		}

		if ( mIndexedDinos[ mCenterdDinosaurType ].IsHatched == false )
		{
			return;
		}

		UserProfileManager.Get.SetDinoNotNewlyHatched( mCenterdDinosaurType );
		SceneManager.Get.LoadGameScene();
		GameManager.Get().SetInitialDinosaur( mCenterdDinosaurType );
		AnalyticsManager.Get.LogPlayEvent( mCenterdDinosaurType );
	}

	private void OnFinishCenteringChild()
	{
		if ( CenterHandler.centeredObject == null )
		{
			return;
		}

		// If the centered object has no draggable dino component, the previous type is kept and
		// the state below is refreshed for it.
		var dinoButton = CenterHandler.centeredObject.GetComponent<DinoSelectScreenDraggableDino>();
		if ( dinoButton != null )
		{
			mCenterdDinosaurType = dinoButton.TypeOfDinosaur;
		}

		// The indexer throws KeyNotFoundException if the type has no item, for example when
		// nothing was centered before and the default type has none.
		bool isHatched = mIndexedDinos[ mCenterdDinosaurType ].IsHatched;
		// Hatched: the leaves grow from zero scale. Not hatched: they shrink from full scale, as
		// when dragging starts.
		if ( isHatched )
		{
			foreach ( var currentTweenScale in mLeafsScales )
			{
				currentTweenScale.Sample( 0.0f, true );
				currentTweenScale.PlayForward();
			}
		}
		else
		{
			foreach ( var currentTweenScale in mLeafsScales )
			{
				currentTweenScale.Sample( 1.0f, true );
				currentTweenScale.PlayReverse();
			}
		}

		SelectButton.isEnabled = isHatched;

		foreach ( var currentDino in mIndexedDinos )
		{
			if ( currentDino.Key == mCenterdDinosaurType )
			{
				currentDino.Value.OnFocus();
			}
			else
			{
				currentDino.Value.OnOutOfFocus();
			}
		}
	}

	/// <summary>
	/// Builds this order: one newly released unhatched dino (or else one hatched dino), then the
	/// last hatched dino (or else the next hatched one), then the remaining newly released
	/// unhatched, the remaining hatched, and the other unhatched. Items are renamed DinoUi_ plus a
	/// running counter, and the wrapper's alphabetical sort then arranges them by these names.
	/// </summary>
	private IEnumerator SortDinos()
	{
		var listOfUiDinos = new List<DinoSelectScreenDraggableDino>();
		var listOfUiDinosHatched = new List<DinoSelectScreenDraggableDino>();
		var listOfUiDinosNotHatched = new List<DinoSelectScreenDraggableDino>();
		var newlyReleasedUnhatched = new List<DinoSelectScreenDraggableDino>();

		var lastHatched = null as DinoSelectScreenDraggableDino;
		var centeringTransform = null as Transform;
		foreach ( var indexedDinos in mIndexedDinos )
		{
			listOfUiDinos.Add( indexedDinos.Value );
		}

		List<PlayerManager.DinosaurType> newlyReleasedIds = GameManager.Get().GameRules.RECENTLY_RELEASED_DINOS;
		PlayerManager.DinosaurType lastHatchedDinoType = UserProfileManager.Get.FetchNewlyUnlockedDinoType();

		while ( listOfUiDinos.Count > 0 )
		{
			var tempUiDino = listOfUiDinos[ 0 ];
			listOfUiDinos.RemoveAt( 0 );
			if ( tempUiDino.IsHatched )
			{
				// The newest unlocked dino is kept out of the hatched list so that it can be
				// placed second and centered.
				if ( lastHatchedDinoType != PlayerManager.DinosaurType.None
					 && tempUiDino.TypeOfDinosaur == lastHatchedDinoType )
				{
					lastHatched = tempUiDino;
					continue;
				}

				listOfUiDinosHatched.Add( tempUiDino );
				continue;
			}

			if ( newlyReleasedIds.Contains( tempUiDino.TypeOfDinosaur ) )
			{
				newlyReleasedUnhatched.Add( tempUiDino );
				continue;
			}

			listOfUiDinosNotHatched.Add( tempUiDino );
		}

		var sortedList = new List<DinoSelectScreenDraggableDino>();

		int counter = 0;
		// Example: newly released unhatched A, hatched B then C in dictionary order, last hatched
		// D and unhatched E become A=DinoUi_0, D=DinoUi_1, B=DinoUi_2, C=DinoUi_3 and E=DinoUi_4,
		// and D is centered.
		if ( newlyReleasedUnhatched.Count != 0 )
		{
			var tempUiDino = newlyReleasedUnhatched[ 0 ];
			newlyReleasedUnhatched.RemoveAt( 0 );
			tempUiDino.RenameGameObject( "DinoUi_" + counter++ );
			sortedList.Add( tempUiDino );
		}
		else if ( listOfUiDinosHatched.Count > 0 )
		{
			var tempHatchedDino = listOfUiDinosHatched[ 0 ];
			listOfUiDinosHatched.RemoveAt( 0 );
			tempHatchedDino.RenameGameObject( "DinoUi_" + counter++ );
			sortedList.Add( tempHatchedDino );
		}

		if ( lastHatched != null )
		{
			lastHatched.RenameGameObject( "DinoUi_" + counter++ );
			sortedList.Add( lastHatched );
			centeringTransform = lastHatched.transform;
		}
		else if ( listOfUiDinosHatched.Count > 0 )
		{
			var tempHatchedDino = listOfUiDinosHatched[ 0 ];
			centeringTransform = tempHatchedDino.transform;
			listOfUiDinosHatched.RemoveAt( 0 );
			tempHatchedDino.RenameGameObject( "DinoUi_" + counter++ );
			sortedList.Add( tempHatchedDino );
		}

		foreach ( var uiDino in newlyReleasedUnhatched )
		{
			uiDino.RenameGameObject( "DinoUi_" + counter++ );
			sortedList.Add( uiDino );
		}

		foreach ( var uiDino in listOfUiDinosHatched )
		{
			uiDino.RenameGameObject( "DinoUi_" + counter++ );
			sortedList.Add( uiDino );
		}

		foreach ( var uiDino in listOfUiDinosNotHatched )
		{
			uiDino.RenameGameObject( "DinoUi_" + counter++ );
			sortedList.Add( uiDino );
		}

		mWrapper.SortAlphabetically();
		yield return new WaitForSeconds( 0.5f );

		CenterDinoUiElement( centeringTransform, sortedList );
		yield return 1;
	}

	void CenterDinoUiElement( Transform centeringTransform, List<DinoSelectScreenDraggableDino> sortedList )
	{
		CenterHandler.Recenter();
		if ( centeringTransform != null )
		{
			CenterHandler.CenterOn( centeringTransform );
		}
		else
		{
			// sortedList[0] throws only when there are no carousel items, since every item ends up
			// in the list.
			CenterHandler.CenterOn( sortedList[ 0 ].transform );
		}
	}

	public void TempSelectDino()
	{
		HandleClickPlay();
	}

	public void ButtonBack()
	{
		MenuManager.Get.ShowMenuByType( MenuManager.MenuType.TitleScreen );
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.PLAY_MENU_Back );
	}
}
