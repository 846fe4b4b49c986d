// Stand-in for the Unity player's services the scripts call: time, application, screen,
// input, log, PlayerPrefs (kept in a file), random numbers, resources and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	public enum SystemLanguage {
		English,
		Japanese,
	}

	public enum RuntimePlatform {
		Android,
		IPhonePlayer,
	}

	public static class Time {
		public static float timeScale = 1.0f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float unscaledDelta) {
			deltaTime = unscaledDelta * timeScale;
			time += deltaTime;
			unscaledTime += unscaledDelta;
			frameCount++;
		}

		internal static void Reset() {
			timeScale = 1.0f;
			time = deltaTime = unscaledTime = 0;
		}
	}

	public static class Application {
		// Settable here: the host or a test picks the device and its language.
		public static RuntimePlatform platform = EnvironmentPlatform();
		public static SystemLanguage systemLanguage = EnvironmentLanguage();

		public static string temporaryCachePath {
			get {
				Directory.CreateDirectory(Engine.cacheFolder);
				return Engine.cacheFolder;
			}
		}

		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}

		public static void OpenURL(string url) {
			// The URL is only logged, where Unity opens it.
			Debug.Log("OpenURL: " + url);
		}

		internal static SystemLanguage EnvironmentLanguage() {
			string lang = Environment.GetEnvironmentVariable("LC_ALL") ?? Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
			return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
		}

		internal static RuntimePlatform EnvironmentPlatform() {
			return Environment.GetEnvironmentVariable("AHA_PLATFORM") == "IPhonePlayer" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
		}
	}

	public static class Screen {
		/// <summary>
		/// These are fixed values that the host may set, not the size and density of a real device.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 480;
	}

	public static class Input {
		public static Vector3 mousePosition;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception e) {
			Console.WriteLine("Exception: " + e);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		internal static void Open(string path) {
			file = path;
			values = File.Exists(path)
				? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(kv => kv[0], kv => kv[1])
				: new Dictionary<string, string>();
		}

		public static int GetInt(string key, int defaultValue) {
			return values.ContainsKey(key) ? int.Parse(values[key]) : defaultValue;
		}

		public static string GetString(string key, string defaultValue) {
			return values.ContainsKey(key) ? values[key] : defaultValue;
		}

		public static string GetString(string key) {
			return GetString(key, string.Empty);
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value) {
			values[key] = value;
			// Every set rewrites the file at once, where Unity holds changes until Save or quit.
			File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) {
			// NextDouble stays below 1, so max is never returned, unlike Unity, whose float Range
			// includes max.
			return min + (float)random.NextDouble() * (max - min);
		}

		public static int Range(int min, int max) {
			return min < max ? random.Next(min, max) : min;
		}
	}

	public static class Resources {
		// Pictures copied beside the program from src/Assets/Resources.
		public static Object Load(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
			if (file == null) {
				return null;
			}
			// Only Texture2D is ever returned, read from files in a Resources folder beside the
			// program rather than from built assets.
			Texture2D tex = new Texture2D(0, 0);
			tex.LoadImage(File.ReadAllBytes(file));
			tex.name = path;
			return tex;
		}
	}

	public class WWW : IDisposable {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;
		readonly byte[] data;
		readonly string failure;

		public WWW(string url) {
			Uri uri = new Uri(url);
			if (!uri.IsFile) {
				request = http.GetByteArrayAsync(uri);
			} else if (File.Exists(uri.LocalPath)) {
				data = File.ReadAllBytes(uri.LocalPath);
			} else {
				failure = "404 Not Found";
			}
		}

		public bool isDone {
			get { return request == null || request.IsCompleted; }
		}

		public string error {
			get {
				if (request != null && request.IsCompleted && !request.IsCompletedSuccessfully) {
					return request.Exception == null ? "cancelled" : request.Exception.InnerException.Message;
				}
				return failure;
			}
		}

		public byte[] bytes {
			get {
				if (request != null) {
					return request.IsCompletedSuccessfully ? request.Result : new byte[0];
				}
				return data ?? new byte[0];
			}
		}

		public string text {
			get { return Encoding.UTF8.GetString(bytes); }
		}

		/// <summary>
		/// This body is empty, where Unity's Dispose aborts a request still running.
		/// </summary>
		public void Dispose() {
		}
	}
}
