/*
 * Keeps one persistent instance that sends redemption codes and emails to the web service. Each
 * call goes to its own WebMethod object created in Awake, and the public events pass add and
 * remove straight through to those objects, so handlers sit on them directly. Subscribing or
 * calling before Awake has run finds no WebMethod object, and a duplicate instance destroys its
 * whole GameObject on Awake.
 */
using System;

using UnityEngine;


public class CalletorClient : CalletorBehaviour
{
	public delegate void EventHandlerError(object sender, EventArgsWebError e);
	
    /// <summary>
    /// Handlers are attached to the web method itself, not stored here.
    /// </summary>
    public event EventHandlerError RedemptionCodeFailed
	{
	    add { mRedemptionCodeWebMethod.Failed += value; }
	    remove { mRedemptionCodeWebMethod.Failed -= value; }
	}

    public event EventHandlerError EmailWebMethodFailed
	{
	    add { mSendEmailWebMethod.Failed += value; }
	    remove { mSendEmailWebMethod.Failed -= value; }
	}

    public delegate void EventHandlerRedemptionCode(object sender, EventArgsRedemptionCode e);
    public delegate void EventHandlerSendEmail(object sender, EventArgsSendEmail e);
    
    public event EventHandlerRedemptionCode RedemptionCodeSucceeded
	{
	    add { mRedemptionCodeWebMethod.Succeeded += value; }
	    remove { mRedemptionCodeWebMethod.Succeeded -= value; }
	}

    public event EventHandlerSendEmail EmailWebMethodSucceeded
	{
	    add { mSendEmailWebMethod.Succeeded += value; }
	    remove { mSendEmailWebMethod.Succeeded -= value; }
	}


	RedemptionCodeWebMethod mRedemptionCodeWebMethod;
	SendEmailWebMethod mSendEmailWebMethod;
		
	static CalletorClient mInstance = null; 

	public static CalletorClient Get 
	{
		get { return mInstance; }
	}
	
	protected override void Awake()
	{
		Debug.Log ("CalletorClient.Awake()");
		base.Awake();
		
		if (mInstance != null && mInstance != this)
		{
			Debug.Log("CalletorClient - we were instantiating a second copy of CalletorClient, so destroying this instance");
			// Second copy removes its entire GameObject at once, so only the first instance
			// survives.
			DestroyImmediate(this.gameObject, true);
		}
		else
		{
			mInstance = this;
    		DontDestroyOnLoad(this);
			mRedemptionCodeWebMethod = new RedemptionCodeWebMethod();
			mSendEmailWebMethod = new SendEmailWebMethod();
		}
	}
	
	public void SendRedemptionCode(string redemptionCode)
	{
		DebugUtils.LogMessage(MessageFilter.CalletorApi, "CalletorClient.SendRedemptionCode - {0}", redemptionCode);
		// Assertion only logs; the check below still blocks empty codes.
		DebugUtils.AssertMessage(!String.IsNullOrEmpty(redemptionCode), "redemptionCode is IsNullOrEmpty");
		if (!String.IsNullOrEmpty(redemptionCode))
		{
			mRedemptionCodeWebMethod.Send(redemptionCode);
		}
	}
	
	public void SendEmail(EmailProperties emailProperties)
	{
		DebugUtils.LogMessage(MessageFilter.CalletorApi, "CalletorClient.SendEmail");
		if (emailProperties != null)
		{
			mSendEmailWebMethod.Send(emailProperties);
		}
	}

	/// <summary>
	/// HTTPS settings here touch only the email method; the redemption method keeps its own
	/// setting.
	/// </summary>
	public bool SendEmailIsUsingHttps()
    {
	    return mSendEmailWebMethod.UseHTTPS;
    }
	
	public void TurnOffHttpsForSendEmail()
    {
	    mSendEmailWebMethod.UseHTTPS = false;
    }
	
}
