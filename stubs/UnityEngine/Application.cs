// Stand-in for the Unity engine: Application, Time, Screen, Debug, PlayerPrefs, Input and the
// yield instructions. Paths come from one setting, the GAME_DATA_PATH environment variable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum UserAuthorization { WebCam = 1, Microphone = 2 }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		static string root;
		internal static void Reset()
		{
			root = Environment.GetEnvironmentVariable(EngineHost.DataPathSetting);
			if (string.IsNullOrEmpty(root)) root = Path.Combine(Directory.GetCurrentDirectory(), "data");
			root = Path.GetFullPath(root);
			Directory.CreateDirectory(persistentDataPath);
			// The build's StreamingAssets folder, where the program keeps its Config.txt.
			Directory.CreateDirectory(streamingAssetsPath);
			targetFrameRate = -1;
		}
		static string Root { get { if (root == null) Reset(); return root; } }

		public static RuntimePlatform platform { get { return EngineHost.platform; } }
		public static bool isEditor { get { return EngineHost.isEditor; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static string persistentDataPath { get { return Path.Combine(Root, "persistent").Replace('\\', '/'); } }
		public static string streamingAssetsPath { get { return Path.Combine(Root, "StreamingAssets").Replace('\\', '/'); } }
		public static string dataPath { get { return Path.Combine(Root, "Data").Replace('\\', '/'); } }
		public static string temporaryCachePath { get { return Path.Combine(Root, "cache").Replace('\\', '/'); } }
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit() { Debug.Log("Application.Quit"); EngineHost.RequestQuit(); }
		[Obsolete] public static void LoadLevel(string name) { UnityEngine.SceneManagement.SceneManager.LoadScene(name); }

		static UserAuthorization granted;
		/// <summary>The user is taken to agree at once; desktop players need no asking.</summary>
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { granted |= mode; return new AsyncOperation(); }
		public static bool HasUserAuthorization(UserAuthorization mode) { return !isMobilePlatform || (granted & mode) == mode; }
		/// <summary>
		/// This only logs the address. Unity opens it in the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		internal static void Log(string message, string stack, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null) handler(message, stack, type);
		}
	}

	public static class Debug
	{
		/// <summary>A development build (the host may say otherwise).</summary>
		public static bool isDebugBuild { get; set; } = true;
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type.ToString().ToUpperInvariant() + ": ";
			Console.WriteLine(prefix + text);
			// The stack trace passed to logMessageReceived is always empty here, where Unity
			// normally supplies one.
			Application.Log(text, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context object is dropped. In the Unity Editor it selects that object when the
		/// message is clicked.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		/// <summary>
		/// This draws nothing, where Unity draws the line in the Editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// The value is not smoothed: it equals deltaTime, where Unity averages it over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		static float levelLoadTime;

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0f;
			timeScale = 1f; frameCount = 0;
		}
		internal static void LevelLoaded() { levelLoadTime = time; }
		/// <summary>
		/// Every clock moves by the given step, including realtimeSinceStartup and the unscaled
		/// ones, so all time is simulated. Unity measures real elapsed time for the unscaled
		/// clocks.
		/// </summary>
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			realtimeSinceStartup += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}

	public struct Resolution { public int width, height, refreshRate; }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		/// <summary>
		/// This is a fixed 96, where Unity reports the display's DPI, or 0 when that is unknown.
		/// </summary>
		public static float dpi { get { return 96f; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		internal static void Reload() { values = null; }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}
		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement e; int v;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out v) ? v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		/// <summary>
		/// This is always false, so the wait never ends through this property. EngineHost's
		/// coroutine runner waits on waitTime instead, where Unity's keepWaiting stays true until
		/// the time has passed.
		/// </summary>
		public override bool keepWaiting { get { return false; } }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator Root { get { IEnumerator r = null; foreach (IEnumerator e in stack) r = e; return r; } }
		internal bool done;
		internal EngineHost.WaitKind waitKind;
		internal int waitFrame;
		internal float waitUntil;
		internal Coroutine waitRoutine;
		internal AsyncOperation waitAsync;
	}
	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> doneWhen = () => true;
		public bool isDone { get { return doneWhen(); } }
		/// <summary>
		/// Progress is only ever 0 or 1. Unity reports fractional progress and holds at 0.9 while
		/// allowSceneActivation is false.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation = true;
		public int priority;
	}
}
