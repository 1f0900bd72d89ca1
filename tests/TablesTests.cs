/*
 * Checks that the design tables in the resources' BRIMENIX folder reach BRIMENIXInteractionManager
 * as the XML files hold them, by reading the same files with LINQ to XML and comparing. Table,
 * Keys, FirstStoryLine and the string overload of FirstAnswer read the files. The list overload of
 * FirstAnswer walks the loaded question tree, so both overloads must meet answers in the same
 * depth-first order for the comparison to hold. The tables are filled by creating the boot scene
 * alone, while the achievements built from them appear only after the first frame.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class TablesTests : EngineTest
{
	static XElement Table(string name)
	{
		return XDocument.Load(Path.Combine(Engine.ResourcesPath, "BRIMENIX", name + ".xml")).Root;
	}

	/// <summary>
	/// Each item's key in document order; Assert.Equal compares this sequence with a dictionary's
	/// Keys, so the test expects the loaded dictionary to list its keys in file order.
	/// </summary>
	static IEnumerable<string> Keys(string name)
	{
		return Table(name).Elements("item").Select(item => item.Element("key").Value);
	}

	static string FirstAnswer(string name)
	{
		// Takes the first node in document order whose XML Schema instance type attribute names it
		// an AnswerNode, which is the first one the tree walk below also reaches.
		XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
		return Table(name).Descendants("QuestionBuilderNode").First(node => (string)node.Attribute(xsi + "type") == "AnswerNode").Element("question").Value;
	}

	static string FirstAnswer(List<QuestionBuilderNode> nodes)
	{
		// Depth first: an answer node gives its question, any other node is searched through its
		// children, and a branch that yields null moves on to the next sibling; a null list counts
		// as empty.
		foreach (QuestionBuilderNode node in nodes ?? new List<QuestionBuilderNode>())
		{
			string answer = node is AnswerNode ? node.question : FirstAnswer(node.GetNodes());
			if (answer != null)
			{
				return answer;
			}
		}
		return null;
	}

	// Captions that the game's code (footprints, slide, volcano, race) and the level's props give their photos.
	static readonly string[] sPhotoCaptions = { "Followed some footprints", "Slide down the lava slide", "Caused an eruption/fired boulder",
		"Start race with #Race_Opponent", "Blasted with berries", "Met a grown-up", "Broke open a beehive", "Knocked over a nest" };

	static string FirstStoryLine(string name, string key)
	{
		// The first string anywhere under the item's value, which matches storyText[0][0]; First
		// throws if the key is absent.
		return Table(name).Elements("item").First(item => item.Element("key").Value == key).Element("value").Descendants("string").First().Value;
	}

	[Fact]
	public void BootLoadsEveryDesignTableInAwakeAndAchievementsInitialiseFromThemAtStart()
	{
		BootScene.Create();
		BRIMENIXInteractionManager tables = BRIMENIXInteractionManager.Get();
		Assert.Equal(Table("QuestionList6-7").Elements().Count(), tables.questionList6_7.Count);
		Assert.Equal(Table("QuestionList4-5").Elements().Count(), tables.questionList4_5.Count);
		Assert.Equal(Table("Chapters").Elements().Count(), tables.chapters.Count);
		Assert.Equal(Keys("DesignAssetPickups"), tables.designAssetPickups.Keys);
		Assert.Equal(Keys("DesignAssetAwards"), tables.designAssetAwards.Keys);
		Assert.Equal(Keys("ActionAssets"), tables.actionAssets.Keys);
		Assert.Equal(Keys("TerrainAssets"), tables.terrainAssets.Keys);
		Assert.Equal(Keys("RiverMeshAssets"), tables.riverMeshAssets.Keys);
		Assert.Equal(Keys("Dinosaurs"), tables.dinosaurs.Keys);
		Assert.Equal(Keys("TutorialPoints"), tables.tutorialPoints.Keys);

		AchievementManager achievements = AchievementManager.Get;
		// Still empty after creation: the achievement events are built from the tables only once
		// the first frame has run.
		Assert.Empty(achievements.mPickupAchievementEvents);
		Engine.RunFrame();
		Assert.Equal(tables.designAssetPickups.Keys, achievements.mPickupAchievementEvents.Select(e => e.EventName));
		Assert.Equal(tables.actionAssets.Count, achievements.mInteractionAssetAchievementEvents.Count);
		Assert.Equal(tables.terrainAssets.Count, achievements.mTerrainAchievementEvents.Count);
		Assert.Equal(tables.riverMeshAssets.Count, achievements.mRiverAchievementEvents.Count);
		Assert.Equal(tables.dinosaurs.Count, achievements.mDinosaurAchievementEvents.Count);
		Assert.NotEmpty(achievements.mAwardAchievementEvents);
		Assert.All(achievements.mAwardAchievementEvents, award => Assert.True(award.TargetCount > 0));
		Assert.Equal(4, achievements.mAreaUnlockables.Count);
		Assert.NotNull(achievements.RecentlyAchieved);
		Assert.True(File.Exists(Path.Combine(mDataPath, "LoadRecentAwards.xml")));
	}

	[Fact]
	public void ActiveProfilesAgePicksTheYoungerOrOlderQuestionsAndStorybook()
	{
		BootScene.Create();
		Engine.RunFrame();
		BRIMENIXInteractionManager tables = BRIMENIXInteractionManager.Get();
		Assert.Equal(FirstAnswer("QuestionList4-5"), FirstAnswer(tables.questionList4_5));
		Assert.Equal(FirstAnswer("QuestionList6-7"), FirstAnswer(tables.questionList6_7));
		Assert.NotEqual(FirstAnswer(tables.questionList4_5), FirstAnswer(tables.questionList6_7));
		const string caption = "Talked to Darwin";

		// With no one signed in, the questions are the older band's.
		Assert.Same(tables.questionList6_7, tables.GetQuestionList());

		// Age 6 already selects the 4-5 band here, and age 7 below selects the 6-7 band.
		UserProfileManager.Get.LoadUserProfile(new UserProfile("Ava", 6));
		Assert.Same(tables.questionList4_5, tables.GetQuestionList());
		Assert.Equal(FirstStoryLine("StoryBook4-5", caption), tables.QueryStorybook(caption).storyText[0][0]);
		Assert.All(sPhotoCaptions, photo => Assert.NotNull(tables.QueryStorybook(photo)));

		UserProfileManager.Get.LoadUserProfile(new UserProfile("Ben", 7));
		Assert.Same(tables.questionList6_7, tables.GetQuestionList());
		Assert.Equal(FirstStoryLine("StoryBook6-7", caption), tables.QueryStorybook(caption).storyText[0][0]);
		Assert.All(sPhotoCaptions, photo => Assert.NotNull(tables.QueryStorybook(photo)));
		Assert.NotEqual(FirstStoryLine("StoryBook4-5", caption), FirstStoryLine("StoryBook6-7", caption));
		// An unknown caption gives null rather than throwing.
		Assert.Null(tables.QueryStorybook("No such caption"));
	}
}
