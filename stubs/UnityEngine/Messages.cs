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

		/// <summary>wantParams: 0 = no parameter, 1 = one parameter (else none), -1 = none (else one).</summary>
		static MethodInfo Find(Type type, string name, int wantParams)
		{
			MethodInfo found;
			if (cache.TryGetValue((type, name, wantParams), out found)) return found;
			for (Type t = type; found == null && t != typeof(object); t = t.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0) none = none ?? m;
					else if (n == 1) one = one ?? m;
				}
				found = wantParams == 0 ? none : wantParams == 1 ? one ?? none : none ?? one;
			}
			cache[(type, name, wantParams)] = found;
			return found;
		}

		/// <summary>Calls the method found (with the value when it takes one); false when there is none.</summary>
		static bool Call(MonoBehaviour mb, string name, int wantParams, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, wantParams);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try { m.Invoke(mb, ps.Length == 0 ? null : new object[] { ConvertArg(value, ps[0].ParameterType) }); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
			return true;
		}

		/// <summary>Calls a Unity message (Awake, Start, Update, ...) if the behaviour has it.</summary>
		internal static void CallLifecycle(MonoBehaviour mb, string name) { Call(mb, name, 0, null); }

		/// <summary>Calls a Unity message that takes one value (OnApplicationPause(bool), OnLevelWasLoaded(int)); a parameterless one is called without it.</summary>
		internal static void CallLifecycle(MonoBehaviour mb, string name, object arg) { Call(mb, name, 1, arg); }

		internal static void CallInvoke(MonoBehaviour mb, string name)
		{
			if (!Call(mb, name, 0, null)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
		}

		/// <summary>SendMessage to every MonoBehaviour of the object.</summary>
		internal static void Send(GameObject go, string name, object value, bool hasValue)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) found |= Call(mb, name, hasValue ? 1 : -1, value);
			if (!found) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>The value as the parameter's type: int, float, string, bool and enums are converted as needed.</summary>
		static object ConvertArg(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			try
			{
				if (type.IsEnum) return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
				if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (Exception) { }
			return value;
		}
	}
}
