/*
 * Base for form POST calls to the game service. A subclass sets mMethodName, builds a form with
 * CreateFormWithSharedParameters and calls SendRequest; the request is awaited by a coroutine on
 * CalletorUtils and handed to Response. Response sends HTTP errors, deserialisation exceptions and
 * nonzero ErrorIds to the Failed event; otherwise it stores the reply's security token and calls
 * ResponseSuccess. The token is static, so one successful reply of any subclass decides the token
 * all later requests carry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public abstract class WebMethod
{
	protected abstract WebResponse DeserialiseResponse(string response);
	protected abstract void ResponseSuccess(WebResponse webResponse);

    public event CalletorClient.EventHandlerError Failed;
    
    protected string mMethodName;
    
    protected string GetGameCenterURL()
    {
		// Requests always go to the London URLs; GetMelnerelGameCenterURL is never called.
		return GetLondonGameCenterURL();
    }
    
    private string GetLondonGameCenterURL()
    {
		// UseHTTPS and the build type pick one of four bases; the HTTPS bases add an extra path
		// segment.
		if (UseHTTPS)
		{
		    if (Debug.isDebugBuild)
            {
				return "https://dev.gamecenter.example/gc-recall/auth/";
            }
            else
            {
		        return "https://gamecenter.example/gc-recall/auth/";
            }
		}
        else
		{
		    if (Debug.isDebugBuild)
            {
				return "http://dev.gamecenter.example/gc-recall/";
            }
            else
            {
		        return "http://gamecenter.example/gc-recall/";
            }
		} 
    }
        
    private string GetMelnerelGameCenterURL()
    {
        if (Debug.isDebugBuild)
        {
			return "https://dev.partner.example/games/";
        }
        else
        {
            return "https://partner.example/games/";
        }
    }
    
	
	private void OnFailed(EventArgsWebError eventArgsWebError)
    {
        if (Failed != null)
        {
            Failed(this, eventArgsWebError);
        }
    }

	protected void SendRequest(WWWForm form)
	{
		// Request URL is the base followed by the method name.
		DebugUtils.LogMessage(MessageFilter.CalletorApi, "WebMethod.SendRequest - {0}", GetGameCenterURL() + mMethodName);
		DebugUtils.AssertMessage(!String.IsNullOrEmpty(mMethodName), "WebMethod.SendRequest - method name is not set for {0}", this.GetType());
		// Giving WWW a form makes the request a POST.
		WWW www = new WWW(GetGameCenterURL() + mMethodName, form);
 		// WebMethod is not a MonoBehaviour, so the waiting coroutine runs on CalletorUtils.
 		CalletorUtils.Get.DoCoroutine(WaitForResponse(www));
	}
	

	protected IEnumerator WaitForResponse(WWW urlWithMethodName)
	{
		// Yielding the WWW suspends the coroutine until the request completes.
		yield return urlWithMethodName;
		Response(urlWithMethodName);
	}
        
	/// <summary>
	/// Virtual, so a subclass may replace the whole response handling.
	/// </summary>
	protected virtual void Response(WWW urlWithMethodName)
	{
		DebugUtils.LogMessage(MessageFilter.CalletorApi, "WebMethod.Response {0}", mMethodName);
		
		// Transport errors end here, before the body is read.
		if (!String.IsNullOrEmpty (urlWithMethodName.error))
		{
            DebugUtils.LogWarning ("WebMethod.Response www.error {0} - {1}", mMethodName, urlWithMethodName.error);
            OnFailed(new EventArgsWebError(WebError.Http, urlWithMethodName.error));
			return;
		}
		
		DebugUtils.LogMessage(MessageFilter.CalletorApi, "WebMethod.Response {0} - received {1} characters", mMethodName, urlWithMethodName.text == null ? 0 : urlWithMethodName.text.Length);			                
		WebResponse webResponse = null;
		try
		{
			webResponse = DeserialiseResponse(urlWithMethodName.text);							
		}
		catch (Exception exception)
		{
		    DebugUtils.LogError("WebMethod.Response {0} - Failed to deserialise response.  Exception {1}, message {2}", mMethodName, exception, exception.Message);
            OnFailed(new EventArgsWebError(WebError.Deserialisation, String.Format("Failed to deserialise response from {0}", mMethodName)));
			return;
		}
		// Nonzero ErrorId goes through the int constructor, so unknown codes become
		// WebError.Unknown.
		if(webResponse.ErrorId != 0)
		{                          
            DebugUtils.LogWarning("WebMethod.Response {0} - {1}, {2}", mMethodName, webResponse.ErrorId, webResponse.ErrorMessage);
            OnFailed(new EventArgsWebError(webResponse.ErrorId, webResponse.ErrorMessage));
		}
		else
		{ 
			// Token is stored before ResponseSuccess runs and is overwritten on every success,
			// with null if the reply carries none.
			StoreSecurityToken(webResponse);
			ResponseSuccess(webResponse);	
		}
	}
	
	#region Shared parameters
	
	public bool UseHTTPS { get; set; }
	
	/// <summary>
	/// Static, so shared by every WebMethod subclass.
	/// </summary>
	protected static string LatestSecurityToken { get; set; }
	
	protected void AddSecurityToken(WWWForm form)
	{
		// Assertion only logs; the check below skips the field when there is no token.
		DebugUtils.AssertMessage(LatestSecurityToken != null, "WebMethod.AddSecurityToken - security token is null");
		if (LatestSecurityToken != null)
		{
		    form.AddField("securityToken", LatestSecurityToken, System.Text.Encoding.UTF8);
		}
	}
	
	protected void AddAppName(WWWForm form)
	{
		form.AddField("app", "DinoTales", System.Text.Encoding.UTF8);
	}

	protected void AddAppVersion(WWWForm form)
	{
		form.AddField("version", ApplicationSpecific.VersionNumber, System.Text.Encoding.UTF8);
	}

	protected void AddPlatform(WWWForm form)
	{
		form.AddField("platform", Application.platform.ToString(), System.Text.Encoding.UTF8);
	}
	
	protected void AddLanguage(WWWForm form)
	{
		form.AddField("language", Application.systemLanguage.ToString(), System.Text.Encoding.UTF8);
	}

	/// <summary>
	/// A form holding every shared parameter; the token only once a reply has given one.
	/// </summary>
	protected WWWForm CreateFormWithSharedParameters()
	{
		WWWForm form = new WWWForm();
		AddAppName(form);
		AddAppVersion(form);
		AddPlatform(form);
		AddLanguage(form);
		if (LatestSecurityToken != null)
		{
			AddSecurityToken(form);
		}
		return form;
	}

	#endregion Shared parameters

	private void StoreSecurityToken(WebResponse webResponse)
	{
		LatestSecurityToken = webResponse.SecurityToken;
	}
}
