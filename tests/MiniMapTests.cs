/*
 * Checks that the minimap follows the dinosaur in control. Its target must be that dinosaur's
 * NJGMapItem, and that dinosaur and its nest carry the marked types. The map camera and handler
 * show only while the exploration HUD is up. Mark and NestMark read the map item type of a
 * dinosaur and of the nest under NightTimeController for a species.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniMapTests : EngineTest
{
	static int Mark(DinoBehavior dino)
	{
		return dino.GetComponentInChildren<NJGMapItem>().type;
	}

	static int NestMark(PlayerManager.DinosaurType type)
	{
		// Single throws when no nest, or more than one, has that species.
		return NightTimeController.Get.GetComponentsInChildren<DinoID>().Single(nest => nest.DinosaurType == type).GetComponent<NJGMapItem>().type;
	}

	[Fact]
	public void MiniMapFollowsThePlayerAndMarksItAndItsNestAndShowsOnlyWithTheHud()
	{
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Oviraptor);
		DinoBehavior other = PlayerManager.Get().GetDinoByType(PlayerManager.DinosaurType.Cerasinops);
		Camera mapCamera = GameObject.Find("MiniMapCamera").camera;

		Assert.Same(player.GetComponentInChildren<NJGMapItem>().transform, UIMiniMap.instance.target);
		// The dinosaur in control is type 1 and the other 0; its nest is 7 and the other nest 0.
		Assert.Equal((1, 0), (Mark(player), Mark(other)));
		Assert.Equal((7, 0), (NestMark(PlayerManager.DinosaurType.Oviraptor), NestMark(PlayerManager.DinosaurType.Cerasinops)));
		Assert.True(mapCamera.enabled);
		Assert.All(LandmarkManager.Get().mLandMarkerList, landmark => Assert.NotNull(landmark.GetComponent<NJGMapItem>()));
		Assert.True(MiniMapManager.Get.MapHandler.gameObject.activeSelf);
		Assert.Equal(2, LandmarkManager.Get().mLandMarkerList.Count);
		Click("NJG MiniMap");
		// The click's analytics event must be the latest one recorded.
		Assert.Equal("GAMEPLAY_MENU_Map", FlurryAndroid.Events.Last().name);

		// Another menu hides the map; the HUD brings it back.
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.PaddockUI);
		Assert.False(mapCamera.enabled);
		Assert.False(MiniMapManager.Get.MapHandler.gameObject.activeSelf);
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
		Assert.True(mapCamera.enabled);

		// Another dinosaur in control takes the marks.
		PlayerManager.Get().SetPlayerByType(PlayerManager.DinosaurType.Cerasinops, false);
		// After SetPlayerByType the target and all four marks move to the new dinosaur and its
		// nest.
		Assert.Same(other.GetComponentInChildren<NJGMapItem>().transform, UIMiniMap.instance.target);
		Assert.Equal((0, 1), (Mark(player), Mark(other)));
		Assert.Equal((0, 7), (NestMark(PlayerManager.DinosaurType.Oviraptor), NestMark(PlayerManager.DinosaurType.Cerasinops)));
		Assert.Empty(Engine.Exceptions);
	}
}
