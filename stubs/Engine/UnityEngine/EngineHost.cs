// Not part of Unity: the API through which the host program and the tests play the engine's part
// (build scenes, step frames, feed input and physics contacts, reach objects by path).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
		static string dataPath;
		public static string PersistentDataPath
		{
			get => dataPath ??= Path.Combine(Path.GetTempPath(), "game-data");
			set { dataPath = value; PlayerPrefs.Forget(); }
		}
		public static string[] BuildScenes = new string[0];
		public static Action<string> SceneBuilder;
		public static bool QuitRequested;
		public static string Version = "1.0";                        // backs Application.version
		public static readonly List<string> OpenedUrls = new List<string>(); // Application.OpenURL calls
		public static readonly List<string> Errors = new List<string>();     // Debug.LogError / LogException messages

		public static void LoadFirstScene(string name) => Runtime.Build(name);

		public static GameObject CreateSceneObject(string name, params Type[] components)
		{
			var g = Runtime.NewPlaceholder(name, null);
			foreach (var t in components) g.AddComponent(t, true);
			return g;
		}

		public static void Step() => Runtime.Frame();
		public static void Run(float seconds) { for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-4); i > 0; i--) Runtime.Frame(); }

		public static void Reset()
		{
			Runtime.Reset(); Input.Reset(); Resources.cache.Clear(); PlayerPrefs.Forget();
			Time.t = 0; Time.scale = 1f; Time.frameCount = 0; Time.deltaTime = Time.unscaledDeltaTime = 0;
			QuitRequested = false; OpenedUrls.Clear(); Errors.Clear();
		}

		public static T CreateBlank<T>(string name) where T : Object => (T)CreateBlank(typeof(T), name);
		public static Object CreateBlank(Type t, string name)
		{
			if (t == typeof(GameObject)) return Runtime.NewPlaceholder(name, null, true);
			if (typeof(Component).IsAssignableFrom(t)) return Runtime.NewPlaceholder(name, null, true).GetComponent(t);
			Object o;
			try { o = (Object)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { o = (Object)RuntimeHelpers.GetUninitializedObject(t); }
			o.name = name;
			return o;
		}

		// An object by its path from a root ("A/B/C"); a part "name#n" is the n-th (from 1) of the siblings of that name.
		public static GameObject Find(string path)
		{
			var parts = path.Trim('/').Split('/');
			foreach (var g in Named(RootObjects, parts[0]))
			{
				var t = g.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = Named(t.children.Select(c => c.go), parts[i]).FirstOrDefault()?.transform;
				if (t != null) return t.go;
			}
			return null;
		}

		static IEnumerable<GameObject> Named(IEnumerable<GameObject> all, string part)
		{
			int at = part.LastIndexOf('#');
			if (at < 0 || !int.TryParse(part.Substring(at + 1), out int n)) return all.Where(g => g.name == part);
			return all.Where(g => g.name == part.Substring(0, at)).Skip(n - 1).Take(1);
		}

		public static IEnumerable<GameObject> RootObjects => Runtime.objects.Where(g => g.transform.parentT == null).ToArray();

		public static void SetMouse(Vector3 screenPos, bool down) => Input.SetMouse(screenPos, down);
		public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
		// The player window gains or loses focus: OnApplicationFocus(focus) and OnApplicationPause(!focus) on every active script.
		public static void SetFocus(bool focus)
		{
			foreach (var m in Runtime.Live()) { Runtime.Send(m, "OnApplicationFocus", focus); Runtime.Send(m, "OnApplicationPause", !focus); }
		}

		public static void SendCollision(GameObject a, GameObject b)
		{
			Vector2 mid = (a.transform.position + b.transform.position) * 0.5f;
			Runtime.SendAll(a, "OnCollisionEnter2D", new Collision2D(b, mid), false);
			Runtime.SendAll(b, "OnCollisionEnter2D", new Collision2D(a, mid), false);
		}

		public static void SendTrigger(GameObject a, GameObject b)
		{
			Collider2D Col(GameObject g) => g.GetComponent<Collider2D>() ?? (Collider2D)g.AddComponent(typeof(Collider2D));
			Collider2D ca = Col(a), cb = Col(b);
			Runtime.SendAll(a, "OnTriggerEnter2D", cb, false);
			Runtime.SendAll(b, "OnTriggerEnter2D", ca, false);
		}
	}
}
