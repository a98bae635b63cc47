// Stand-in for UnityEngine.Time, Debug and Application (Unity engine, not rebuilt): scaled game time advanced by
// Engine.Frame, a log that keeps every error for the host and tests, the data folder from the setting DR2_DATA.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt) {
			unscaledDeltaTime = dt; unscaledTime += dt;
			deltaTime = dt * timeScale; time += deltaTime;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug {
		public static readonly List<string> Errors = new List<string>();
		// Unity's development build: this stand-in built in the Debug configuration
#if DEBUG
		public static bool isDebugBuild => true;
#else
		public static bool isDebugBuild => false;
#endif
		public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
		public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
		public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		internal static void Clear() => Errors.Clear();
		static void Write(LogType type, string text) {
			if (type == LogType.Log || type == LogType.Warning) Console.Out.WriteLine(text);
			else { Errors.Add(text); Console.Error.WriteLine(text); }
			Application.Logged(text, type);
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Logged(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
		public static string productName => "Draw Rider 2";
		public static string persistentDataPath {
			get {
				var dir = Environment.GetEnvironmentVariable("DR2_DATA");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", productName);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}
}
