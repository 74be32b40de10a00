// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Application, PlayerPrefs,
// Resources, Debug, WaitForSeconds and Social (Game Center, which is not here). Members marked as the
// stand-in's own are the host's side, which the engine keeps inside.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime;
	}

	public enum KeyCode {
		Escape,
		R
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		private static readonly HashSet<KeyCode> keysNextFrame = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static Touch[] touches = new Touch[0];
		private static bool mouseButton;

		public static Vector3 mousePosition { get; private set; }

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseButton;
		}

		// True in the frame after the host pressed the key, and in that frame only.
		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		// The stand-in's own: the host sets the mouse, the touches and the keys.
		public static void SetMouse(Vector3 position, bool pressed) {
			mousePosition = position;
			mouseButton = pressed;
		}

		public static void SetTouches(params Touch[] current) {
			touches = current;
		}

		public static void PressKey(KeyCode key) {
			keysNextFrame.Add(key);
		}

		internal static void BeginFrame() {
			keysDown.UnionWith(keysNextFrame);
			keysNextFrame.Clear();
		}

		internal static void EndFrame() {
			keysDown.Clear();
		}

		internal static void Reset() {
			keysNextFrame.Clear();
			keysDown.Clear();
			touches = new Touch[0];
			SetMouse(new Vector3(0, 0, 0), false);
		}
	}

	public enum ScreenOrientation {
		Portrait,
		AutoRotation
	}

	public static class Screen {
		public static int width;
		public static int height;
		public static float dpi;
		public static ScreenOrientation orientation;
		public static bool fullScreen = true;
	}

	public static class Application {
		public static int targetFrameRate;
		public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		// The stand-in's own: Quit sets it, and the host stops.
		public static bool quit;

		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) {
			Engine.LoadScene(name);
		}

		public static void OpenURL(string url) {
			Console.WriteLine("open URL " + url);
		}

		public static void Quit() {
			Console.WriteLine("quit");
			quit = true;
		}

		public static void CaptureScreenshot(string filename) {
			File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	// In memory; Save writes them to the file that the host named, and Open reads them back.
	public static class PlayerPrefs {
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private static string file;

		public static int GetInt(string key, int defaultValue) {
			int value;
			return values.ContainsKey(key) && int.TryParse(values[key], out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value.ToString();
		}

		public static string GetString(string key, string defaultValue) {
			return values.ContainsKey(key) ? values[key] : defaultValue;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}

		internal static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static void Save() {
			if (file != null) {
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, string> pair in values) {
					lines.Add(pair.Key + "\t" + pair.Value);
				}
				File.WriteAllLines(file, lines);
			}
		}

		// The stand-in's own: the host names the file.
		public static void Open(string path) {
			file = path;
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					string[] pair = line.Split('\t');
					values[pair[0]] = pair[1];
				}
			}
		}

		internal static void Reset() {
			values.Clear();
			file = null;
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The stand-in's own: the host hands in an asset under its name; a GameObject leaves the scene.
		public static void Add(Object asset) {
			if (asset is GameObject) {
				Engine.MakeAsset((GameObject)asset);
			}
			assets[asset.name] = asset;
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		// The asset of that name, else a TextAsset read from Resources/<path>.txt beside the program.
		public static Object Load(string path, Type type) {
			Object asset;
			if (assets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) {
				return asset;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file)) {
				TextAsset textAsset = new TextAsset();
				textAsset.name = Path.GetFileName(path);
				textAsset.text = File.ReadAllText(file);
				return textAsset;
			}
			return null;
		}

		internal static void Clear() {
			assets.Clear();
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// Game Center is not here: it prints what it is asked, the user is never authenticated and every
	// report fails.
	public static class Social {
		private class LocalUser : ILocalUser {
			public bool authenticated {
				get { return false; }
			}

			public void Authenticate(Action<bool> callback) {
				Console.WriteLine("game center authenticate");
				callback(false);
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Console.WriteLine("game center score " + board + " " + score);
			callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Console.WriteLine("game center achievement " + achievementID);
			callback(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
