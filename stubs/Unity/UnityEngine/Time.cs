// Stand-in for the Unity engine's Time: frame time and real time from a stopwatch.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void BeginFrame()
		{
			float now = realtimeSinceStartup;
			deltaTime = now - time;
			time = now;
			frameCount++;
		}

		internal static void Restart()
		{
			clock.Restart();
			time = deltaTime = 0;
			frameCount = 0;
		}
	}
}
