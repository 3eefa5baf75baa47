// Stand-in for UnityEngine.Time: the clock advances exactly 1/60 s a frame, so runs repeat; realtimeSinceStartup is
// the real clock, for the scripts that time their own work.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		private static readonly Stopwatch _clock = Stopwatch.StartNew();

		public static int frameCount { get; private set; }
		internal static float time { get; private set; }
		public static float deltaTime { get { return FrameStep; } }
		public static float fixedDeltaTime { get; set; }
		public static float realtimeSinceStartup { get { return (float)_clock.Elapsed.TotalSeconds; } }

		static Time()
		{
			Reset();
		}

		internal static void Reset()
		{
			frameCount = 0;
			time = 0f;
			fixedDeltaTime = 0.02f;
		}

		internal static void Advance()
		{
			frameCount++;
			time = frameCount * FrameStep;
		}
	}
}
