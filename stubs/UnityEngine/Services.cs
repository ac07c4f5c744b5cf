// Stand-in for the game engine's services (UnityEngine): time, screen and camera, typed input,
// PlayerPrefs in a file, Resources beside the game's assembly, Application, Debug to stderr, WWW
// and the immediate-mode GUI, with only the members that the game's code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static int frameCount;
		/// <summary>
		/// This equals time here. In Unity it advances in fixed-timestep increments and can lag
		/// behind time.
		/// </summary>
		public static float fixedTime { get { return time; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 720 by 1280 here, while Unity reports the real window or display
		/// size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class Camera : Behaviour
	{
		static Camera mainValue;
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>The scene's camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				if (mainValue == null) mainValue = Engine.FindAll<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.gameObject.activeInHierarchy);
				return mainValue;
			}
		}

		float unitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// The camera is treated as orthographic and unrotated, and z passes through unchanged.
			// Unity places the point p.z units in front of the camera.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z);
		}
	}

	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Escape, Space, Return }

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		/// <summary>The host presses a key for the next frame.</summary>
		public static void Press(KeyCode key) { down.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		internal static void Clear() { down.Clear(); }
	}

	/// <summary>Saved settings, kept in the file that the host names so a restart keeps them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		/// <summary>Where the prefs live; null keeps them in memory only.</summary>
		public static string FilePath
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (file != null && File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		/// <summary>
		/// Every setter writes the file at once here. Unity keeps changes in memory until Save or a
		/// normal quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static int GetInt(string key, int defaultValue = 0) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, Values.Select(kv => kv.Key + "\t" + Uri.EscapeDataString(kv.Value)));
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Reads Resources/PATH.txt beside the game's assembly.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");
			string file = Path.Combine(dir, path + ".txt");
			// Only text assets stored as .txt files load here; any other type gives null, although
			// Unity loads many asset kinds.
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
			return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		/// <summary>Objects of type T, inactive ones too.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return Engine.FindAll<T>().ToArray();
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string dataPath = ".";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isEditor { get { return false; } }

		public static void LoadLevel(int index) { Engine.LoadScene(index); }

		public static void Quit()
		{
			Engine.Quit();
			if (Engine.quitHandler != null) Engine.quitHandler();
		}

		/// <summary>
		/// The link is only printed to standard output, whereas Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
	}

	public static class Debug
	{
		public static bool quiet;
		static void Write(string kind, object message) { if (!quiet) Console.Error.WriteLine(kind + message); }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogError(object message) { Write("error: ", message); }
	}

	/// <summary>A GET that a coroutine can wait on; it is performed for real.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		string body;
		string errorValue;

		public WWW(string url) { request = client.GetAsync(url); }

		public bool isDone
		{
			get
			{
				if (!request.IsCompleted) return false;
				if (body == null && errorValue == null) Finish();
				return true;
			}
		}

		void Finish()
		{
			if (request.IsFaulted || request.IsCanceled) { errorValue = request.Exception != null ? request.Exception.GetBaseException().Message : "cancelled"; body = ""; return; }
			body = request.Result.Content.ReadAsStringAsync().Result;
			if (!request.Result.IsSuccessStatusCode) errorValue = ((int)request.Result.StatusCode).ToString();
		}

		public string text { get { return isDone ? body : ""; } }
		public string error { get { return isDone ? errorValue : null; } }
	}

	/// <summary>The immediate-mode GUI: what OnGUI drew this frame, and the button the host pressed.</summary>
	public static class GUILayout
	{
		static readonly List<string> drawn = new List<string>();
		static string pressed;
		static string pressing;
		static string typed;

		/// <summary>Lines drawn in the last frame.</summary>
		public static List<string> lastFrame = new List<string>();

		/// <summary>The host presses the button with LABEL in the next frame.</summary>
		public static void Press(string label) { pressed = label; }
		/// <summary>The host types TEXT into the next frame's text field.</summary>
		public static void Type(string text) { typed = text; }

		internal static void BeginFrame() { drawn.Clear(); pressing = pressed; pressed = null; }
		internal static void EndFrame() { lastFrame = drawn.ToList(); typed = null; }
		internal static void Clear() { drawn.Clear(); lastFrame.Clear(); pressed = pressing = typed = null; }

		public static bool Button(string text)
		{
			drawn.Add("[" + text + "]");
			if (pressing != text) return false;
			pressing = null;
			return true;
		}

		public static string TextField(string text)
		{
			if (typed != null) { text = typed; typed = null; }
			drawn.Add("|" + text + "|");
			return text;
		}

		public static Vector2 BeginScrollView(Vector2 scroll) { return scroll; }
		public static void EndScrollView() { }
	}

	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
