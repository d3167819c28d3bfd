// Plain stand-in of the Unity engine: Application, Debug, SystemInfo, PlayerPrefs, Screen, Input, QualitySettings, Profiler, Network, LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress reads 0 until the load has run and then 1, while Unity also reports values in
		/// between.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public int priority { get; set; }
	}

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		static int level;
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		public static SystemLanguage systemLanguage = SystemLanguage.Korean;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static void Reset() { level = 0; logCallback = null; }

		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		/// <summary>
		/// Always true in this stub, while Unity gives false in the Editor outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return Dir("Assets"); } }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		public static string persistentDataPath { get { return Dir("files"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		static string Dir(string sub)
		{
			string d = Path.Combine(EngineHost.DataRoot, sub);
			Directory.CreateDirectory(d);
			return d;
		}

		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return level < EngineHost.SceneNames.Length ? EngineHost.SceneNames[level] : ""; } }

		// Like Unity, the level changes at the end of the current frame: the old scene's objects (all but those kept by
		// DontDestroyOnLoad) are destroyed, the host builds scene N, and OnLevelWasLoaded(N) goes to every script.
		public static void LoadLevel(int index) { LoadLevelAsync(index); }
		public static void LoadLevel(string name) { LoadLevel(IndexOf(name)); }
		static int IndexOf(string name)
		{
			int i = Array.IndexOf(EngineHost.SceneNames, name);
			if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded");
			// An unknown name logs the error and then reloads the current level here, while Unity
			// loads nothing.
			return i < 0 ? level : i;
		}
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Scene.endOfFrame += () =>
			{
				foreach (GameObject go in Scene.all.ToArray())
					if (go.tr.parent == null && !go.keepOnLoad && !go.destroyed) Scene.DestroyNow(go);
				level = index;
				if (EngineHost.SceneLoader != null) EngineHost.SceneLoader(index);
				op.done = true;
				Scene.Broadcast("OnLevelWasLoaded", index);
			};
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(IndexOf(name)); }

		/// <summary>
		/// Only writes the URL to the console, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit()
		{
			// Only broadcasts OnApplicationQuit and returns, so the program keeps running and
			// PlayerPrefs are not written. A Unity player shuts down and saves the prefs.
			Scene.Broadcast("OnApplicationQuit", null);
		}
		/// <summary>
		/// Only logs the name, and no image file is written, unlike Unity.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot " + filename); }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public sealed class Debug
	{
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
			Application.LogCallback cb = Application.logCallback;
			// The stack trace passed to the callback is always empty here, and the overloads
			// ignore their context argument. Unity passes the real trace.
			if (cb != null) cb(text, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public sealed class SystemInfo
	{
		public static string deviceModel = "StandIn Device";
		public static string operatingSystem = "Android OS 4.4.2 / API-19";
		public static int processorCount = Environment.ProcessorCount;
		public static int systemMemorySize = 2048;
		public static int graphicsMemorySize = 512;
		// A fixed 40-hex-char id for this DataRoot.
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (SHA1 sha = SHA1.Create())
					return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Path.GetFullPath(EngineHost.DataRoot))).Select(b => b.ToString("x2")));
			}
		}
	}

	public sealed class PlayerPrefs
	{
		internal static Dictionary<string, string> loaded;
		static string FilePath { get { return Path.Combine(EngineHost.DataRoot, "playerprefs.txt"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (loaded == null)
				{
					loaded = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('\t');
							if (i > 0) loaded[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
						}
				}
				return loaded;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
				else b.Append(s[i]);
			}
			return b.ToString();
		}
		static string Get(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Prefs[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int r; return int.TryParse(Get(key), out r) ? r : defaultValue; }
		public static float GetFloat(string key, float defaultValue)
		{
			float r;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.DataRoot);
			File.WriteAllLines(FilePath, Prefs.Select(p => Escape(p.Key) + "\t" + Escape(p.Value ?? "")));
		}
	}

	public sealed class Screen
	{
		/// <summary>
		/// Fixed and writable here, while Unity reports the real window size through read-only
		/// properties.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static int sleepTimeout;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, LeftShift = 304, Menu = 319, Mouse0 = 323, Mouse1, Mouse2 }

	// No input device: no touches, no keys, the mouse at zero.
	public sealed class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Touch GetTouch(int index) { throw new IndexOutOfRangeException("Index out of bounds."); }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKey(string key) { return false; }
		public static bool GetKeyDown(string key) { return false; }
		public static bool GetKeyUp(string key) { return false; }
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }
	public sealed class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public sealed class Profiler
	{
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
		public static bool enabled;
	}

	public struct NetworkPlayer
	{
		/// <summary>
		/// A fixed loopback address and port 0, not the device's own.
		/// </summary>
		public string ipAddress { get { return "127.0.0.1"; } }
		public int port { get { return 0; } }
	}
	public class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		// No project settings here: each other layer name gets its own number from 16 up (8..15 are used by number in the code).
		static readonly List<string> userLayers = new List<string>();
		public int value;
		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(names, layerName);
			if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
			// Unity returns -1 for a name not defined in the project. Here the first 16 new names
			// get 16 to 31, and only later new names get -1.
			if (!userLayers.Contains(layerName) && userLayers.Count < 16) userLayers.Add(layerName);
			i = userLayers.IndexOf(layerName);
			return i < 0 ? -1 : 16 + i;
		}
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { LayerMask m; m.value = v; return m; }
	}
}
