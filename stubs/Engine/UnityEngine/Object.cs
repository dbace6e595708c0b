// Stand-in for UnityEngine's object model (Object, Component, Behaviour, MonoBehaviour, GameObject):
// a plain scene graph kept by Runtime; nothing is drawn. Destroyed objects compare equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = System.Threading.Interlocked.Increment(ref lastId);
		internal bool destroyed;
		string objName;
		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => (name ?? "") + " (" + GetType().Name + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) { bool x = Dead(a), y = Dead(b); return x || y ? x && y : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static void Destroy(Object obj) => Runtime.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Runtime.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) => Runtime.Instantiate(original, null, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Runtime.Instantiate(original, position, rotation, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Instantiate(original, null, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Runtime.Instantiate(original, position, rotation, null);
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool placeholder, awoken, started, onEnabled, deferred;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get => on; set { if (on == value) return; on = value; Runtime.EnabledChanged(this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Runtime.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name); return null; }
			return Runtime.StartCoroutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
		}
		public void StopCoroutine(string methodName) => Runtime.StopCoroutines(this, c => c.method == methodName);
		public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutines(this, c => c.root == routine);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, placeholder, asset, keep;
		Transform tr;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name; this.asset = asset;
			tr = new Transform { go = this };
			comps.Add(tr);
			if (!asset) Runtime.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (tr.parentT == null ? !asset : tr.parentT.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			Runtime.ActivityChanged(this, was);
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t)
		{
			foreach (var c in comps) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			// On a placeholder object, a missing component of a concrete Component type is created
			// on the spot and returned, whereas Unity's GetComponent returns null.
			if (!placeholder || t.IsAbstract || t.IsInterface || !typeof(Component).IsAssignableFrom(t)) return null;
			return AddComponent(t, true);
		}
		public T[] GetComponents<T>() => comps.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		public T GetComponentInChildren<T>()
		{
			var found = GetComponentsInChildren<T>(false).FirstOrDefault();
			// When nothing is found on a placeholder, GetComponent may create the component on the
			// object itself; Unity returns null here.
			if (found == null && placeholder) return GetComponent<T>();
			return found;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			void Walk(GameObject g)
			{
				if (!includeInactive && !g.activeSelf) return;
				foreach (var c in g.comps) if (c is T x && !c.destroyed) list.Add(x);
				foreach (var ch in g.tr.children.ToArray()) Walk(ch.go);
			}
			Walk(this);
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t) => AddComponent(t, false);
		internal Component AddComponent(Type t, bool asPlaceholder)
		{
			if (t == typeof(Transform)) return tr;
			if (t == typeof(RectTransform)) return tr as RectTransform ?? (tr = Transform.Upgrade(tr));
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this; c.placeholder = asPlaceholder;
			comps.Add(c);
			Runtime.Added(c, asPlaceholder);
			return c;
		}

		public static GameObject Find(string name) => Runtime.FindActive(name);
	}
}
