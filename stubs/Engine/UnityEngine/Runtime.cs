// Stand-in for the Unity player itself: the scene graph, script messages (Awake ... OnDestroy), the frame loop,
// coroutines, Destroy, Instantiate, scene loading and the placeholder rule for missing scene data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	internal static class Runtime
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Component> built = new List<Component>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(Object o, double at)> destroyLater = new List<(Object, double)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool building;
		internal static string activeScene = "";
		internal static double fixedAcc;
		internal static string pendingScene;
		internal static int pendingFrame;
		internal static AsyncOperation pendingOp;
		static GameObject mouseTarget;

		internal static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); built.Clear(); destroyQueue.Clear(); destroyLater.Clear();
			building = false; activeScene = ""; fixedAcc = 0; pendingScene = null; pendingOp = null; mouseTarget = null;
		}

		// ---- script messages
		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			if (methods.TryGetValue((t, name, args), out var m)) return m;
			for (var k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
				m = k.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[(t, name, args)] = m;
		}

		internal static void Send(Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour mb) || c.destroyed) return;
			var m = arg != null ? FindMethod(c.GetType(), name, 1) : null;
			var args = m != null ? new[] { arg } : null;
			if (m == null && (m = FindMethod(c.GetType(), name, 0)) == null) return;
			try { if (m.Invoke(c, args) is IEnumerator e) StartCoroutine(mb, e, null); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { Debug.LogException(ex); }
		}

		internal static void SendAll(GameObject g, string name, object arg, bool enabledOnly)
		{
			foreach (var c in g.comps.ToArray()) if (!enabledOnly || (c is Behaviour b && b.enabled)) Send(c, name, arg);
		}

		// ---- lifecycle
		internal static void Added(Component c, bool placeholder)
		{
			if (c.go.asset) { if (placeholder) Fill(c); return; }
			if (building) { c.deferred = true; built.Add(c); return; }
			if (placeholder) Fill(c);
			Activate(c);
		}

		static void Activate(Component c)
		{
			if (c.destroyed || c.deferred || !c.go.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.onEnabled && !c.destroyed && c.go.activeInHierarchy) { c.onEnabled = true; Send(c, "OnEnable"); }
		}

		static void Deactivate(Component c)
		{
			if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
			if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.deferred || !b.awoken || b.go == null || !b.go.activeInHierarchy) return;
			if (b.enabled && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
			else if (!b.enabled && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
		}

		internal static void ActivityChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now || g.asset) return;
			foreach (var x in Subtree(g, true)) foreach (var c in x.comps.ToArray()) { if (now) Activate(c); else Deactivate(c); }
		}

		internal static List<GameObject> Subtree(GameObject g, bool activeOnly)
		{
			var list = new List<GameObject>();
			void Walk(GameObject x) { list.Add(x); foreach (var ch in x.transform.children.ToArray()) if (!activeOnly || ch.go.activeSelf) Walk(ch.go); }
			Walk(g);
			return list;
		}

		// ---- destroy
		internal static void Destroy(Object o, float t)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (t > 0) destroyLater.Add((o, Time.t + t));
			else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				var all = Subtree(g, false);
				foreach (var x in all) if (x.activeInHierarchy) foreach (var c in x.comps.ToArray()) Deactivate(c);
				foreach (var x in all) foreach (var c in x.comps.ToArray()) { if (c.awoken) Send(c, "OnDestroy"); if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true); }
				g.transform.parentT?.children.Remove(g.transform);
				foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; objects.Remove(x); }
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				Deactivate(c);
				if (c.awoken) Send(c, "OnDestroy");
				c.go?.comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (mb.destroyed || !mb.go.activeInHierarchy) { Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!"); return null; }
			var co = new Coroutine { owner = mb, root = e, method = method };
			co.stack.Push(e);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y; co.frame = Time.frameCount;
				if (y is WaitForSeconds w) co.until = Time.t + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co) => Time.frameCount > co.frame && co.wait switch
		{
			WaitForSeconds _ => Time.t >= co.until - 1e-6,
			WaitForEndOfFrame _ => false,
			WWW w => w.isDone,
			AsyncOperation a => a.isDone,
			Coroutine c => c.done,
			_ => true,
		};

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
		{
			foreach (var co in coroutines) if (co.owner == (object)mb && match(co)) co.done = true;
		}

		// ---- the frame
		internal static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in objects) if (g.activeInHierarchy) foreach (var c in g.comps) if (c is MonoBehaviour m && m.enabled && !m.deferred) list.Add(m);
			return list;
		}
		static bool Ok(MonoBehaviour m) => !m.destroyed && m.enabled && m.go.activeInHierarchy;

		internal static void Frame()
		{
			Time.frameCount++;
			// Every frame lasts exactly EngineHost.FrameTime, scaled by Time.scale for deltaTime,
			// whatever the wall clock does; Unity measures the real time between frames.
			Time.unscaledDeltaTime = EngineHost.FrameTime;
			Time.deltaTime = EngineHost.FrameTime * Time.scale; Time.t += Time.deltaTime;
			if (pendingOp != null) pendingOp.progress = 0.9f;
			Input.BeginFrame();
			// OnMouseDown and OnMouseUp go out before Start and FixedUpdate; in Unity's frame,
			// mouse events follow the physics step and come just ahead of Update.
			if (Input.down[0]) { var cam = Camera.main; mouseTarget = cam == null ? null : HitTest(cam.ScreenToWorldPoint(Input.mousePosition)); if (mouseTarget) SendAll(mouseTarget, "OnMouseDown", null, true); }
			if (Input.up[0] && mouseTarget) { SendAll(mouseTarget, "OnMouseUp", null, true); mouseTarget = null; }
			foreach (var m in Live()) if (m.awoken && !m.started && Ok(m)) { m.started = true; Send(m, "Start"); }
			for (fixedAcc += Time.deltaTime; fixedAcc >= Time.fixedDeltaTime - 1e-7; fixedAcc -= Time.fixedDeltaTime)
				foreach (var m in Live()) if (m.started && Ok(m)) Send(m, "FixedUpdate");
			foreach (var m in Live()) if (m.started && Ok(m)) Send(m, "Update");
			RunCoroutines(false);
			foreach (var m in Live()) if (m.started && Ok(m)) Send(m, "LateUpdate");
			RunCoroutines(true);
			foreach (var d in destroyLater.Where(d => Time.t >= d.at - 1e-6).ToList()) { destroyLater.Remove(d); Destroy(d.o, 0); }
			while (destroyQueue.Count > 0) { var o = destroyQueue[0]; destroyQueue.RemoveAt(0); DestroyNow(o); }
			if (pendingScene != null && Time.frameCount >= pendingFrame) LoadNow();
		}

		/// <summary>
		/// Picks the active object with an enabled Collider2D whose position lies closest to p and
		/// within half its larger absolute lossy scale: scale (2, 1) gives a hit radius of 1,
		/// whatever the collider's shape. Unity tests against the colliders themselves.
		/// </summary>
		internal static GameObject HitTest(Vector2 p)
		{
			GameObject best = null; float bestD = float.MaxValue;
			foreach (var g in objects)
			{
				if (!g.activeInHierarchy || !g.comps.Any(c => c is Collider2D col && col.enabled)) continue;
				var s = g.transform.lossyScale;
				float d = ((Vector2)g.transform.position - p).magnitude;
				if (d <= 0.5f * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) && d < bestD) { bestD = d; best = g; }
			}
			return best;
		}

		// ---- scenes
		internal static void RequestScene(string name, AsyncOperation op)
		{
			pendingScene = name; pendingOp = op;
			pendingFrame = Time.frameCount + (op != null ? 1 : 0);
		}

		static void LoadNow()
		{
			string name = pendingScene; var op = pendingOp;
			pendingScene = null; pendingOp = null;
			foreach (var g in objects.Where(g => g.transform.parentT == null && !g.keep).ToList()) DestroyNow(g);
			Build(name);
			if (op != null) { op.progress = 1f; op.isDone = true; }
		}

		internal static void Build(string name)
		{
			activeScene = name;
			building = true; built.Clear();
			List<Component> list;
			try
			{
				try { EngineHost.SceneBuilder?.Invoke(name); }
				catch (Exception e) { Debug.LogException(e); }
				for (int i = 0; i < built.Count; i++) if (!built[i].destroyed) Fill(built[i]);
			}
			finally { building = false; list = built.ToList(); built.Clear(); }
			foreach (var c in list) c.deferred = false;
			// Unity calls each script's OnEnable right after its Awake; here every Awake in the
			// scene runs before the first OnEnable, so an OnEnable can rely on all Awakes having
			// run.
			foreach (var c in list) if (!c.destroyed && !c.awoken && c.go.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
			foreach (var c in list) Activate(c);   // every Awake first, then the OnEnables
		}

		internal static GameObject FindActive(string path)
		{
			var parts = path.Trim('/').Split('/');
			foreach (var g in objects.ToArray())
			{
				if (g.name != parts[0] || !g.activeInHierarchy || (path.StartsWith("/") && g.transform.parentT != null)) continue;
				var t = g.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.children.FirstOrDefault(c => c.go.name == parts[i] && c.go.activeInHierarchy);
				if (t != null) return t.go;
			}
			return null;
		}

		// ---- placeholders
		internal static GameObject NewPlaceholder(string name, Transform parent, bool asset = false)
		{
			var g = new GameObject(name, asset || (parent != null && parent.go.asset)) { placeholder = true };
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); g.layer = parent.go.layer; }
			return g;
		}

		// Fills null serialized fields: Object-typed ones by the placeholder rule, null arrays and lists become empty, null strings "".
		internal static void Fill(Component c)
		{
			for (var t = c.GetType(); t != null && !IsBase(t); t = t.BaseType)
				foreach (var f in t.GetFields(All))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
					Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : null;
					object v = f.GetValue(c);
					// Unity leaves an unassigned object reference null; here it is filled through
					// Resolve, and each null element of an object array is resolved under the
					// field name plus its index, so element 2 of enemies looks for enemies2.
					if (typeof(Object).IsAssignableFrom(ft)) { if (v == null) f.SetValue(c, Resolve(c, ft, f.Name)); }
					else if (et != null && v == null) f.SetValue(c, Array.CreateInstance(et, 0));
					else if (et != null && typeof(Object).IsAssignableFrom(et))
					{
						var a = (Array)v;
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Resolve(c, et, f.Name + i), i);
					}
					else if (v == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (v == null && ft == typeof(string)) f.SetValue(c, "");
				}
		}

		static Object Resolve(Component owner, Type t, string name)
		{
			if (t.IsAbstract || t == typeof(Object)) return null;
			bool isGo = t == typeof(GameObject);
			if (!isGo && !typeof(Component).IsAssignableFrom(t)) return EngineHost.CreateBlank(t, name);
			if (!owner.go.asset)
			{
				var g = objects.FirstOrDefault(x => x.transform.parentT == null && x.name == name)
					?? objects.FirstOrDefault(x => x.transform.parentT == null && string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase));
				Object r = isGo ? g : g?.GetComponent(t);
				if (r != null) return r;
				if (!isGo && t.Assembly != typeof(Object).Assembly)
					foreach (var x in objects) foreach (var c in x.comps) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			int depth = 0;
			for (var p = owner.transform; p != null; p = p.parentT) depth++;
			var child = owner.transform.children.FirstOrDefault(x => x.go.name == name)?.go ?? (depth < 12 ? NewPlaceholder(name, owner.transform) : null);
			if (child == null) return null;
			return isGo ? child : (Object)child.GetComponent(t);
		}

		// ---- instantiate
		static bool IsBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
			|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);

		internal static Object Instantiate(Object orig, Vector3? pos, Quaternion? rot, Transform parent)
		{
			if (orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			var src = orig as GameObject ?? (orig as Component)?.gameObject;
			if (src == null)
			{
				var o = (Object)Activator.CreateInstance(orig.GetType(), true);
				CopyFields(orig, o, map, 0);
				o.name = orig.name + "(Clone)";
				return o;
			}
			var pairs = new List<(Component s, Component d)>();
			var root = CloneGo(src, parent, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var (s, d) in pairs) CopyFields(s, d, map, 0);
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			var comps = Subtree(root, false).SelectMany(g => g.comps).ToList();
			if (building) foreach (var c in comps) { c.deferred = true; built.Add(c); }
			else foreach (var c in comps) Activate(c);
			return map[orig];
		}

		static GameObject CloneGo(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var d = new GameObject(s.name, false) { placeholder = s.placeholder, tag = s.tag, layer = s.layer, self = s.self };
			Transform st = s.transform, dt = d.transform;
			if (st is RectTransform) { dt = (Transform)d.AddComponent(typeof(RectTransform)); pairs.Add((st, dt)); }
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			if (parent != null) { dt.parentT = parent; parent.children.Add(dt); }
			map[s] = d; map[st] = dt;
			foreach (var c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d; n.placeholder = c.placeholder;
				if (c is Behaviour b) ((Behaviour)n).on = b.enabled;
				d.comps.Add(n); map[c] = n; pairs.Add((c, n));
			}
			foreach (var ch in st.children.ToArray()) if (!ch.destroyed) CloneGo(ch.go, dt, map, pairs);
			return d;
		}

		static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
		{
			// Every field declared below the engine's base classes is copied, private and
			// [NonSerialized] ones included, with only delegate-typed fields left out; Unity's
			// Instantiate carries over serialized fields only.
			for (var t = s.GetType(); t != null && !IsBase(t); t = t.BaseType)
				foreach (var f in t.GetFields(All))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(d, Remap(f.GetValue(s), map, depth));
		}

		// References into the copied hierarchy point to the copies; arrays and lists are copied; [Serializable] game classes deep-copied.
		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var n) ? n : o;
				case Array a:
					var copy = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
					return copy;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(Remap(x, map, depth + 1));
					return nl;
			}
			var t = v.GetType();
			if (depth < 4 && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.Assembly.FullName.StartsWith("System") && t.Assembly != typeof(object).Assembly)
			{
				var n = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return v;
		}
	}
}
