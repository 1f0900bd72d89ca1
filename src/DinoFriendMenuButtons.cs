/*
 * Shows and hides per-dinosaur icons inside a UITable with scale tweens. ShowIcon activates an
 * icon, prefixes its name with a running counter, repositions the table and scales the icon in.
 * HideIcon scales the icon back and starts a coroutine that deactivates it after the tween
 * duration. mPendingSwitchOffs holds those coroutines by icon object, so a ShowIcon during a hide
 * cancels the switch-off instead of restarting it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DinoFriendMenuButtons : CalletorBehaviour
{
	public TweenScale ZupaysaurusIcon;
	public TweenScale StegosaurusIcon;
	public TweenScale TRexIcon;
	public TweenScale OviraptorIcon;
	public TweenScale SpinosaurusIcon;
	public TweenScale CerasinopsIcon;
	public TweenScale TriceratopsIcon;
    public TweenScale DromiIcon;

	
	/// <summary>
	/// Keyed by dinosaur type. Only the seven types added in Awake have icons, and ShowIcon and
	/// HideIcon log any other type as an error.
	/// </summary>
	Dictionary<PlayerManager.DinosaurType, TweenScale> mIndexedIconTweens;
	UITable mIconTable;
	Dictionary<GameObject, Coroutine> mPendingSwitchOffs = new Dictionary<GameObject, Coroutine>();

	int mActiveIndex;
	
	/// <summary>
	/// Awake this instance
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		
		mIndexedIconTweens = new Dictionary<PlayerManager.DinosaurType, TweenScale>();
		mIndexedIconTweens.Add( PlayerManager.DinosaurType.Zupaysaurus, ZupaysaurusIcon);
		mIndexedIconTweens.Add( PlayerManager.DinosaurType.Stegosaurus, StegosaurusIcon);
		mIndexedIconTweens.Add( PlayerManager.DinosaurType.TRex, TRexIcon);
 		mIndexedIconTweens.Add( PlayerManager.DinosaurType.Oviraptor, OviraptorIcon);
		mIndexedIconTweens.Add( PlayerManager.DinosaurType.Spinosaurus, SpinosaurusIcon);
		mIndexedIconTweens.Add( PlayerManager.DinosaurType.Cerasinops, CerasinopsIcon);
		mIndexedIconTweens.Add( PlayerManager.DinosaurType.Triceratops, TriceratopsIcon);
		
		foreach (var pair in mIndexedIconTweens)
		{
			pair.Value.gameObject.SetActive(false);
		}
		
		mIconTable = GetComponentInChildren<UITable>().GetComponent<UITable>();	
		
		DebugUtils.AssertMessage( mIconTable != null , " Knock. Knock. - DinoFriendMenuButtons need UITable ");
		
		mActiveIndex = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetActivate( bool state, float delay = 0f)
	{
		// cancel the invoke if set to disable.
		if ( IsInvoking( "InvokedActiveMeIn") )
		{
			// Cancels a pending delayed activation first, so a later disable or immediate call is
			// not undone when the old Invoke fires.
			CancelInvoke(  "InvokedActiveMeIn");
		}
		
		if ( delay == 0 )
		{
			gameObject.SetActive( state );
			return;
		}
		
		// With a delay only enabling waits; disabling still happens at once.
		if (state)
		{
			Invoke( "InvokedActiveMeIn", delay );
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	public void ShowIcon(PlayerManager.DinosaurType type)
	{
		// Check For Dinosaur Type 
		if( !mIndexedIconTweens.ContainsKey(type)	)
		{
			DebugUtils.LogError( " Knock Knock : Request Dino Does not have Icon in Menu " );
			return; // Not Request Another Dino. 
		}
		
		// Already Active, unless it is still hiding, in which case the hide is cancelled
		if( mIndexedIconTweens[type].gameObject.activeSelf && !CancelPendingSwitchOff( mIndexedIconTweens[type].gameObject ) )
		{
			return; // Do Nothing
		}
		
		// Prefixes the name with the incremented counter and an underscore: with the counter at 2,
		// 'Icon' becomes '3_Icon'. The switch-off later strips the first two characters.
		mIndexedIconTweens[type].gameObject.name =   (++mActiveIndex).ToString()+"_"+ mIndexedIconTweens[type].gameObject.name ;
		// Snaps to the tween's start and sets the start scale before activation, so the icon grows
		// from 'from' rather than from its last scale.
		mIndexedIconTweens[type].Sample(0, true);
		mIndexedIconTweens[type].transform.localScale = mIndexedIconTweens[type].from;
		mIndexedIconTweens[type].gameObject.SetActive(true);
		
		mIconTable.Reposition();	
		mIndexedIconTweens[type].PlayForward();	
	}
	
	public void HideIcon(PlayerManager.DinosaurType type)
	{
		// Check For Dinosaur Type 
		if( !mIndexedIconTweens.ContainsKey(type)	)
		{
			DebugUtils.LogError( " Knock Knock : Request Dino Does not have Icon in Menu " );
			return; // Not Request Another Dino. 
		}
		
		// I am not Active, or I am already hiding
		if( !mIndexedIconTweens[type].gameObject.activeSelf || mPendingSwitchOffs.ContainsKey( mIndexedIconTweens[type].gameObject ) )
		{
			return; // Do Nothing
		}
		
		mActiveIndex--;
		// Snaps to the end state so the reverse play runs the full duration that SwitchOffIcon
		// waits.
		mIndexedIconTweens[type].Sample( 1, true);
		mIndexedIconTweens[type].PlayReverse();	
		// Records the coroutine so that a ShowIcon before it ends can stop it and reuse the
		// still-visible icon.
		mPendingSwitchOffs[mIndexedIconTweens[type].gameObject] = StartCoroutine( SwitchOffIcon( mIndexedIconTweens[type].gameObject , mIndexedIconTweens[type].duration ));
		
		
	}
	
	private void InvokedActiveMeIn()
	{
		gameObject.SetActive( true );
	}
	
	private bool CancelPendingSwitchOff( GameObject gm )
	{
		Coroutine pending;
		if( !mPendingSwitchOffs.TryGetValue( gm, out pending ) )
		{
			return false;
		}
		StopCoroutine( pending );
		mPendingSwitchOffs.Remove( gm );
		// Strips the prefix here as well, because ShowIcon adds a new one when it resumes the
		// icon.
		gm.name = gm.name.Remove( 0 , 2 ); // Remove the index for the Object.
		return true;
	}
	
	private IEnumerator SwitchOffIcon( GameObject gm , float duration )
	{
		yield return new WaitForSeconds( duration );
		
		// Removes its own entry first, so HideIcon and ShowIcon treat the icon as fully hidden.
		mPendingSwitchOffs.Remove( gm );
		gm.SetActive(false);
		string newName =  gm.name.Remove( 0 , 2  ); // Remove the index for the Object. ( hacky ) 
		gm.name = newName;
		
		mIconTable.Reposition();
		yield return 1;
		
	}
	
	
	public void OnFinishTween()
	{
		mIconTable.Reposition();
	}
}
