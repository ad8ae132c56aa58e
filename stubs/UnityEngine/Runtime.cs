// Stand-in for the game engine's runtime services (UnityEngine): time, input, application and
// scenes, saved settings, screen, device, log, coroutine waits and the enums the scripts name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime, time, realtimeSinceStartup;
		internal static float unscaledDeltaTime;
		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			// Real time moves only by the step given here in this stub, unlike Unity, where
			// realtimeSinceStartup follows the wall clock.
			realtimeSinceStartup += step;
		}
		internal static void Reset() { timeScale = 1f; deltaTime = time = realtimeSinceStartup = unscaledDeltaTime = 0; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<int> buttons = new HashSet<int>();
		public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return buttons.Contains(button); }
		internal static void EndFrame() { keys.Clear(); buttons.Clear(); }
		internal static void Reset() { EndFrame(); }
	}

	public static class Application
	{
		/// <summary>
		/// In this stub the platform comes from the PLATFORM variable, defaulting to Android, and
		/// can be assigned, unlike Unity, which reports the running platform read-only.
		/// </summary>
		public static RuntimePlatform platform = Platform();
		internal static RuntimePlatform Platform()
		{
			return Enum.TryParse(Environment.GetEnvironmentVariable("PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
		}
		/// <summary>
		/// In this stub this only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void LoadLevel(int level) { Engine.LoadLevelAtEndOfFrame(level); }
		public static AsyncOperation LoadLevelAsync(int level) { return Engine.LoadLevelAsync(level); }
	}

	public class AsyncOperation
	{
		internal int level;
		public bool isDone;
		public float progress;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }

	/// <summary>Settings kept in memory, or in the file named by PLAYER_PREFS: read at first use,
	/// written at quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string Path { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS"); } }

		// Each value is stored as text behind a letter for its type: i, f or s.
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (Path != null && File.Exists(Path))
					foreach (var (key, v) in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path)))
						values[key] = v[0] == 'i' ? int.Parse(v[1..]) : v[0] == 'f' ? float.Parse(v[1..], CultureInfo.InvariantCulture) : v[1..];
				return values;
			}
		}

		internal static void Write()
		{
			if (Path == null) return;
			File.WriteAllText(Path, JsonSerializer.Serialize(Values.ToDictionary(p => p.Key, p => p.Value switch {
				int i => "i" + i, float f => "f" + f.ToString("R", CultureInfo.InvariantCulture), _ => "s" + p.Value })));
		}

		static T Get<T>(string key, T otherwise) { return Values.TryGetValue(key, out var v) && v is T t ? t : otherwise; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes in this stub, unlike Unity, which reports the actual screen.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-0001"; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : message);
		}
	}

	public class HideInInspector : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, Android, NaCl, LinuxPlayer, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM, WP8Player, BlackBerryPlayer
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}
