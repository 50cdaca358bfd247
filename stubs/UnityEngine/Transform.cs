// Stand-in for the Unity engine (UnityEngine): Transform (position and scale through the parent chain, no rotation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	/// <summary>World position = parent.position + parent.lossyScale * localPosition (component-wise); rotation is only stored.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentInternal;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 _localPosition = Vector3.zero;
		Vector3 _localScale = Vector3.one;
		Quaternion _localRotation = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get
			{
				if (parentInternal == null) return _localPosition;
				return parentInternal.position + Vector3.Scale(parentInternal.lossyScale, _localPosition);
			}
			set
			{
				if (parentInternal == null) { _localPosition = value; return; }
				_localPosition = Divide(value - parentInternal.position, parentInternal.lossyScale);
			}
		}

		public Vector3 lossyScale
		{
			get { return parentInternal == null ? _localScale : Vector3.Scale(parentInternal.lossyScale, _localScale); }
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Quaternion rotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
		public Vector3 up { get { return Vector3.up; } }
		public Vector3 right { get { return Vector3.right; } }
		public Vector3 forward { get { return Vector3.forward; } }

		public void Translate(Vector3 translation) { position = position + translation; }
		public void Translate(Vector3 translation, Space relativeTo) { Translate(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { eulerAngles = eulerAngles + eulers; }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public Vector3 TransformPoint(Vector3 local)
		{
			return position + Vector3.Scale(lossyScale, local);
		}
		public Vector3 InverseTransformPoint(Vector3 world) { return Divide(world - position, lossyScale); }

		// ---- hierarchy ----

		/// <summary>Setting the parent keeps the world position (and world scale).</summary>
		public Transform parent { get { return parentInternal; } set { SetParent(value, true); } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (Object.IsNull(newParent)) newParent = null;
			if (newParent == parentInternal && !ReferenceEquals(newParent, null)) return;
			if (ReferenceEquals(newParent, null) && ReferenceEquals(parentInternal, null)) return;
			for (Transform t = newParent; t != null; t = t.parentInternal)
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: a transform cannot become a child of itself or of its own children");
					return;
				}

			Vector3 worldPos = position, worldScale = lossyScale;
			List<KeyValuePair<GameObject, bool>> before = Engine.SnapshotActivation(gameObject);
			if (parentInternal != null) parentInternal.children.Remove(this);
			parentInternal = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				_localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
			}
			Engine.ApplyActivation(before);
		}

		internal void DetachSilently()
		{
			if (parentInternal != null) parentInternal.children.Remove(this);
			parentInternal = null;
		}

		internal void AttachSilently(Transform newParent)
		{
			parentInternal = newParent;
			newParent.children.Add(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentInternal != null) t = t.parentInternal;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A direct child by name, or a path of names ("a/b").</summary>
		public Transform Find(string n)
		{
			if (n == null) return null;
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentInternal)
				if (ReferenceEquals(t, p)) return true;
			return false;
		}

		public int GetSiblingIndex() { return parentInternal == null ? 0 : parentInternal.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (parentInternal == null) return;
			List<Transform> list = parentInternal.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.SetParent(null, true);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
