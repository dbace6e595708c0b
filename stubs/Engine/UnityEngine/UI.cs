// Stand-in for UnityEngine.UI (Button, Image, Text), UnityEngine.Events (UnityEvent, UnityAction) and
// UnityEngine.EventSystems.EventSystem: values only; no click reaches a Button and the pointer is never over UI.

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		public void AddListener(UnityAction call) { }
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public enum Transition { None, ColorTint }
		public Transition transition { get; set; } = Transition.ColorTint;
		Image img;
		public Image image { get => img ?? GetComponent<Image>(); set => img = value; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Graphic : MonoBehaviour { }
	public class Image : Graphic { public Sprite sprite { get; set; } }
	public class Text : Graphic { public string text { get; set; } = ""; }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem live, fallback;
		// The enabled EventSystem of the scene; a detached one when the scene has none.
		public static EventSystem current => live ? live : (fallback ? fallback : fallback = EngineHost.CreateBlank<EventSystem>("EventSystem"));
		void OnEnable() => live = this;
		void OnDisable() { if (live == this) live = null; }
		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int pointerId) => false;
	}
}

namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default }

	// No on-screen keyboard: Open returns a keyboard whose text the host may set; done is set with it.
	public class TouchScreenKeyboard
	{
		string value;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => new TouchScreenKeyboard { value = text };
		public string text { get => value; set { this.value = value; done = true; } }
		public bool done { get; private set; }
	}

	public static class Social
	{
		public static object Active { get; set; }
	}
}
