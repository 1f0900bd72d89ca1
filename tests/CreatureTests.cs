using UnityEngine;
using Xunit;

public class CreatureTests : EngineTest
{
	static eControlSystem Control(DinoBehavior dino)
	{
		return dino.GetComponent<DinoNavigationHandler>().GetCurrentControlSystem();
	}

	[Fact]
	public void NpcFollowsThePlayerGreetsItWhenMetAndWandersBackHomeWhenTheyReachItsPaddock()
	{
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Oviraptor);
		DinoBehavior npc = PlayerManager.Get().GetDinoByType(PlayerManager.DinosaurType.Cerasinops);
		Assert.Equal(eControlSystem.eFollowPlayer, Control(npc));
		RunSeconds(20);
		Assert.InRange(Vector3.Distance(npc.transform.position, player.transform.position), 2f, 4f);

		// The player touches it: it greets the player with love, then follows again.
		player.WarpNavMeshAgentPosition(npc.transform.position + new Vector3(0.5f, 0, 0));
		RunFrames(3);
		Assert.True(npc.IsDinoMeetAFriend);
		Assert.True(npc.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Love"));
		RunSeconds(3);
		Assert.Equal(eControlSystem.eFollowPlayer, Control(npc));

		// Led back into its paddock, just past its middle, it comes home and wanders there.
		Vector3 home = GameObject.Find("CerasinopsPaddock").transform.position;
		Vector3 way = (home - npc.transform.position).normalized;
		player.WarpNavMeshAgentPosition(home + way * 2);
		for (int i = 0; i < 25 * 30 && Control(npc) != eControlSystem.eWander; i++)
		{
			Engine.RunFrame();
		}
		Assert.Equal(eControlSystem.eWander, Control(npc));
		// Home a while (it looks at the ground under it every three seconds), then put on the ground far off its
		// paddock's patch, it finds itself out of its area there and walks back home.
		RunSeconds(3);
		npc.WarpNavMeshAgentPosition(home + new Vector3(0, 0, -60));
		RunSeconds(3);
		Assert.False(npc.IsDinoInSafeArea());
		Assert.Equal(eControlSystem.eFollow, Control(npc));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AdultGreetsTheBabyThatComesNear()
	{
		DinoBehavior player = StartGame();
		GameObject adult = GameObject.Find("AdultCerasinops");
		Animator animator = adult.GetComponent<Animator>();
		player.WarpNavMeshAgentPosition(adult.transform.position + new Vector3(2.5f, 0, 0));
		RunFrames(2);
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Greet"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BugFleesHidesWhenCaughtAndFollowsThePlayerAfterTheThirdChase()
	{
		DinoBehavior player = StartGame();
		BugBehavior bug = GameObject.Find("Bug").GetComponent<BugBehavior>();
		Renderer body = bug.GetComponentInChildren<SkinnedMeshRenderer>();

		// Chased, it runs away until six units off, then wanders again.
		Vector3 at = bug.transform.position;
		player.WarpNavMeshAgentPosition(at + new Vector3(1.5f, 0, 0));
		RunSeconds(2);
		Assert.InRange(Vector3.Distance(bug.transform.position, player.transform.position), 5f, 7f);
		Assert.True(bug.transform.position.x < at.x - 4);

		// Caught, it hides until the player is gone.
		player.WarpNavMeshAgentPosition(bug.transform.position + new Vector3(0.5f, 0, 0));
		RunFrames(3);
		Assert.False(body.enabled);
		player.WarpNavMeshAgentPosition(bug.transform.position + new Vector3(20, 0, 0));
		RunFrames(3);
		Assert.True(body.enabled);
		Assert.False(bug.IsPlayerMyFriend());

		// The third chase makes a friend of it, which follows the player.
		player.WarpNavMeshAgentPosition(bug.transform.position + new Vector3(1.5f, 0, 0));
		RunSeconds(2);
		Assert.True(bug.IsPlayerMyFriend());
		player.WarpNavMeshAgentPosition(bug.transform.position + new Vector3(1.5f, 0, 0));
		RunFrames(2);
		Assert.Same(player, bug.GetFollowingDino());

		// Led into the player's paddock, the friend heads for the middle; the player leaves, and it waits there.
		Vector3 home = GameObject.Find("CerasinopsPaddock").transform.position;
		NavMeshAgent legs = bug.GetComponent<NavMeshAgent>();
		legs.Warp(home + new Vector3(0, 0, -11.5f));
		Drive(player, home + new Vector3(0, 0, -10), 200, () => bug.IsBugWaitingPlayer);
		Assert.True(bug.IsBugWaitingPlayer);
		player.WarpNavMeshAgentPosition(home + new Vector3(30, 0, 0));
		RunSeconds(2);
		Assert.True(bug.IsBugWaitingPlayer);
		Assert.InRange(Vector3.Distance(bug.transform.position, home), 0f, 5f);

		// Strayed out, it comes back to the middle, and follows its friend when the player comes near.
		legs.Warp(home + new Vector3(8, 0, 0));
		RunFramesUntil(() => Vector3.Distance(bug.transform.position, home) < 5f, 3);
		Vector3 back = bug.transform.position;
		Assert.InRange(Vector3.Distance(back, home), 0f, 5f);
		Drive(player, back + new Vector3(0, 0, 1.5f), 30);
		Assert.True(bug.transform.position.z > back.z + 1);
		Assert.Empty(Engine.Exceptions);
	}
}
