using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Darwin, the talking guide, in the game level: the question builder his HUD button opens, and what he narrates.
/// The conversation service is the stand-in, started on a free port and mapped to the game's hosts.
/// </summary>
public class DarwinTests : EngineTest
{
	readonly ConversationServer mConversation = new ConversationServer();

	public DarwinTests()
	{
		foreach (string host in ConversationServer.Hosts)
		{
			Engine.Hosts[host] = mConversation.Address;
		}
	}

	public override void Dispose()
	{
		base.Dispose();
		Engine.Hosts.Clear();
		mConversation.Dispose();
	}

	static UIButton AskButton
	{
		get { return BRIMENIXThumblerView.Get.AskQuestionButton; }
	}

	// The words of a column's cells, top to bottom ("---" is the empty cell).
	static string[] Words(BRIMENIXThumblerColumn column)
	{
		return column.CellRoot.GetComponentsInChildren<BRIMENIXThumblerCell>().Select(cell => cell.Label.text).ToArray();
	}

	// The child taps Darwin's button on the HUD; the question builder's window opens.
	internal static void OpenQuestionBuilder()
	{
		Click("ExplorationUI/DarwinButton");
		RunSeconds(1);
	}

	// Spins each column until it settles on the word (a drag ends by centring the nearest cell), left to right.
	internal static void Turn(params string[] words)
	{
		BRIMENIXThumblerColumn[] columns = BRIMENIXThumblerView.Get.ThumblerColumns;
		for (int i = 0; i < words.Length; i++)
		{
			BRIMENIXThumblerCell cell = columns[i].CellRoot.GetComponentsInChildren<BRIMENIXThumblerCell>().Single(c => c.Label.text == words[i]);
			columns[i].CellRoot.GetComponent<UICenterOnChild>().CenterOn(cell.transform);
		}
	}

	// Turns the columns to the question, presses Ask and runs frames until Darwin has answered and finished
	// speaking (the builder takes questions again); returns the answer the bubble showed.
	internal static string Ask(params string[] words)
	{
		Turn(words);
		Click("KAIUI/AskButton");
		string shown = null;
		RunUntil(() => (shown = shown ?? BubbleTextHandler.Get().MessageOnDisplay?.Text) != null && AskButton.isEnabled, 20);
		return shown;
	}

	[Fact]
	public void DarwinAnswersTheBuiltQuestionFromTheServiceAndFromTheQuestionTreeWhenTheServiceFailsAndRoutesToWhatTheAnswerNames()
	{
		StartGame();
		RunUntil(() => BRIMENIXClient.Get().PlayerToken != null, 10);
		SpeakerProbe speaker = AcapelaAndroid.Get.gameObject.AddComponent<SpeakerProbe>();
		OpenQuestionBuilder();
		Assert.Equal(MenuManager.MenuType.KAIUI, MenuManager.Get.ActiveMenuType);

		// The first column holds the first words of the younger band's questions around the empty cell it rests on.
		BRIMENIXThumblerColumn[] columns = BRIMENIXThumblerView.Get.ThumblerColumns;
		Assert.Equal(new[] { "What", "---", "Where", "Who" }, Words(columns[0]));
		Assert.All(columns.Skip(1), column => Assert.True(column.IsHidden));
		Assert.False(AskButton.isEnabled);

		// Each word chosen opens the words that may follow it; the question is complete at its last word.
		Turn("What");
		Assert.Equal(new[] { "---", "do" }, Words(columns[1]));
		Turn("What", "do", "dinosaurs");
		Assert.False(AskButton.isEnabled);
		Turn("What", "do", "dinosaurs", "eat?");
		Assert.True(AskButton.isEnabled);
		Assert.True(columns[4].IsHidden);

		string answer = Ask("What", "do", "dinosaurs", "eat?");
		Assert.Equal(("What do dinosaurs eat? ", "Easy"), Assert.Single(mConversation.Queries));
		Assert.EndsWith("Some dinosaurs ate plants, and some ate meat.", answer);
		Assert.True(speaker.SoundingFrames > 10);
		Assert.Null(BubbleTextHandler.Get().MessageOnDisplay);
		Assert.Equal(1, AchievementManager.Get.mInteractionAssetAchievementEvents.Single(e => e.EventName == "eDarwin").AchieveCount);

		// With the service gone, the answer comes from the question tree. An answer that names a need closes the
		// builder and sends the footprints to what meets it; one that names a landmark, to the landmark.
		mConversation.Dispose();
		Assert.EndsWith("Water is in the river. Let's go and drink! #water", Ask("Where", "is", "water?"));
		Assert.Single(mConversation.Queries);
		RunSeconds(1);
		Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);
		NurturingResourceHelper footprints = NurturingIconHandler.Get().GetResourceHelper();
		Assert.Equal(GameObject.Find("GameRoot/Water").transform.position, footprints.GetDestination());
		OpenQuestionBuilder();
		Ask("Where", "is", "lava?");
		RunSeconds(1);
		Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);
		Assert.Equal(GameObject.Find("Landmarks/Volcano").transform.position, NurturingIconHandler.Get().GetResourceHelper().GetDestination());
		// A question the tree holds no answer for.
		OpenQuestionBuilder();
		Assert.EndsWith("No answer available", Ask("Who", "is", "Rex?"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DarwinNarratesTheChapterTheTutorialAndGreetsTheChildInPagedBubblesThatCloseAsHeStopsSpeaking()
	{
		// The first chapter was finished before: the second one starts, and Darwin tells what it is about.
		string index = Path.Combine(StorybookManager.GetStorybooksFolderName(), "StorybookManagerData.xml");
		Directory.CreateDirectory(Path.GetDirectoryName(index));
		File.WriteAllText(index, "<StorybookManagerData><CurrentChapter>1</CurrentChapter></StorybookManagerData>");
		DinoBehavior player = StartGame();
		int finished = 0;
		EventHandler count = (sender, args) => finished++;
		Acapela.Get().DidFinishSpeaking += count;
		try
		{
			BubbleTextHandler bubble = BubbleTextHandler.Get();
			RunFramesUntil(() => bubble.MessageOnDisplay != null, 30);
			string description = "Take " + player.DinoName + " and a friend to the river and ride the boat.";
			Assert.Equal(description, bubble.MessageOnDisplay.Text);
			GameObject darwin = GameObject.Find("DarwinAnimatorHandler/Talking");
			Assert.NotNull(darwin);

			// The bubble shows a line at a time; the page turns as the voice reaches the next line's first word.
			Assert.Equal(2, bubble.MessageOnDisplay.PagesStartIndices.Count);
			int next = bubble.MessageOnDisplay.PagesStartIndices[1];
			Assert.Equal(description.Substring(0, next), bubble.mLabel.text);
			Acapela.Get().FireWillSpeakWordEvent(new AcapelaWillSpeakWordEventArgs { Location = next });
			Assert.Equal(description.Substring(next), bubble.mLabel.text);

			// When he stops speaking, the bubble closes, Darwin flies off and play goes on.
			RunUntil(() => finished > 0, 10);
			RunSeconds(2);
			Assert.False(bubble.gameObject.activeSelf);
			Assert.False(darwin.activeInHierarchy);
			Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);

			// His button first brings the tutorial of the question builder, once.
			OpenQuestionBuilder();
			Assert.Equal("Spin the words to ask me a question, then press the arrow.", bubble.MessageOnDisplay.Text);
			RunUntil(() => finished > 1, 10);
			RunSeconds(0.5f);
			Assert.Null(bubble.MessageOnDisplay);
			Click("KAIUI/ExitButton");
			RunSeconds(1);
			Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);
			OpenQuestionBuilder();
			Assert.Null(bubble.MessageOnDisplay);

			// Now and then an answer starts with a greeting, by the child's name; the first greeting is the first
			// of the list.
			string greeted = null;
			for (int i = 0; i < 40 && greeted == null; i++)
			{
				string answer = Ask("Who", "is", "Darwin?");
				greeted = answer.StartsWith("Hello") ? answer : null;
			}
			Assert.StartsWith("Hello, Mia! ", greeted);
			Assert.Empty(Engine.Exceptions);

			// A word wider than the bubble's line (a long name) gets a page of its own.
			string name = string.Concat(Enumerable.Repeat("Rex", 17));
			BubbleMessage message = bubble.EnqueueMessageToShow(name + " is here.");
			Engine.RunFrame();
			Assert.Equal(new[] { 0, name.Length + 1 }, bubble.MessageOnDisplay.PagesStartIndices);
			Assert.Equal(name + " ", bubble.mLabel.text);
			bubble.DequeueMessage(message);

			// Home from the last chapter, the tale starts over at the first. Once he has told of the storybook, the
			// child plays again: the first chapter has no words of his, and with the following friend's tutorial (which
			// brought the HUD in the first time) done, the HUD with his button comes in after the chapter's titles
			// (StartGame waits for it).
			Click("KAIUI/ExitButton");
			RunSeconds(1);
			Click("ExplorationUI/HomeButton");
			Click("GoHomePopUp/Yes");
			RunFramesUntil(() => Application.loadedLevelName == "DinoFrontEnd", 30);
			Assert.Equal(0, StorybookManager.Get.CurrentChapter);
			int said = finished;
			RunUntil(() => finished > said, 10);
			Click("StoryBook/Back");
			RunSeconds(1.5f);
			StartGame();
		}
		finally
		{
			Acapela.Get().DidFinishSpeaking -= count;
		}
	}
}
