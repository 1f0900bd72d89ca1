using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : EngineTest
{
	[Fact]
	public void PlayerDrivesWithThePadAndIsRoutedToThePickupAheadWhenTheFingerLifts()
	{
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Oviraptor);
		// The chosen dinosaur of the profile, named from it, at its start position; the others are NPCs.
		Assert.Equal(PlayerManager.DinosaurType.Oviraptor, player.DinosaurType);
		Assert.Equal(UserProfileManager.Get.FetchActiveUsersDinos()[1].mDinoName, player.DinoName);
		Vector3 start = GameObject.Find("oviraptorstartpos").transform.position;
		Assert.Equal(start, player.transform.position);
		Assert.False(player.IsNPC);
		Assert.True(PlayerManager.Get().GetDinoByType(PlayerManager.DinosaurType.Cerasinops).IsNPC);

		// Held on the pad, the dinosaur walks ahead; lifted with nothing in reach, it stops there.
		Drive(20);
		RunFrames(2);
		Vector3 stopped = player.transform.position;
		Assert.InRange(stopped.z - start.z, 0.5f, 1.5f);
		Assert.Equal(start.x, stopped.x);
		RunSeconds(1);
		Assert.Equal(stopped, player.transform.position);

		// Lifted with the fossil ahead in reach, it is routed there and takes it.
		GameObject fossil = GameObject.Find("FossilPickup");
		Drive(30);
		RunSeconds(4);
		Assert.InRange(Vector3.Distance(player.transform.position, fossil.transform.position), 0f, 1.5f);
		Assert.False(fossil.activeSelf);
		Assert.Contains(InventoryManager.Get().mInventoryItemList, item => item.meInventoryType == eInteractionType.eFossil);

		// Lifted where the route to the boulder ahead ends, it is routed to where it stands and plays with it.
		PickupProp boulder = GameObject.Find("BoulderProp").GetComponent<PickupProp>();
		player.WarpNavMeshAgentPosition(boulder.transform.position - new Vector3(0, 0, boulder.PickupSequenceRange));
		player.SetRotation(Quaternion.identity);
		Drive(10);
		RunSeconds(1);
		Assert.True(boulder.IsAnimating());

		// Far north in the world, a finger slid to the right of the pad still turns it.
		player.WarpNavMeshAgentPosition(new Vector3(0, 0, 180));
		Vector3 heading = player.GetForwardVector();
		Drive(30, null, 300);
		Assert.InRange(Vector3.Angle(heading, player.GetForwardVector()), 30f, 90f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ControlPresetsCycleInTheirOrderAndNameTheScheme()
	{
		StartGame();
		DinoNavigationHandler navigation = PlayerManager.Player.GetComponent<DinoNavigationHandler>();
		Assert.Equal(eControlSystem.eTankControl, navigation.GetCurrentControlSystem());
		var seen = Enumerable.Range(0, 3).Select(i =>
		{
			Click("CurrentControlLabel/Up");
			return (navigation.GetControlSystemPreset(), navigation.GetCurrentControlSystem(), PlayerManager.Get().CurrentControlLabel.text);
		}).ToArray();
		Assert.Equal(new[]
		{
			(eControlSystem_Preset.ClickAndRun, eControlSystem.ePointAndClick, "ClickAndRun"),
			(eControlSystem_Preset.SmashCops, eControlSystem.eTankControl, "SmashCops"),
			(eControlSystem_Preset.TapHoldAndRun, eControlSystem.eTankControl, "TapHoldAndRun"),
		}, seen);
		Click("CurrentControlLabel/Down");
		Assert.Equal(eControlSystem_Preset.SmashCops, navigation.GetControlSystemPreset());
	}
}
