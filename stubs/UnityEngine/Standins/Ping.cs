// Stand-in for the engine's Ping and NetworkReachability: pings Engine.PingAddress, never the game's address. See README.
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Ping
	{
		private readonly Task<int> mTask;

		public Ping(string address)
		{
			string host = Engine.PingAddress;
			mTask = Task.Run(() => Send(host));
		}

		// As in the engine, a ping that gets no reply never finishes.
		public bool isDone
		{
			get { return mTask.IsCompleted && mTask.Result >= 0; }
		}
		// Round trip in milliseconds, -1 until done.
		public int time
		{
			get { return isDone ? mTask.Result : -1; }
		}

		private static int Send(string host)
		{
			try
			{
				using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
				{
					PingReply reply = ping.Send(host, 2000);
					return reply.Status == IPStatus.Success ? (int)reply.RoundtripTime : -1;
				}
			}
			catch (Exception)
			{
				return -1;
			}
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}
}
