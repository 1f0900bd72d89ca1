using UnityEngine;
using Xunit;

public class CameraTests : EngineTest
{
	[Fact]
	public void CameraModesSwitchRevertAndTrackThePlayerAndASwitchOfDinosaurZoomsAcross()
	{
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Oviraptor);
		CameraManager cameras = CameraManager.Get();
		Transform camera = CameraManager.MainCamera.transform;
		Assert.Equal(CameraMode.ReverseDirectSteadyCameraParameters_3, cameras.GetCameraMode());

		// The follow camera keeps behind and above the player, looking at it, as it moves.
		cameras.SetCameraMode(CameraMode.FollowNavigatingCameraParameters);
		player.WarpNavMeshAgentPosition(new Vector3(30, 0, -20));
		RunSeconds(3);
		Vector3 toPlayer = player.transform.position - camera.position;
		Assert.InRange(new Vector2(toPlayer.x, toPlayer.z).magnitude, 5.5f, 6.5f);
		Assert.InRange(-toPlayer.y, 2.5f, 3.5f);
		Assert.InRange(Vector3.Dot(camera.forward, (player.transform.position + Vector3.up * 2 - camera.position).normalized), 0.99f, 1.01f);
		cameras.RevertBackToLastCameraMode();
		Assert.Equal(CameraMode.ReverseDirectSteadyCameraParameters_3, cameras.GetCameraMode());

		// Paddock play puts the paddock camera beside the player, looking at it, with the paddock menu.
		GameManager.Get().ChangePlayModeByType(GameManager.PlayModeType.Paddock);
		Assert.Equal(CameraMode.Paddock, cameras.GetCameraMode());
		Assert.Equal(MenuManager.MenuType.PaddockUI, MenuManager.Get.ActiveMenuType);
		Assert.Equal(player.transform.position + new Vector3(3, 1, 2), camera.position);
		GameManager.Get().ChangePlayModeByType(GameManager.PlayModeType.Exploration);
		Assert.Equal(CameraMode.ReverseDirectSteadyCameraParameters_3, cameras.GetCameraMode());
		Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);

		// The icon of the friend that follows (the first shown) switches to it: the GTA camera zooms across with the
		// main listener off, then hands over.
		DinoBehavior other = PlayerManager.Get().GetDinoByType(PlayerManager.DinosaurType.Cerasinops);
		Click("Friends/1_Cerasinops");
		Assert.True(GameObject.Find("GTAZoomCamera") != null);
		Assert.False(camera.GetComponent<AudioListener>().enabled);
		RunSeconds(4);
		Assert.True(GameObject.Find("GTAZoomCamera") == null);
		Assert.True(camera.GetComponent<AudioListener>().enabled);
		Assert.Same(other, PlayerManager.Get().PlayerBehavior);
		Assert.False(other.IsNPC);
		Assert.True(player.IsNPC);
		// It leaves its friend's following and plays as the player: its needs fall.
		float hunger = other.GetCurrentNurturingByType((int)PlayerManager.NurturingType.Hunger);
		RunSeconds(1);
		Assert.True(other.GetCurrentNurturingByType((int)PlayerManager.NurturingType.Hunger) < hunger);
		Assert.Empty(Engine.Exceptions);
	}
}
