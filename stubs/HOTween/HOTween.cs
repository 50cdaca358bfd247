// Stand-in for the HOTween v1 tweening library: HOTween.To really tweens a field or property
// (Vector3, Vector2, Color, float, double, int) of its target, frame by frame, on a hidden runner.
// Every EaseType eases linearly.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins
{
	// The game imports this namespace; nothing in it is used.
	internal static class PluginsNamespace { }
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic, EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInBack, EaseOutBack, EaseInOutBack, EaseInBounce, EaseOutBounce, EaseInOutBounce,
		EaseInElastic, EaseOutElastic, EaseInOutElastic
	}

	public class TweenParms
	{
		internal class PropParm { public string name; public object endVal; public bool isRelative; }
		internal List<PropParm> props = new List<PropParm>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal TweenDelegate.TweenCallback onStart;
		internal TweenDelegate.TweenCallback onComplete;
		internal GameObject messageTarget;
		internal string messageName;
		internal object messageValue;
		internal SendMessageOptions messageOptions;

		public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }
		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new PropParm { name = p_propName, endVal = p_endVal, isRelative = p_isRelative });
			return this;
		}
		public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
		public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
		// -1 loops for ever.
		public TweenParms Loops(int p_loops) { loops = p_loops; return this; }
		public TweenParms OnStart(TweenDelegate.TweenCallback p_function) { onStart = p_function; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
		public TweenParms OnComplete(GameObject p_sendMessageTarget, string p_methodName, object p_value = null, SendMessageOptions p_options = SendMessageOptions.RequireReceiver)
		{
			messageTarget = p_sendMessageTarget; messageName = p_methodName; messageValue = p_value; messageOptions = p_options;
			return this;
		}
	}

	public class Tweener
	{
		internal class PropTween { public MemberInfo member; public Type type; public object start, end, endVal; public bool isRelative; }
		internal object target;
		internal float duration;
		internal TweenParms parms;
		internal List<PropTween> props = new List<PropTween>();
		internal float elapsed;
		internal bool started;
		internal int loopsDone;
		internal bool killed;
		internal int createdAt;
		public bool isComplete { get; internal set; }

		public void Kill() { killed = true; }
		public void Complete() { if (!isComplete && !killed) { Advance(float.MaxValue / 4); } }

		// True while the target is alive (a destroyed Unity object compares equal to null).
		internal bool TargetAlive()
		{
			if (target == null) return false;
			UnityEngine.Object unityObject = target as UnityEngine.Object;
			if ((object)unityObject != null) return unityObject != null;
			return true;
		}

		internal void Advance(float dt)
		{
			elapsed += dt;
			if (!started)
			{
				if (elapsed < parms.delay) return;
				elapsed -= parms.delay;
				started = true;
				ReadStarts();
				if (parms.onStart != null) parms.onStart();
				if (killed || !TargetAlive()) return;
			}
			float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
			Apply(t);
			if (t < 1f) return;
			loopsDone++;
			if (parms.loops < 0 || loopsDone < parms.loops)
			{
				elapsed = 0f;
				Apply(0f);
				return;
			}
			isComplete = true;
			if (parms.onComplete != null) parms.onComplete();
			if (parms.messageTarget != null && parms.messageName != null)
				parms.messageTarget.SendMessage(parms.messageName, parms.messageValue, parms.messageOptions);
		}

		void ReadStarts()
		{
			foreach (PropTween p in props)
			{
				p.start = Get(p);
				p.end = p.isRelative ? Add(p.start, Convert(p.endVal, p.type)) : Convert(p.endVal, p.type);
			}
		}

		void Apply(float t)
		{
			foreach (PropTween p in props) Set(p, Lerp(p.start, p.end, t, p.type));
		}

		object Get(PropTween p)
		{
			PropertyInfo pi = p.member as PropertyInfo;
			return pi != null ? pi.GetValue(target) : ((FieldInfo)p.member).GetValue(target);
		}

		void Set(PropTween p, object value)
		{
			PropertyInfo pi = p.member as PropertyInfo;
			if (pi != null) pi.SetValue(target, value); else ((FieldInfo)p.member).SetValue(target, value);
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type == typeof(Vector3) && value is Vector2) { Vector2 v = (Vector2)value; return new Vector3(v.x, v.y, 0f); }
			return System.Convert.ChangeType(value, type);
		}

		static object Add(object a, object b)
		{
			if (a is Vector3) { Vector3 x = (Vector3)a, y = (Vector3)b; return new Vector3(x.x + y.x, x.y + y.y, x.z + y.z); }
			if (a is Vector2) { Vector2 x = (Vector2)a, y = (Vector2)b; return new Vector2(x.x + y.x, x.y + y.y); }
			if (a is Color) { Color x = (Color)a, y = (Color)b; return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
			if (a is float) return (float)a + (float)b;
			if (a is double) return (double)a + (double)b;
			if (a is int) return (int)a + (int)b;
			if (a is long) return (long)a + (long)b;
			throw new NotSupportedException("HOTween: can't tween a " + a.GetType().Name);
		}

		static float L(float a, float b, float t) { return a + (b - a) * t; }

		static object Lerp(object a, object b, float t, Type type)
		{
			if (type == typeof(Vector3)) { Vector3 x = (Vector3)a, y = (Vector3)b; return new Vector3(L(x.x, y.x, t), L(x.y, y.y, t), L(x.z, y.z, t)); }
			if (type == typeof(Vector2)) { Vector2 x = (Vector2)a, y = (Vector2)b; return new Vector2(L(x.x, y.x, t), L(x.y, y.y, t)); }
			if (type == typeof(Color)) { Color x = (Color)a, y = (Color)b; return new Color(L(x.r, y.r, t), L(x.g, y.g, t), L(x.b, y.b, t), L(x.a, y.a, t)); }
			if (type == typeof(float)) return L((float)a, (float)b, t);
			if (type == typeof(double)) return (double)a + ((double)b - (double)a) * t;
			if (type == typeof(int)) return (int)Math.Round((int)a + ((int)b - (int)a) * (double)t, MidpointRounding.AwayFromZero);
			if (type == typeof(long)) return (long)Math.Round((long)a + ((long)b - (long)a) * (double)t, MidpointRounding.AwayFromZero);
			throw new NotSupportedException("HOTween: can't tween a " + type.Name);
		}
	}

	public static class HOTween
	{
		static HOTweenRunner runner;
		internal static List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			if (p_target == null) throw new ArgumentNullException("p_target");
			if (p_parms == null) p_parms = new TweenParms();
			Tweener tw = new Tweener { target = p_target, duration = p_duration, parms = p_parms, createdAt = Time.frameCount };
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (TweenParms.PropParm pp in p_parms.props)
			{
				MemberInfo member = null;
				Type type = null;
				for (Type t = p_target.GetType(); t != null && member == null; t = t.BaseType)
				{
					PropertyInfo pi = t.GetProperty(pp.name, flags | BindingFlags.DeclaredOnly);
					if (pi != null && pi.CanRead && pi.CanWrite) { member = pi; type = pi.PropertyType; break; }
					FieldInfo fi = t.GetField(pp.name, flags | BindingFlags.DeclaredOnly);
					if (fi != null) { member = fi; type = fi.FieldType; }
				}
				if (member == null)
				{
					Debug.LogWarning("HOTween: " + p_target.GetType().Name + " has no property or field named " + pp.name);
					continue;
				}
				tw.props.Add(new Tweener.PropTween { member = member, type = type, endVal = pp.endVal, isRelative = pp.isRelative });
			}
			tweens.Add(tw);
			if (runner == null)
			{
				GameObject go = new GameObject("HOTween");
				go.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<HOTweenRunner>();
			}
			return tw;
		}

		// Kills every tween of this target; returns how many.
		public static int Kill(object p_target)
		{
			int n = 0;
			foreach (Tweener tw in tweens) if (tw.target == p_target && !tw.killed) { tw.killed = true; n++; }
			return n;
		}

		public static int Kill()
		{
			int n = tweens.Count;
			foreach (Tweener tw in tweens) tw.killed = true;
			return n;
		}

		// Completes every tween of this target at once; returns how many.
		public static int Complete(object p_target)
		{
			int n = 0;
			foreach (Tweener tw in tweens.ToArray()) if (tw.target == p_target && !tw.killed && !tw.isComplete) { tw.Complete(); n++; }
			return n;
		}

		public static bool IsTweening(object p_target)
		{
			foreach (Tweener tw in tweens) if (tw.target == p_target && !tw.killed && !tw.isComplete) return true;
			return false;
		}

		internal static void Update(float dt)
		{
			foreach (Tweener tw in tweens.ToArray())
			{
				if (tw.killed || tw.isComplete) continue;
				if (!tw.TargetAlive()) { tw.killed = true; continue; }
				// A tween made during this frame begins moving on the next one.
				if (tw.createdAt >= Time.frameCount) continue;
				try { tw.Advance(dt); }
				catch (Exception e) { tw.killed = true; Debug.LogException(e); }
			}
			tweens.RemoveAll(tw => tw.killed || tw.isComplete);
		}

		// For tests: forgets every tween and the runner.
		public static void Reset()
		{
			tweens.Clear();
			if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
			runner = null;
		}
	}

	// The hidden object that moves the tweens on each frame.
	internal class HOTweenRunner : MonoBehaviour
	{
		void Update() { HOTween.Update(Time.deltaTime); }
	}
}
