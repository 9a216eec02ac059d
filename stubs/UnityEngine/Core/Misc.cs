// Stand-in for UnityEngine's Time, Debug, Application, Screen and the inspector attributes (Unity is not available
// here). Every frame is 1/60 s of simulated time.
using System;

namespace UnityEngine
{
	public static partial class Time
	{
		public const float FrameSeconds = 1f / 60f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static partial class Debug
	{
		/// <summary>Where the lines go; the host or a test may replace it.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static void Log(object message) => Output(Convert.ToString(message));
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Output("[Warning] " + message);
		public static void LogError(object message) => Output("[Error] " + message);
		public static void LogException(Exception e) => Output("[Exception] " + e);
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
	}

	public static partial class Application
	{
		/// <summary>The save folder; the host sets it.</summary>
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "save");
		public static string version { get; set; } = "1.0.0";
	}

	public static partial class Screen
	{
		/// <summary>
		/// Both sizes are fixed here, unlike Unity, where they follow the window or the device
		/// screen.
		/// </summary>
		public static int width => 750;
		public static int height => 1334;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	/// <summary>
	/// The constructor arguments of these attributes are discarded, while Unity keeps them in
	/// public fields such as header, min and max.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public readonly Type m_Type0; public RequireComponent(Type type) { m_Type0 = type; } }
}
