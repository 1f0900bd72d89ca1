using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's web calls reach the stand-in servers, which each test starts on free ports of this machine and maps the
/// game's hosts to (Engine.Hosts, as ENGINE_HOSTS does).
/// </summary>
public class WebTests : EngineTest
{
	readonly GameCentreServer mGameCentre = new GameCentreServer();
	readonly ConversationServer mConversation = new ConversationServer();

	public WebTests()
	{
		foreach (string host in GameCentreServer.Hosts)
		{
			Engine.Hosts[host] = mGameCentre.Address;
		}
		foreach (string host in ConversationServer.Hosts)
		{
			Engine.Hosts[host] = mConversation.Address;
		}
	}

	public override void Dispose()
	{
		base.Dispose();
		Engine.Hosts.Clear();
		mGameCentre.Dispose();
		mConversation.Dispose();
	}

	// The parents' corner, opened from the title screen once the internet monitor finds the network up.
	static void OpenParentsCorner()
	{
		Boot();
		WaitForInternet();
		Click(Menus + "TitleScreen/ParentsCorner");
	}

	// Taps the input (which clears the last verdict), types the code, presses Redeem, and waits for the game centre's verdict.
	static string Redeem(string code)
	{
		Click(Corner + "Redeem");
		Assert.Equal("", AdultSettings.Get.RedemptionMessage.text);
		AdultSettings.Get.RedeemInput.value = code;
		Click(Corner + "RedeemButton");
		RunUntil(() => AdultSettings.Get.RedemptionMessage.text != "", 10);
		return AdultSettings.Get.RedemptionMessage.text;
	}

	[Fact]
	public void RedeemShowsTheGameCentresVerdictAndAServerErrorRaisesRedemptionCodeFailed()
	{
		OpenParentsCorner();
		List<EventArgsWebError> failures = new List<EventArgsWebError>();
		CalletorClient.Get.RedemptionCodeFailed += (sender, args) => failures.Add(args);

		Assert.Equal("That code is not valid.", Redeem("ABCD-1234"));
		Assert.Equal("Your code worked. Enjoy!", Redeem("MAINLAND00000001"));
		Assert.Equal("You have already used this code.", Redeem("MAINLAND00000001"));
		Assert.Equal("That code is not valid.", Redeem("ABCD1234EFGH5678"));

		// Sixteen spaces pass the game's length check; the game centre finds no code, and the game shows nothing.
		Assert.Equal("", Redeem(new string(' ', 16)));
		EventArgsWebError failure = Assert.Single(failures);
		Assert.Equal((WebError.Unknown, "No code was given."), (failure.ErrorId, failure.ErrorMessage));
	}

	// The saved purchases always hold the mainland as unlocked (Purchases.cs:10), so the free unlock finds its product
	// bought and asks the store nothing; the development build's log shows the purchase was started.
	[Fact]
	public void ValidMainlandCodeStartsTheFreeUnlockPurchase()
	{
		Engine.IsDebugBuild = true;
		OpenParentsCorner();
		int purchaseEvents = 0;
		ApplicationIapManager.Get.PurchaseSucceeded += (sender, args) => purchaseEvents++;
		ApplicationIapManager.Get.PurchaseFailed += (sender, args) => purchaseEvents++;

		Assert.Equal("Your code worked. Enjoy!", Redeem("MAINLAND00000002"));
		RunFrames(3);
		string log = File.ReadAllText(Path.Combine(mDataPath, "CalletorLogFile.xml"));
		Assert.Contains("ApplicationIapManager:ButtonUpgrade", log);
		Assert.Contains("IapProduct:Purchase - EEK! Already Purchased! Not trying again.", log);
		Assert.Equal(0, purchaseEvents);
	}

	[Fact]
	public void StorybookEmailGoesToTheParentsAddressAndAFailureOverHttpsIsRetriedOverHttp()
	{
		OpenParentsCorner();
		List<SendEmailReply> replies = new List<SendEmailReply>();
		List<EventArgsWebError> failures = new List<EventArgsWebError>();
		CalletorClient.Get.EmailWebMethodSucceeded += (sender, args) => replies.Add(args.Response.Reply);
		CalletorClient.Get.EmailWebMethodFailed += (sender, args) => failures.Add(args);
		AdultSettings settings = AdultSettings.Get;

		settings.EmailAddressInput.value = "parent at home";
		settings.EmailAddressInput.Submit();
		Assert.Equal("Please type a valid e-mail address.", settings.InValidEmailMessage.text);
		Assert.Null(settings.EmailAddress);
		EmailManager.Get.SendNewStoryBookEmailForActivePlayer();

		settings.EmailAddressInput.value = "parent@home.example";
		settings.EmailAddressInput.Submit();
		Assert.Equal("", settings.InValidEmailMessage.text);
		EmailManager.Get.SendNewStoryBookEmailForActivePlayer();
		RunUntil(() => replies.Count > 0, 10);
		Assert.Equal(SendEmailReply.EmailSent, Assert.Single(replies));
		Assert.Equal(("/gc-recall/auth/SendEmail", "parent@home.example", "StoryBookNotificationEmail.html"), Assert.Single(mGameCentre.Emails));

		// A request the game centre refuses over HTTPS (one without an address) is sent again over HTTP, to the parent.
		EmailManager.SendEmail(new EmailProperties { TemplateName = "StoryBookNotificationEmail.html" });
		RunUntil(() => replies.Count > 1, 10);
		EventArgsWebError failure = Assert.Single(failures);
		Assert.Equal((WebError.Unknown, "No address was given."), (failure.ErrorId, failure.ErrorMessage));
		Assert.False(CalletorClient.Get.SendEmailIsUsingHttps());
		Assert.Equal(new[] { SendEmailReply.EmailSent, SendEmailReply.EmailSent }, replies);
		Assert.Equal(("/gc-recall/SendEmail", "parent@home.example", "StoryBookNotificationEmail.html"), mGameCentre.Emails[1]);
	}

	[Fact]
	public void ConversationClientSignsInWithACachedAnonymousTokenAndTheServiceAnswersTheQuestion()
	{
		Boot();
		RunUntil(() => BRIMENIXClient.Get().PlayerToken != null, 10);
		string token = Assert.Single(mConversation.Players).Key;
		Assert.Equal(token, BRIMENIXClient.Get().PlayerToken);
		Assert.Equal(token, PlayerPrefs.GetString("player-token"));

		Engine.Reset();
		Boot();
		RunUntil(() => BRIMENIXClient.Get().PlayerToken != null, 10);
		Assert.Equal(token, BRIMENIXClient.Get().PlayerToken);
		Assert.Single(mConversation.Players);

		// The query carries the active profile's age band: the child's, who plays on to dinosaur select.
		ProfileTests.Hatch(ProfileTests.AddProfile("Mia", "5"), PlayerManager.DinosaurType.Cerasinops);
		Click(Menus + "TitleScreen/Play");
		List<(BRIMENIXResponse response, string error)> replies = new List<(BRIMENIXResponse response, string error)>();
		BRIMENIXClient.Get().Query("What do dinosaurs eat?", (response, error) => replies.Add((response, error)));
		RunUntil(() => replies.Count > 0, 10);
		Assert.Equal(("What do dinosaurs eat?", "Easy"), Assert.Single(mConversation.Queries));
		var reply = Assert.Single(replies);
		Assert.Null(reply.error);
		BRIMENIXSection section = Assert.Single(reply.response.sections);
		Assert.Equal("What do dinosaurs eat?", section.utterancePart);
		Assert.Contains("plants", Assert.Single(section.responses).ordinaryText);

		mConversation.Dispose();
		BRIMENIXClient.Get().Query("How big were they?", (response, error) => replies.Add((response, error)));
		RunUntil(() => replies.Count > 1, 10);
		Assert.Null(replies[1].response);
		Assert.NotNull(replies[1].error);
	}
}
