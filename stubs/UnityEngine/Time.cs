// Stands in for UnityEngine.Time: simulated time that the engine's frame advances by HeadlessEngine.FrameStep.
namespace UnityEngine
{
	public class Time
	{
		internal static double s_Time;       // scaled
		internal static double s_Unscaled;
		static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float time { get { return (float)s_Time; } }
		/// <summary>
		/// Always FrameStep times timeScale, even inside FixedUpdate, where Unity gives
		/// fixedDeltaTime.
		/// </summary>
		public static float deltaTime { get { return HeadlessEngine.FrameStep * s_TimeScale; } }
		public static float unscaledDeltaTime { get { return HeadlessEngine.FrameStep; } }
		public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return s_FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		internal static void Advance(float step)
		{
			s_Time += step * s_TimeScale;
			s_Unscaled += step;
			s_FrameCount++;
		}

		internal static void ResetClock()
		{
			s_Time = 0;
			s_Unscaled = 0;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
