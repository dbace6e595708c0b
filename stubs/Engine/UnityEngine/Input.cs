// Stand-in for UnityEngine's Input: mouse, keys and touches as the host sets them for the next frame
// (a press is "down" for exactly one frame, a release "up" for one frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
	}

	public static class Input
	{
		internal static readonly bool[] down = new bool[3], up = new bool[3];
		static readonly bool[] held = new bool[3], pDown = new bool[3], pUp = new bool[3];
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButtonDown(int button) => down[button];
		public static bool GetMouseButtonUp(int button) => up[button];
		/// <summary>
		/// A key given to EngineHost.PressKey counts for the next frame only, so GetKey answers as
		/// GetKeyDown does; in Unity GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void SetMouse(Vector3 pos, bool isDown)
		{
			mousePosition = pos;
			if (isDown && !held[0]) { held[0] = true; pDown[0] = true; }
			else if (!isDown && held[0]) { held[0] = false; pUp[0] = true; }
		}

		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) { down[i] = pDown[i]; up[i] = pUp[i]; pDown[i] = pUp[i] = false; }
			keys = pendingKeys; pendingKeys = new HashSet<KeyCode>();
		}

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) down[i] = up[i] = held[i] = pDown[i] = pUp[i] = false;
			keys.Clear(); pendingKeys.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; multiTouchEnabled = true;
		}
	}
}
