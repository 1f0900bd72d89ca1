using UnityEngine;
using Xunit;

public class AnimationTests : EngineTest
{
	static bool In(Animator animator, string state)
	{
		return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	[Fact]
	public void RefusedFoodPlaysDontLikeItAndTheNopeStateEndsWhenTheAnimatorIsBackInIdle()
	{
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Stegosaurus);
		Animator animator = player.GetComponent<Animator>();
		Assert.True(In(animator, "Base Layer.Idle"));

		// Driving sets the animator's speed; lifting the finger with the grass ahead routes the dinosaur to it.
		Vector2 pad = CameraManager.Get().UICamera.WorldToScreenPoint(GameObject.Find("ControlIcon").transform.position);
		Input.touches = new[] { new Touch { position = pad, phase = TouchPhase.Began } };
		Engine.RunFrame();
		Input.touches = new[] { new Touch { position = pad + new Vector2(0, 100), phase = TouchPhase.Moved } };
		RunFrames(45);
		Assert.True(animator.GetFloat("Speed") > 0f);
		Input.touches = new[] { new Touch { position = pad + new Vector2(0, 100), phase = TouchPhase.Ended } };
		Engine.RunFrame();
		Input.touches = new Touch[0];

		// Not hungry, it refuses the grass: once stopped, the nope state plays DontLikeIt and lasts until the
		// animator is back in Idle, which then clears the refusal.
		for (int i = 0; i < 150 && !In(animator, "Base Layer.DontLikeIt"); i++)
		{
			Engine.RunFrame();
		}
		Assert.True(In(animator, "Base Layer.DontLikeIt"));
		Assert.Equal(0f, animator.GetFloat("Speed"));
		Assert.True(player.NopState);
		RunSeconds(0.9f);
		Assert.True(player.NopState);
		RunSeconds(0.2f);
		Assert.True(In(animator, "Base Layer.Idle"));
		Assert.False(player.NopState);
		Assert.Empty(Engine.Exceptions);
	}
}
