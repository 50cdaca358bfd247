// Stand-in for the Unity engine (UnityEngine): Instantiate, cloning a whole hierarchy and pointing its inner references at the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Clones objects, components and their field values (every instance field declared below the stubs'
	/// base classes Object/Component/Behaviour/MonoBehaviour, except delegates, readonly fields and
	/// non-serialized plain reference objects), the Transform locals, activeSelf, layer and tag. References
	/// to objects of the original hierarchy (also inside arrays and lists) are pointed at the clone's own.
	/// The clone goes into the scene; Awake/OnEnable run after the whole clone is built.
	/// </summary>
	internal static class Cloner
	{
		internal static int building;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Clone(Object original, Transform parent, Vector3? position)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (ReferenceEquals(srcGo, null) && original is Component comp) srcGo = comp.gameObject;
			if (ReferenceEquals(srcGo, null)) return original.CopyAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			building++;
			try
			{
				root = CloneTree(srcGo, map, pairs);
				foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				building--;
			}
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform;
			if (!Object.IsNull(parent))
			{
				rt.AttachSilently(parent);
				rt.localPosition = srcGo.transform.localPosition;
			}
			else rt.localPosition = srcGo.transform.position;
			if (position.HasValue) rt.position = position.Value;

			if (building == 0)
			{
				foreach (GameObject go in Engine.Subtree(root))
				{
					if (go.destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb) Engine.Activate(mb);
				}
				Blanks.ActivateDeferred();
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, src.blank, false);
			dst.SetActiveSilently(src.activeSelf);
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localScale = src.transform.localScale;
			dst.transform.localRotation = src.transform.localRotation;

			foreach (Component c in src.components.ToArray())
			{
				if (c.destroyed || c is Transform) continue;
				Component copy;
				try { copy = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (TargetInvocationException e) { throw e.InnerException ?? e; }
				copy.Attach(dst);
				dst.components.Add(copy);
				if (copy is MonoBehaviour mb) Engine.RegisterBehaviour(mb);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children.ToArray())
			{
				if (child.gameObject.destroyed) continue;
				GameObject childCopy = CloneTree(child.gameObject, map, pairs);
				childCopy.transform.AttachSilently(dst.transform);
			}
			return dst;
		}

		static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list;
			lock (fieldCache)
				if (fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsLiteral || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					list.Add(f);
				}
			lock (fieldCache) fieldCache[type] = list;
			return list;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).SetEnabledSilently(sb.enabled);
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				Type ft = f.FieldType;
				if (v == null || ft.IsValueType || v is string) { f.SetValue(dst, v); continue; }
				if (v is Object o) { f.SetValue(dst, Remap(o, map)); continue; }
				if (v is Array arr && arr.Rank == 1)
				{
					Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
					for (int i = 0; i < arr.Length; i++) copy.SetValue(RemapAny(arr.GetValue(i), map), i);
					f.SetValue(dst, copy);
					continue;
				}
				Type vt = v.GetType();
				if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
				{
					IList list = (IList)Activator.CreateInstance(vt);
					foreach (object item in (IList)v) list.Add(RemapAny(item, map));
					f.SetValue(dst, list);
					continue;
				}
				bool serialized = (f.IsPublic || f.GetCustomAttribute(typeof(SerializeField)) != null) && !f.IsDefined(typeof(NonSerializedAttribute), false);
				if (serialized) f.SetValue(dst, v);
			}
		}

		static object RemapAny(object v, Dictionary<Object, Object> map)
		{
			return v is Object o ? Remap(o, map) : v;
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object clone;
			return map.TryGetValue(o, out clone) ? clone : o;
		}
	}
}
