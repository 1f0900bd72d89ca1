/*
 * Sends the story-book notification email to the parent address stored in adult settings through a
 * shared client, and reacts to that client's success and failure events. Awake publishes the
 * static instance, Start subscribes the handlers and OnDestroy removes them, so events raised
 * before Start are not seen here. When a request fails while the client uses HTTPS, HTTPS is
 * switched off and the email is sent again.
 */
using UnityEngine;

public class EmailManager : CalletorBehaviour
{
    private const string TEMPLATE_NAME = "StoryBookNotificationEmail.html";

    /// <summary>
    /// Set in Awake to the most recently awakened instance, so it is null until some instance has
    /// run Awake.
    /// </summary>
    private static EmailManager mInstance;

    public static EmailManager Get
    {
        get
        {
            return mInstance;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        mInstance = this;
    }

    public void Start()
    {
        AttachToEvents();
    }

    public void OnDestroy()
    {
        DetachFromEvents();
    }

    public void SendNewStoryBookEmailForActivePlayer()
    {
        EmailProperties emailProperties = new EmailProperties();
        emailProperties.ParentAddress = AdultSettings.Get.EmailAddress;

        // A missing or empty address ends the call here, so no request is built or sent.
        if (string.IsNullOrEmpty(emailProperties.ParentAddress))
        {
            Debug.LogWarning(" Email Address is Null or empty please set email address in Parents Corner ");
            return;
        }

        emailProperties.TemplateName = TEMPLATE_NAME;

        SendEmail(emailProperties);
        Debug.Log(" parentEmailAddress = " + emailProperties.ParentAddress);
    }

    public static void SendEmail(EmailProperties emailProperties)
    {
        // Without a connection reported as up, this returns without sending and gives the caller
        // no sign of it.
        if (InternetMonitor.Get.InternetStatus != eInternetStatus.INTERNET_UP)
            return;

        CalletorClient.Get.SendEmail(emailProperties);
    }

    #region Private Methods

    private void AttachToEvents()
    {
        DebugUtils.LogMessage(MessageFilter.Network, "EmailManager.AttachToEvents");

        CalletorClient.Get.EmailWebMethodSucceeded += HandleEmailWebMethodSucceeded;
        CalletorClient.Get.EmailWebMethodFailed += HandleEmailWebMethodFailed;
    }

    private void DetachFromEvents()
    {
        DebugUtils.LogMessage(MessageFilter.Network, "EmailManager.DetatchFromEvents");

        CalletorClient.Get.EmailWebMethodSucceeded -= HandleEmailWebMethodSucceeded;
        CalletorClient.Get.EmailWebMethodFailed -= HandleEmailWebMethodFailed;
    }

    private void HandleEmailWebMethodSucceeded(object sender, EventArgsSendEmail eventArgsEmailRequest)
    {
        DebugUtils.LogMessage(MessageFilter.Network, "EmailManager.HandleEmailWebMethodSucceeded");

        SendEmailReply reply = eventArgsEmailRequest.Response.Reply;
        HandleEmailRequestReply(reply);
    }

    private void HandleEmailWebMethodFailed(object sender, EventArgsWebError eventArgsWebError)
    {
        DebugUtils.LogMessage(MessageFilter.Network, "EmailManager.HandleEmailWebMethodFailed");

        // The retry happens only while HTTPS is on; switching it off before resending means a
        // later failure skips this branch if the client then reports HTTPS as off.
        if (CalletorClient.Get.SendEmailIsUsingHttps())
        {
            CalletorClient.Get.TurnOffHttpsForSendEmail();
            // Rebuilds the request from current settings, so the retry rereads the address and
            // passes the connection check again.
            SendNewStoryBookEmailForActivePlayer();
        }

    }

    /// <summary>
    /// Only logs; no reply changes any state, and values other than the two listed are logged as
    /// errors.
    /// </summary>
    private void HandleEmailRequestReply(SendEmailReply reply)
    {
        switch (reply)
        {
            case SendEmailReply.EmailIsInvalid:
                DebugUtils.Log("Email Manager : Encountered server-sided problems");
                break;

            case SendEmailReply.EmailSent:
                DebugUtils.Log("Email Manager : Email Request Sent to server");
                break;

            default:
                DebugUtils.LogError(" ExcuseMe! : We just hit NOT handled execution path in switch statement call JDX");
                break;
        }
    }
    #endregion
}
