// Stand-in for UnityEngine's Application, Screen, SystemInfo, QualitySettings and PlayerPrefs: a desktop
// player whose data folder the host chooses; PlayerPrefs is a dictionary saved to playerprefs.json there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, LinuxPlayer = 13 }
	public enum DeviceType { Handheld = 1, Desktop = 3 }

	public static class Application
	{
		public static string persistentDataPath => EngineHost.PersistentDataPath;
		public static string dataPath => Path.Combine(EngineHost.PersistentDataPath, "Data");   // the player's own data folder, not the saves
		/// <summary>
		/// Never OSXPlayer: macOS also gives LinuxPlayer here, unlike Unity.
		/// </summary>
		public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
		public static string version => EngineHost.Version;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		public static void Quit() { EngineHost.QuitRequested = true; PlayerPrefs.Save(); }
		public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
		public static AsyncOperation LoadLevelAsync(string levelName) => SceneManager.LoadSceneAsync(levelName);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280x720, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
	}

	public static class SystemInfo
	{
		static string id;
		public static DeviceType deviceType => DeviceType.Desktop;
		public static string deviceModel => "Desktop (" + Environment.MachineName + ")";
		public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		// A stable id kept in the data folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id != null) return id;
				var file = Path.Combine(Application.persistentDataPath, "device-id");
				if (File.Exists(file)) return id = File.ReadAllText(file).Trim();
				Directory.CreateDirectory(Application.persistentDataPath);
				// Unlike Unity, which derives it from the hardware, this is a random GUID made on
				// first read, so a new data folder gives a new id.
				File.WriteAllText(file, id = Guid.NewGuid().ToString("N"));
				return id;
			}
		}
		internal static void Forget() => id = null;
	}

	public static class QualitySettings
	{
		/// <summary>
		/// Empty body: no quality level is applied.
		/// </summary>
		public static void SetQualityLevel(int index) { }
	}

	public static class PlayerPrefs
	{
		sealed class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store store;
		static string File_ => Path.Combine(Application.persistentDataPath, "playerprefs.json");
		static Store S
		{
			get
			{
				if (store != null) return store;
				try { store = File.Exists(File_) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(File_)) : null; }
				catch (Exception e) { Debug.LogException(e); }
				return store ??= new Store();
			}
		}
		internal static void Forget() { store = null; SystemInfo.Forget(); }
		static void Remove(string key) { S.ints.Remove(key); S.strings.Remove(key); }

		public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; }
		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);
		public static void DeleteAll() { S.ints.Clear(); S.strings.Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(File_, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
