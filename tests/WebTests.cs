using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's web calls go to fixed game-center URLs on .example hosts, which do not resolve: each request that goes
/// out fails with an HTTP error, so only the paths up to and after that failure are tested.
/// </summary>
public class WebTests : EngineTest
{
	// The parents' corner, opened from the title screen once the internet monitor finds the network up.
	static void OpenParentsCorner()
	{
		Boot();
		WaitForInternet();
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
	}

	[Fact]
	public void RedeemRefusesACodeOfTheWrongLengthAndSendsOneOfSixteen()
	{
		OpenParentsCorner();
		List<WebError> failures = new List<WebError>();
		CalletorClient.Get.RedemptionCodeFailed += (sender, args) => failures.Add(args.ErrorId);
		AdultSettings settings = AdultSettings.Get;

		settings.RedeemInput.value = "ABCD-1234";
		settings.RedeemPressed();
		Assert.Equal("That code is not valid.", settings.RedemptionMessage.text);
		settings.OnClickRedeemInput();
		Assert.Equal("", settings.RedemptionMessage.text);

		// Sent: the game shows nothing until the server's answer, which never comes.
		settings.RedeemInput.value = "ABCD1234EFGH5678";
		settings.RedeemPressed();
		Assert.Equal("", settings.RedemptionMessage.text);
		RunUntil(() => failures.Count > 0, 30);
		RunUntil(() => failures.Count > 1, 1);
		Assert.Equal(new[] { WebError.Http }, failures);
	}

	[Fact]
	public void StorybookEmailGoesOnlyToAValidAddressAndAFailureOverHttpsIsRetriedOnceOverHttp()
	{
		OpenParentsCorner();
		int failures = 0;
		CalletorClient.Get.EmailWebMethodFailed += (sender, args) => failures++;
		AdultSettings settings = AdultSettings.Get;

		settings.EmailAddressInput.value = "parent at home";
		settings.OnEmailAddressSubmit();
		Assert.Equal("Please type a valid e-mail address.", settings.InValidEmailMessage.text);
		Assert.Null(settings.EmailAddress);
		EmailManager.Get.SendNewStoryBookEmailForActivePlayer();

		settings.OnChangeEmailAddress();
		settings.EmailAddressInput.value = "parent@home.example";
		settings.OnEmailAddressSubmit();
		Assert.Equal("", settings.InValidEmailMessage.text);
		Assert.True(CalletorClient.Get.SendEmailIsUsingHttps());
		EmailManager.Get.SendNewStoryBookEmailForActivePlayer();
		RunUntil(() => failures >= 2, 30);
		RunUntil(() => failures > 2, 1);
		Assert.Equal(2, failures);
		Assert.False(CalletorClient.Get.SendEmailIsUsingHttps());
	}
}
