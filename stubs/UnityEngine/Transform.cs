// Stand-in for the Unity engine (UnityEngine): Transform (position and scale through the parent chain, no rotation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>World position = parent.position + parent.lossyScale * localPosition (component-wise).</summary>
	public class Transform : Component
	{
		internal Transform parentInternal;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return parentInternal == null ? localPosition : parentInternal.position + Vector3.Scale(parentInternal.lossyScale, localPosition); }
			set { localPosition = parentInternal == null ? value : Divide(value - parentInternal.position, parentInternal.lossyScale); }
		}

		public Vector3 lossyScale { get { return parentInternal == null ? localScale : Vector3.Scale(parentInternal.lossyScale, localScale); } }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

		/// <summary>Setting the parent keeps the world position and scale.</summary>
		public Transform parent
		{
			get { return parentInternal; }
			set
			{
				if (Object.IsNull(value)) value = null;
				if (ReferenceEquals(value, parentInternal)) return;
				Vector3 worldPos = position, worldScale = lossyScale;
				List<KeyValuePair<GameObject, bool>> before = Engine.SnapshotActivation(gameObject);
				DetachSilently();
				if (value != null) AttachSilently(value);
				position = worldPos;
				localScale = value == null ? worldScale : Divide(worldScale, value.lossyScale);
				Engine.ApplyActivation(before);
			}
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

		public Transform root { get { return parentInternal == null ? this : parentInternal.root; } }

		/// <summary>A direct child by name, or a path of names ("a/b").</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/', StringSplitOptions.RemoveEmptyEntries))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}
}
