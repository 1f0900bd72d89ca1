// Stand-in for the engine's Screen and SystemInfo: a settable screen size and a fixed device. See README.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public sealed class SystemInfo
	{
		public static string deviceModel
		{
			get { return "PC"; }
		}
	}
}
