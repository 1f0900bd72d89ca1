/*
 * Checks when InternetMonitor raises its InternetIsUp and InternetIsDown events. Each test points
 * Engine.PingAddress at the loopback address or an unresolvable host, then builds a monitor
 * through the boot scene or alone on a new "Managers" object. Listen counts the raises in mUp and
 * mDown, which start at zero for each test because xUnit builds a new instance per test. Dispose
 * puts back the ping address and LAN reachability, so the next test starts from the defaults.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

public class InternetMonitorTests : EngineTest
{
	/// <summary>
	/// Read when the test instance is built, before any test changes the address, so Dispose can
	/// restore it.
	/// </summary>
	readonly string mPingAddress = Engine.PingAddress;
	int mUp;
	int mDown;

	public override void Dispose()
	{
		base.Dispose();
		Engine.PingAddress = mPingAddress;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	void Listen(InternetMonitor monitor)
	{
		monitor.InternetIsUp += (sender, e) => mUp++;
		monitor.InternetIsDown += (sender, e) => mDown++;
	}

	static InternetMonitor LoneMonitor()
	{
		return new GameObject("Managers").AddComponent<InternetMonitor>();
	}

	// The replies of real pings arrive in real time: each frame leaves them a moment.
	static void RunSecondsWithReplies(float seconds)
	{
		// The frame count is the seconds divided by the frame time, rounded up: at 0.02 s a frame,
		// 2 seconds gives 100 frames.
		for (int i = 0; i < (int)Math.Ceiling(seconds / Engine.FrameTime); i++)
		{
			Engine.RunFrame();
			Thread.Sleep(1);
		}
	}

	[Fact]
	public void BootPingsAndRaisesUpOnceWhileTheReplyKeepsComing()
	{
		Engine.PingAddress = "127.0.0.1";
		BootScene.Create();
		Listen(InternetMonitor.Get);
		RunSecondsWithReplies(2.0f);
		Assert.Equal(eInternetStatus.INTERNET_UP, InternetMonitor.Get.InternetStatus);
		Assert.Equal(1, mUp);

		// Forty more seconds with replies still arriving must raise no second up event.
		RunSecondsWithReplies(40.0f);
		Assert.Equal(1, mUp);
		Assert.Equal(0, mDown);
	}

	[Fact]
	public void UnansweredPingRaisesDownOnceAfterTheTimeout()
	{
		Engine.PingAddress = "unreachable.invalid";
		InternetMonitor monitor = LoneMonitor();
		Listen(monitor);
		// No reply comes, so at 19.5 seconds the status is still unknown; one more second reaches
		// the timeout and turns it down.
		RunSeconds(19.5f);
		Assert.Equal(eInternetStatus.INTERNET_UNKNOWN, monitor.InternetStatus);
		Assert.Equal(0, mDown);

		RunSeconds(1.0f);
		Assert.Equal(eInternetStatus.INTERNET_DOWN, monitor.InternetStatus);
		Assert.Equal(1, mDown);

		RunSeconds(60.0f);
		Assert.Equal(1, mDown);
		Assert.Equal(0, mUp);
	}

	// Without any connection the next check reports down at once, without a ping; once it is back, up again.
	[Fact]
	public void LostConnectionRaisesDownAtTheNextCheckAndItsReturnRaisesUp()
	{
		Engine.PingAddress = "127.0.0.1";
		InternetMonitor monitor = LoneMonitor();
		Listen(monitor);
		RunSecondsWithReplies(2.0f);
		Assert.Equal(1, mUp);

		Application.internetReachability = NetworkReachability.NotReachable;
		// Losing reachability raises nothing at once: the down event waits for the next check,
		// which falls between 12 and 16 seconds.
		RunSeconds(12.0f);
		Assert.Equal(0, mDown);
		RunSeconds(4.0f);
		Assert.Equal(eInternetStatus.INTERNET_DOWN, monitor.InternetStatus);
		Assert.Equal(1, mDown);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		RunSecondsWithReplies(2.0f);
		Assert.Equal(eInternetStatus.INTERNET_UP, monitor.InternetStatus);
		Assert.Equal(2, mUp);
		Assert.Equal(1, mDown);
	}
}
