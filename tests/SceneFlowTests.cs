using UnityEngine;
using Xunit;

public class SceneFlowTests : EngineTest
{
	const string INTRO = "CalletorLogo_Intro";
	const string FRONT_END = "DinoFrontEnd";

	// Runs frames until the front end's level is loaded; returns how many it took, and whether the intro was ever the loaded level.
	static int RunUntilFrontEnd(int maxFrames, out bool sawIntro)
	{
		sawIntro = false;
		for (int i = 1; i <= maxFrames; i++)
		{
			Engine.RunFrame();
			sawIntro |= Application.loadedLevelName == INTRO;
			if (Application.loadedLevelName == FRONT_END)
			{
				return i;
			}
		}
		return -1;
	}

	[Fact]
	public void ReleaseBootPlaysTheIntroThenClearsTheRootsAndLoadsTheFrontEnd()
	{
		SceneManager scene = BootScene.Create();
		scene.ShowIntro = false;
		LoadingScreen.Get.HideLoadingScreen();
		Camera camera = Camera.main;

		Engine.RunFrame();
		Assert.Equal(INTRO, Application.loadedLevelName);
		GameObject introRoot = GameObject.Find("IntroRoot");
		Assert.True(introRoot != null);
		Assert.Equal(SceneManager.SCENE_ID.eINTRO_SCENE, scene.ActiveScene);
		Assert.False(camera.enabled);
		Assert.False(camera.GetComponent<AudioListener>().enabled);

		// The intro runs on its fixed timer with everything left in place.
		RunSeconds(8.0f);
		Assert.Equal(INTRO, Application.loadedLevelName);
		Assert.True(introRoot.activeSelf);
		Assert.False(LoadingScreen.Get.gameObject.activeSelf);
		BRIMENIXInteractionManager.Get().ShowQuestionBuilder();
		Assert.False(BRIMENIXInteractionManager.Get().QuestionBuilderActive);

		Assert.InRange(RunUntilFrontEnd(60, out bool sawIntro), 1, 60);
		Assert.True(introRoot == null);
		Assert.Equal(SceneManager.SCENE_ID.eFRONT_END_SCENE, scene.ActiveScene);
		Assert.True(camera.enabled);
		Assert.True(camera.GetComponent<AudioListener>().enabled);
		// The front end's menus took over from the loading screen with the title screen.
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
		Assert.False(LoadingScreen.Get.gameObject.activeSelf);
		// OnFrontEndSceneLoaded reached the manager under the SceneManager, which found the guide.
		BRIMENIXInteractionManager.Get().ShowQuestionBuilder();
		Assert.True(BRIMENIXInteractionManager.Get().QuestionBuilderActive);
	}

	[Fact]
	public void DebugBootSkipsTheIntroAndGivesEachRootAFrameDisabledBeforeDestroyingIt()
	{
		Engine.IsDebugBuild = true;
		SceneManager scene = BootScene.Create();
		GameObject gameRoot = new GameObject("GameRoot");
		GameObject uiRoot = new GameObject("UI Root (2D)");
		GameObject background = new GameObject("GUI_BG");

		Engine.RunFrame();
		Assert.Equal(SceneManager.SCENE_ID.eFRONT_END_SCENE, scene.ActiveScene);
		Assert.True(Camera.main.enabled);
		Assert.True(gameRoot != null);
		Assert.False(gameRoot.activeSelf);
		Assert.True(uiRoot.activeSelf);

		Engine.RunFrame();
		Assert.True(gameRoot == null);
		Assert.True(uiRoot != null);
		Assert.False(uiRoot.activeSelf);

		Engine.RunFrame();
		Assert.True(uiRoot == null);

		// The front end's load takes the engine a second.
		Assert.InRange(RunUntilFrontEnd(40, out bool sawIntro), 30, 40);
		Assert.False(sawIntro);
		// Only the game level's load clears the menu background.
		Assert.True(background != null && background.activeSelf);
	}

	[Fact]
	public void SecondSceneManagerDestroysItselfAndTheFirstStaysInCharge()
	{
		SceneManager first = BootScene.Create();
		GameObject other = new GameObject("K_SceneManager");
		SceneManager second = other.AddComponent<SceneManager>();

		Assert.True(second == null);
		Assert.True(other.GetComponent<SceneManager>() == null);
		Assert.Same(first, SceneManager.Get);
	}
}
