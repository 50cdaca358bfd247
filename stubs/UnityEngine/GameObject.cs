// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform _transform;
		bool _activeSelf = true;
		/// <summary>Made by Engine.Blank, Resources.Load or blank filling: stands for missing art.</summary>
		internal bool blank;
		/// <summary>A prefab asset (Resources.Load): no lifecycle, not in the scene.</summary>
		internal bool isAsset;
		internal bool keepOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, false) { }

		public GameObject(string name, params Type[] components) : this(name, false, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool blank, bool isAsset)
		{
			this.name = name ?? "";
			this.blank = blank;
			this.isAsset = isAsset;
			_transform = new Transform();
			_transform.Attach(this);
			components.Add(_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public bool CompareTag(string t) { return tag == t; }

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return !isAsset && !destroyed && ActiveChain(); } }
		[Obsolete("Use activeSelf / activeInHierarchy")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>activeSelf of this object and all its parents (ignores asset status).</summary>
		internal bool ActiveChain()
		{
			for (Transform t = _transform; t != null; t = t.parentInternal)
				if (!t.gameObject._activeSelf) return false;
			return true;
		}

		public void SetActive(bool value)
		{
			if (destroyed || _activeSelf == value) return;
			List<KeyValuePair<GameObject, bool>> before = Engine.SnapshotActivation(this);
			_activeSelf = value;
			Engine.ApplyActivation(before);
		}

		internal void SetActiveSilently(bool value) { _activeSelf = value; }

		// ---- finding ----

		/// <summary>An active scene object with this name (a path "a/b" walks children from a root).</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (go.transform.parentInternal != null || go.name != parts[0] || !go.activeInHierarchy) continue;
					Transform t = go.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: " + componentType + " is not a component type that can be added");
				return null;
			}
			if (componentType == typeof(Transform)) return _transform;
			return Engine.AddComponentTo(this, componentType);
		}

		/// <summary>The component of that type, or (on a blank object) a blank one added as the missing prefab would have carried it.</summary>
		public Component GetComponent(Type type)
		{
			Component found = FindComponent(type);
			if (found == null && blank && !destroyed) found = Blanks.AddMissing(this, type);
			return found;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>() { return ToArray<T>(FindComponents(typeof(T))); }
		public Component[] GetComponents(Type type) { return FindComponents(type).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, typeof(T), includeInactive, list, false);
			return ToArray<T>(list);
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, type, includeInactive, list, false);
			return list.ToArray();
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = _transform; t != null; t = t.parentInternal)
			{
				Component c = t.gameObject.FindComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			for (Transform t = _transform; t != null; t = t.parentInternal)
				list.AddRange(t.gameObject.FindComponents(typeof(T)));
			return ToArray<T>(list);
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		internal List<Component> FindComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list;
		}

		static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (go.destroyed || (!includeInactive && !go.ActiveChain())) return;
			foreach (Component c in go.components)
			{
				if (c.destroyed || !type.IsInstanceOfType(c)) continue;
				list.Add(c);
				if (firstOnly) return;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				CollectInChildren(child.gameObject, type, includeInactive, list, firstOnly);
				if (firstOnly && list.Count > 0) return;
			}
		}

		static T[] ToArray<T>(List<Component> list)
		{
			T[] result = new T[list.Count];
			for (int i = 0; i < result.Length; i++) result[i] = (T)(object)list[i];
			return result;
		}

		// ---- messages ----

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject go in Engine.Subtree(this))
				if (go.activeInHierarchy) any |= Messages.Send(go, methodName, parameter, parameter != null, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = _transform; t != null; t = t.parentInternal)
				any |= Messages.Send(t.gameObject, methodName, null, false, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
