// Stand-in for the Unity engine (UnityEngine): blank placeholders that stand for the missing prefabs and art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Fills the null (or empty) serialized fields of a component added to a blank object: the public
	/// instance fields and the [SerializeField] ones declared in the game's types (not this stubs
	/// assembly). Sprite/AudioClip get blank assets, GameObject a blank child with a SpriteRenderer, a
	/// Component type a blank child carrying it (filled the same way), arrays 7 of those (named
	/// field[0]..field[6]). A field of a game component type that the object or a parent already
	/// carries points at that component instead (a back reference).
	/// </summary>
	internal static class Blanks
	{
		const int ArrayLength = 7;
		const int MaxDepth = 4;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static readonly List<Type> path = new List<Type>();
		internal static int filling;
		internal static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();

		internal static void ResetState()
		{
			path.Clear();
			filling = 0;
			deferred.Clear();
		}

		internal static bool IsGameType(Type t) { return t.Assembly != typeof(Object).Assembly; }

		/// <summary>The component type to add for a requested type: Renderer gives SpriteRenderer; abstract types and the bare bases give null.</summary>
		internal static Type Concrete(Type t)
		{
			if (t == typeof(Renderer)) return typeof(SpriteRenderer);
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) return null;
			return t;
		}

		/// <summary>GetComponent on a blank object that lacks the component adds a blank one.</summary>
		internal static Component AddMissing(GameObject go, Type type)
		{
			Type concrete = Concrete(type);
			return concrete == null ? null : go.AddComponent(concrete);
		}

		static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; IsGameType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) list.Add(f);
			fieldCache[type] = list;
			return list;
		}

		internal static void Fill(Component c)
		{
			if (c is SpriteRenderer sr)
			{
				if (sr.sprite == null) sr.sprite = Sprite.Blank(c.gameObject.name);
				return;
			}
			Type type = c.GetType();
			if (!IsGameType(type) || path.Count >= MaxDepth || path.Contains(type)) return;
			path.Add(type);
			filling++;
			foreach (FieldInfo f in SerializedFields(type))
			{
				object value = MakeField(f.FieldType, f.Name, c.gameObject, f.GetValue(c));
				if (value != null) f.SetValue(c, value);
			}
			filling--;
			path.RemoveAt(path.Count - 1);
		}

		/// <summary>Awake for the behaviours whose activation waited for the fill (or a clone) to finish.</summary>
		internal static void ActivateDeferred()
		{
			while (deferred.Count > 0)
			{
				MonoBehaviour[] batch = deferred.ToArray();
				deferred.Clear();
				foreach (MonoBehaviour mb in batch) Engine.Activate(mb);
			}
		}

		static bool Supported(Type t)
		{
			return t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(GameObject) || t == typeof(Transform) || Concrete(t) != null;
		}

		/// <summary>A value for a null field (or an empty array), or null to leave the field as it is.</summary>
		static object MakeField(Type ft, string name, GameObject owner, object current)
		{
			if (ft.IsArray)
			{
				Type et = ft.GetElementType();
				if (!Supported(et) || (current != null && ((Array)current).Length > 0)) return null;
				Array arr = Array.CreateInstance(et, ArrayLength);
				for (int i = 0; i < ArrayLength; i++) arr.SetValue(MakeOne(et, name + "[" + i + "]", owner), i);
				return arr;
			}
			if (current is Object o ? !Object.IsNull(o) : current != null) return null;
			return Supported(ft) ? MakeOne(ft, name, owner) : null;
		}

		static object MakeOne(Type t, string name, GameObject owner)
		{
			if (t == typeof(Sprite)) return Sprite.Blank(name);
			if (t == typeof(AudioClip)) return AudioClip.Blank(name);
			if (t == typeof(GameObject))
			{
				GameObject child = NewChild(owner, name);
				child.AddComponent(typeof(SpriteRenderer));
				return child;
			}
			if (t == typeof(Transform)) return NewChild(owner, name).transform;
			if (IsGameType(t))
			{
				// A field of a game type that the object or one of its parents already carries points at
				// that one (a back reference, as in the prefab), instead of making a new child.
				for (Transform p = owner.transform; p != null; p = p.parentInternal)
				{
					Component existing = p.gameObject.FindComponent(t);
					if (existing != null) return existing;
				}
			}
			return NewChild(owner, name).AddComponent(Concrete(t));
		}

		static GameObject NewChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, true, parent.isAsset);
			child.transform.AttachSilently(parent.transform);
			return child;
		}
	}
}
