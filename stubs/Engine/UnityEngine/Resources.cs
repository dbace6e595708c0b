// Stand-in for UnityEngine's Resources and the asset types (TextAsset, Sprite, Texture, AudioClip, ...).
// TextAssets are read from EngineHost.ResourcesPath; any other asset that is not there is a blank object of the
// asked type, named after the path (prefabs are placeholder GameObjects outside the scene).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExts = { ".txt", ".xml", ".json", ".bytes" };
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			var type = systemTypeInstance;
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				var file = textExts.Select(e => Path.Combine(EngineHost.ResourcesPath, path + e)).FirstOrDefault(File.Exists);
				if (file != null) return TextAsset.Read(file);
				if (type == typeof(TextAsset)) return null;
			}
			bool isGo = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			var key = (path, isGo ? typeof(GameObject) : type);
			string name = path.Split('/').Last();
			if (!cache.TryGetValue(key, out var o) || !o) cache[key] = o = isGo ? Runtime.NewPlaceholder(name, null, true) : EngineHost.CreateBlank(type, name);
			return o is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : o;
		}

		// The folder's text files, sorted by name (other asset kinds are not listed).
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = Path.Combine(EngineHost.ResourcesPath, path);
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).Where(f => textExts.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => (T)(Object)TextAsset.Read(f)).ToArray();
		}
	}

	public class TextAsset : Object
	{
		byte[] data = new byte[0];
		public string text => Encoding.UTF8.GetString(data);
		public override string ToString() => text;
		internal static TextAsset Read(string file) => new TextAsset { data = File.ReadAllBytes(file), name = Path.GetFileNameWithoutExtension(file) };
	}

	public class AudioClip : Object { }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum TextureWrapMode { Clamp = 1 }
	public enum RenderTextureFormat { ARGB32 = 0 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
		/// <summary>
		/// Copies nothing, since the texture holds no pixels; Unity reads from the active render
		/// target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// The texture, rect and pivot are ignored and an empty sprite comes back; Unity builds the
		/// sprite from that part of the texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
	}

	/// <summary>
	/// Does nothing; Unity copies the source into the destination render texture.
	/// </summary>
	public static class Graphics { public static void Blit(Texture source, RenderTexture dest) { } }

	public enum CursorMode { Auto, ForceSoftware }
	public static class Cursor
	{
		/// <summary>
		/// Does nothing; Unity changes the mouse cursor.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	public enum TextAnchor { UpperLeft }
	public class GUIStyleState { public Color textColor { get; set; } }
	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
	public static class GUI { public static void Label(Rect position, string text, GUIStyle style) { } }
}
