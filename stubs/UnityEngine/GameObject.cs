// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform _transform;
		internal bool _activeSelf = true;
		/// <summary>Made by Engine.Blank, Resources.Load or blank filling: stands for missing art.</summary>
		internal bool blank;
		/// <summary>A prefab asset (Resources.Load): no lifecycle, not in the scene.</summary>
		internal bool isAsset;
		internal bool keepOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, false) { }

		internal GameObject(string name, bool blank, bool isAsset)
		{
			this.name = name;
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

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return !isAsset && !destroyed && ActiveChain(); } }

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

		/// <summary>An active scene object with this name (a path "a/b" walks children from a root).</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/', 2);
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go.name != parts[0] || (parts.Length > 1 && go.transform.parentInternal != null)) continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponentTo(this, componentType); }

		/// <summary>The component of that type, or (on a blank object) a blank one added as the missing prefab would have carried it.</summary>
		public Component GetComponent(Type type)
		{
			Component found = FindComponent(type);
			if (found == null && blank && !destroyed) found = Blanks.AddMissing(this, type);
			return found;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return Collect<T>(new List<GameObject> { this }, true); }

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(Engine.Subtree(this), includeInactive); }

		public T GetComponentInParent<T>()
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = _transform; t != null; t = t.parentInternal) chain.Add(t.gameObject);
			T[] all = Collect<T>(chain, true);
			return all.Length > 0 ? all[0] : default(T);
		}

		internal Component FindComponent(Type type)
		{
			return components.Find(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		static T[] Collect<T>(List<GameObject> objects, bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects)
				if (includeInactive || go.ActiveChain())
					foreach (Component c in go.components)
						if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true); }
	}
}
