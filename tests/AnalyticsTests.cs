/*
 * Checks that booting opens a Flurry session with the game's own key, and that the first play,
 * from making a profile to starting the first tale, sends the same four events in the same order
 * to both Flurry and Swrve.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class AnalyticsTests : EngineTest
{
	// Play with no profile: the parent makes one, and the first game starts with its first tale.
	[Fact]
	public void SessionStartsAndPlainAndParameterisedEventsReachFlurryAndSwrve()
	{
		// Cleared first, so the next assert holds only if Boot set the key.
		FlurryAndroid.SessionApiKey = null;
		Boot();
		Assert.Equal(ApplicationSpecific.GetFlurrySessionKey(), FlurryAndroid.SessionApiKey);
		// Events from booting are dropped, so only those from the play flow are compared.
		FlurryAndroid.Events.Clear();
		SwrveSDK.Events.Clear();

		Click(Menus + "TitleScreen/Play");
		CreateUserPopUp create = PopUpManager.Get.UserProfilePopupHandler.CreateAccountRoot;
		create.UserNameLabel.value = "Mia";
		create.UserAgeLabel.value = "6";
		Click(CreateAccount + "OK");

		string[] expected = { "MAIN_MENU_Play", "PLAYER_AgeSetting AgeSetting=6", "TALE_Started #Dino_Name's First Day=Started", "PLAY_MENU_Play Play Pressed=Cerasinops" };
		Assert.Equal(expected, FlurryAndroid.Events.Select(e => Line(e.name, e.parameters)));
		Assert.Equal(expected, SwrveSDK.Events.Select(e => Line(e.name, e.payload)));
	}

	/// <summary>
	/// Flattens an event into one line: the name, then each key=value pair separated by spaces;
	/// null parameters give the bare name. For example, PLAYER_AgeSetting with AgeSetting set to 6
	/// gives "PLAYER_AgeSetting AgeSetting=6".
	/// </summary>
	static string Line(string name, Dictionary<string, string> parameters)
	{
		return parameters == null ? name : name + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
	}
}
