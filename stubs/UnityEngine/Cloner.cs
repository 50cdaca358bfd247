// Stand-in for the Unity engine (UnityEngine): Instantiate, cloning a whole hierarchy and pointing its inner references at the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Clones objects, components and their fields (those declared below the stubs' base classes, except
	/// delegates, readonly fields and non-serialized plain reference objects), the Transform locals,
	/// activeSelf, layer and tag. References to objects of the original hierarchy (also inside arrays and
	/// lists) are pointed at the clone's own. Awake runs after the whole clone is built.
	/// </summary>
	internal static class Cloner
	{
		internal static int building;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Clone(Object original)
		{
			GameObject srcGo = original is Component comp ? comp.gameObject : original as GameObject;
			if (ReferenceEquals(srcGo, null)) return original.CopyAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			building++;
			GameObject root = CloneTree(srcGo, map, sources);
			foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
			building--;
			root.name = srcGo.name + "(Clone)";
			root.transform.localPosition = srcGo.transform.position;

			if (building == 0)
			{
				foreach (GameObject go in Engine.Subtree(root))
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb) Engine.Activate(mb);
				Blanks.ActivateDeferred();
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject dst = new GameObject(src.name, src.blank, false);
			dst._activeSelf = src._activeSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localScale = src.transform.localScale;

			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(dst);
				dst.components.Add(copy);
				if (copy is MonoBehaviour mb) Engine.RegisterBehaviour(mb);
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map, sources).transform.AttachSilently(dst.transform);
			return dst;
		}

		static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			fieldCache[type] = list;
			return list;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				// Value-type and string fields are copied whether serialized or not, and Object
				// references, one-dimensional arrays and List<T> fields are copied without the
				// serialization check too; Unity's Instantiate copies only serialized fields and
				// leaves private non-serialized ones at their defaults. Only other reference
				// objects are copied just when public or marked SerializeField and not
				// NonSerialized.
				if (v == null || f.FieldType.IsValueType || v is string) f.SetValue(dst, v);
				else if (v is Object o) f.SetValue(dst, Remap(o, map));
				else if (v is Array arr && arr.Rank == 1)
				{
					Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
					for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
					f.SetValue(dst, copy);
				}
				else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
				{
					IList list = (IList)Activator.CreateInstance(v.GetType());
					foreach (object item in (IList)v) list.Add(Remap(item, map));
					f.SetValue(dst, list);
				}
				else if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(dst, v);
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object clone;
			return v is Object o && map.TryGetValue(o, out clone) ? clone : v;
		}
	}
}
