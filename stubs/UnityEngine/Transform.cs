// Stand-in for UnityEngine.Transform: the hierarchy (parent, children, Find) and positions, rotations and scales as plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		/// <summary>
		/// Only the initial value is set here, and moving, rotating or scaling never sets it back
		/// to true, unlike Unity, which raises it on every change.
		/// </summary>
		public bool hasChanged = true;

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent) || !Alive(gameObject)) return;
			for (var a = p; (object)a != null; a = a._parent) if (ReferenceEquals(a, this)) return;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			var go = gameObject; bool was = go.activeInHierarchy;
			if ((object)_parent != null) _parent.children.Remove(this); else EngineLoop.roots.Remove(go);
			_parent = p;
			if ((object)p != null) p.children.Add(this);
			else { EngineLoop.roots.Add(go); go.dormant = false; go.sceneName = SceneManagement.SceneManager.activeSceneName; }
			if (worldPositionStays) { position = wp; rotation = wr; Vector3 ps = (object)p != null ? p.lossyScale : Vector3.one; localScale = new Vector3(D(ws.x, ps.x), D(ws.y, ps.y), D(ws.z, ps.z)); }
			Lifecycle.Changed(go, was);
		}
		static float D(float a, float b) => b == 0 ? a : a / b;
		internal void Detach() { if ((object)_parent != null) _parent.children.Remove(this); else EngineLoop.roots.Remove(gameObject); _parent = null; }

		public Transform root { get { var t = this; while ((object)t._parent != null) t = t._parent; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public int GetSiblingIndex() => (object)_parent == null ? EngineLoop.roots.IndexOf(gameObject) : _parent.children.IndexOf(this);
		public void SetSiblingIndex(int i)
		{
			// Root objects keep their order in this stub, while Unity also reorders roots within
			// their scene.
			if ((object)_parent == null) return;
			var l = _parent.children; l.Remove(this); l.Insert(Math.Max(0, Math.Min(i, l.Count)), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public bool IsChildOf(Transform p) { for (var t = this; (object)t != null; t = t._parent) if (ReferenceEquals(t, p)) return true; return false; }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				if (part == "..") { t = t._parent; if ((object)t == null) return null; continue; }
				t = t.children.FirstOrDefault(c => Alive(c.gameObject) && c.gameObject.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);

		public Matrix4x4 localToWorldMatrix { get { var m = Matrix4x4.TRS(localPosition, localRotation, localScale); return (object)_parent != null ? _parent.localToWorldMatrix * m : m; } }
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
		public Vector3 position
		{
			get => (object)_parent != null ? _parent.TransformPoint(localPosition) : localPosition;
			set => localPosition = (object)_parent != null ? _parent.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => (object)_parent != null ? _parent.rotation * localRotation : localRotation;
			set => localRotation = (object)_parent != null ? Quaternion.Inverse(_parent.rotation) * value : value;
		}
		public Vector3 lossyScale => (object)_parent != null ? Vector3.Scale(_parent.lossyScale, localScale) : localScale;
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		/// <summary>
		/// The setter builds the rotation with LookRotation and world up, whereas Unity's uses
		/// FromToRotation from Vector3.right.
		/// </summary>
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.LookRotation(Vector3.Cross(value, Vector3.up), Vector3.up); }
		/// <summary>
		/// There is no setter here, unlike Unity, where assigning up rotates the transform.
		/// </summary>
		public Vector3 up { get => rotation * Vector3.up; }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);
		public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 TransformVector(Vector3 v) => localToWorldMatrix.MultiplyVector(v);
		public Vector3 InverseTransformVector(Vector3 v) => worldToLocalMatrix.MultiplyVector(v);

		public void Translate(Vector3 t) => Translate(t, Space.Self);
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space relativeTo)
		{
			var q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = rotation * (Quaternion.Inverse(rotation) * q * rotation);
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { if (relativeTo == Space.Self) Rotate(axis, angle); else rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point); rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
	}
}
