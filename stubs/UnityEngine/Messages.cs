// Stand-in for the Unity engine (UnityEngine): finding and calling Unity messages, Invoke targets and SendMessage receivers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Methods are found by name on the most derived type that declares one, walking up the base types,
	/// at any access level (so a private Awake hiding a public base Awake is the one called).
	/// </summary>
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>wantParams: 0 = no parameter, 1 = one parameter, -1 = prefer none, else one.</summary>
		internal static MethodInfo Find(Type type, string name, int wantParams)
		{
			var key = (type, name, wantParams);
			MethodInfo found;
			lock (cache)
				if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && none == null) none = m;
					else if (n == 1 && one == null) one = m;
				}
				if (wantParams == 0) found = none;
				else if (wantParams == 1) found = one ?? none;
				else found = none ?? one;
				if (found != null) break;
			}
			lock (cache) cache[key] = found;
			return found;
		}

		static bool Call(Object target, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(target, args);
				return true;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return false;
		}

		/// <summary>Calls a Unity message (Awake, Start, Update, ...) if the behaviour has it.</summary>
		internal static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			if (m != null) Call(mb, m, null);
		}

		/// <summary>Calls a Unity message that takes one value (OnApplicationPause(bool), OnLevelWasLoaded(int)); a parameterless one is called without it.</summary>
		internal static void CallLifecycle(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, 1);
			if (m == null) return;
			ParameterInfo[] ps = m.GetParameters();
			Call(mb, m, ps.Length == 0 ? null : new object[] { ConvertArg(arg, ps[0].ParameterType) });
		}

		internal static void CallInvoke(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			Call(mb, m, null);
		}

		/// <summary>SendMessage to every MonoBehaviour of the object; true when one had the method.</summary>
		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool found = false;
			if (!Object.IsNull(go) && name != null)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					MethodInfo m = Find(mb.GetType(), name, hasValue ? 1 : -1);
					if (m == null) continue;
					found = true;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = null;
					if (ps.Length == 1) args = new object[] { ConvertArg(value, ps[0].ParameterType) };
					Call(mb, m, args);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return found;
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value != null ? 1 : -1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				return (IEnumerator)m.Invoke(mb, ps.Length == 1 ? new object[] { ConvertArg(value, ps[0].ParameterType) } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		/// <summary>The value as the parameter's type: int, float, string, bool and enums are converted as needed.</summary>
		internal static object ConvertArg(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			try
			{
				if (type.IsEnum)
				{
					if (value is string s) return Enum.Parse(type, s, true);
					return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
				}
				if (type == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
				if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
					return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (Exception) { }
			return value;
		}
	}
}
