// Stand-in for the engine's Random: one shared generator, seeded anew by Engine.Reset so that a run from a reset
// draws the same numbers; float ranges include the maximum, int ranges exclude it. See README.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random mGenerator = new System.Random();

		internal static void Reset()
		{
			mGenerator = new System.Random(0);
		}

		// 0..1, both ends included.
		public static float value => mGenerator.Next(0, 0x1000001) / (float)0x1000000;

		public static float Range(float min, float max) => min + (max - min) * value;

		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return mGenerator.Next(min, max);
			}
			return min > max ? min - mGenerator.Next(0, min - max) : min;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2f * Mathf.PI;
				float radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do
				{
					p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (p.sqrMagnitude > 1f);
				return p;
			}
		}
	}
}
