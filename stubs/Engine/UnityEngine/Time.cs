// Stand-in for UnityEngine's Time, Debug, yield instructions and script attributes. Time advances by a fixed
// step per frame (EngineHost.FrameTime of game time, scaled by timeScale), not by the wall clock.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double t;
		internal static float scale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time => (float)t;
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = EngineHost.FrameTime;
		public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
	}

	public static class Debug
	{
		static void Write(string kind, object m) => Console.Error.WriteLine(kind + m);
		public static void Log(object message) { }
		public static void LogWarning(object message) { }
		public static void LogError(object message) { Keep(message?.ToString()); Write("Error: ", message); }
		public static void LogException(Exception e) { Keep(e.ToString()); Write("Exception: ", e); }
		static void Keep(string m) { var l = EngineHost.Errors; if (l.Count >= 1000) l.RemoveAt(0); l.Add(m); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
