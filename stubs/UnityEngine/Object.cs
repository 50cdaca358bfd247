// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object, with Unity's null semantics.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }

		/// <summary>HideInHierarchy keeps a GameObject (and its children) out of Engine.AllObjects, e.g. a stand-in's runner.</summary>
		public HideFlags hideFlags { get; set; }

		/// <summary>A copy of a non-GameObject asset (Sprite, AudioClip, ...), as Instantiate makes.</summary>
		internal Object CopyAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.name = name + "(Clone)";
			return copy;
		}

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>The same object, or null when this one is destroyed (as Unity's ==).</summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

		/// <summary>Destroyed at the end of the current frame (or at the start of the next Step outside a frame).</summary>
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : (GameObject)target;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = Engine.FindLive(type, true);
			return found.Count > 0 ? found[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindLive(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1 }
}
