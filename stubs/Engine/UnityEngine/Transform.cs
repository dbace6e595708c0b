// Stand-in for UnityEngine's Transform and RectTransform: a parent/children hierarchy with plain
// position, rotation and scale values (world position = parent's world + parent's scale * local; no rotation math).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
			set => localPosition = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

		/// <summary>
		/// Unity's Translate(x, y, z) moves along the object's own rotated axes (Space.Self), but
		/// this stub adds the offset straight to the world position and ignores rotation.
		/// </summary>
		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			for (var t = p; t != null; t = t.parentT) if (t == this) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; localScale = p == null ? scale : Div(scale, p.lossyScale); }
			Runtime.ActivityChanged(go, was);
		}

		// Direct child by name, or an "a/b" path. A placeholder object makes a blank child when asked for a missing one.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				var next = t.children.FirstOrDefault(c => c.go.name == part && !c.destroyed);
				if (next == null && t.go.placeholder) next = Runtime.NewPlaceholder(part, t).transform;
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		// Replaces an object's Transform with a RectTransform in place (AddComponent<RectTransform>, as Unity does).
		internal static RectTransform Upgrade(Transform t)
		{
			var r = new RectTransform { go = t.go, parentT = t.parentT, children = t.children, localPosition = t.localPosition, localRotation = t.localRotation, localScale = t.localScale };
			if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(t)] = r;
			foreach (var c in r.children) c.parentT = r;
			t.go.comps[t.go.comps.IndexOf(t)] = r;
			t.destroyed = true;
			return r;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// In Unity, anchoredPosition3D is measured from the anchors and pivot. Here it simply
		/// reads and writes localPosition, and sizeDelta changes nothing else.
		/// </summary>
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
	}
}
