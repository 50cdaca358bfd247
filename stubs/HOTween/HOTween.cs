// Stand-in for the HOTween v1 tweening library: HOTween.To really tweens a field or property
// (Vector3, Color, float, int) of its target, frame by frame, on a hidden runner.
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
	public enum EaseType { Linear, EaseInOutSine, EaseInExpo, EaseOutExpo }

	public class TweenParms
	{
		internal class PropParm { public string name; public object endVal; public bool isRelative; }
		internal List<PropParm> props = new List<PropParm>();
		internal float delay;
		internal TweenDelegate.TweenCallback onStart;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative = false)
		{
			props.Add(new PropParm { name = p_propName, endVal = p_endVal, isRelative = p_isRelative });
			return this;
		}
		public TweenParms Ease(EaseType p_easeType) { return this; }
		public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
		public TweenParms OnStart(TweenDelegate.TweenCallback p_function) { onStart = p_function; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
		// The SendMessage form: at the end the target gets the method called with the value.
		public TweenParms OnComplete(GameObject p_sendMessageTarget, string p_methodName, object p_value = null)
		{
			onComplete = () => p_sendMessageTarget.SendMessage(p_methodName, p_value);
			return this;
		}
	}

	public class Tweener
	{
		internal class PropTween { public MemberInfo member; public object start, end, endVal; public bool isRelative; }
		internal object target;
		internal float duration;
		internal TweenParms parms;
		internal List<PropTween> props = new List<PropTween>();
		internal float elapsed;
		internal bool started;
		internal bool done;
		internal int createdAt;

		// True while the target is alive (a destroyed Unity object compares equal to null).
		internal bool TargetAlive()
		{
			UnityEngine.Object unityObject = target as UnityEngine.Object;
			return (object)unityObject == null || unityObject != null;
		}

		internal void Advance(float dt)
		{
			elapsed += dt;
			if (!started)
			{
				if (elapsed < parms.delay) return;
				elapsed -= parms.delay;
				started = true;
				foreach (PropTween p in props)
				{
					p.start = p.member is PropertyInfo pi ? pi.GetValue(target) : ((FieldInfo)p.member).GetValue(target);
					object end = p.endVal is Vector2 v ? (Vector3)v : p.endVal is IConvertible ? Convert.ChangeType(p.endVal, p.start.GetType()) : p.endVal;
					p.end = p.isRelative ? Map(p.start, end, (a, b) => a + b) : end;
				}
				if (parms.onStart != null) parms.onStart();
				if (done || !TargetAlive()) return;
			}
			float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
			foreach (PropTween p in props)
			{
				object value = Map(p.start, p.end, (a, b) => a + (b - a) * t);
				if (p.member is PropertyInfo pi) pi.SetValue(target, value);
				else ((FieldInfo)p.member).SetValue(target, value);
			}
			if (t < 1f) return;
			done = true;
			if (parms.onComplete != null) parms.onComplete();
		}

		// f applied to each component of a and b (Vector3, Color, float; an int is rounded).
		static object Map(object a, object b, Func<float, float, float> f)
		{
			if (a is Vector3 x) { Vector3 y = (Vector3)b; return new Vector3(f(x.x, y.x), f(x.y, y.y), f(x.z, y.z)); }
			if (a is Color c) { Color d = (Color)b; return new Color(f(c.r, d.r), f(c.g, d.g), f(c.b, d.b), f(c.a, d.a)); }
			if (a is float n) return f(n, (float)b);
			if (a is int i) return (int)Math.Round(f(i, (int)b), MidpointRounding.AwayFromZero);
			throw new NotSupportedException("HOTween: can't tween a " + a.GetType().Name);
		}
	}

	public static class HOTween
	{
		static HOTweenRunner runner;
		static List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener tw = new Tweener { target = p_target, duration = p_duration, parms = p_parms, createdAt = Time.frameCount };
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (TweenParms.PropParm pp in p_parms.props)
			{
				MemberInfo member = null;
				for (Type t = p_target.GetType(); t != null && member == null; t = t.BaseType)
					member = (MemberInfo)t.GetProperty(pp.name, flags) ?? t.GetField(pp.name, flags);
				if (member == null) Debug.LogWarning("HOTween: " + p_target.GetType().Name + " has no property or field named " + pp.name);
				else tw.props.Add(new Tweener.PropTween { member = member, endVal = pp.endVal, isRelative = pp.isRelative });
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

		internal static void Update(float dt)
		{
			foreach (Tweener tw in tweens.ToArray())
			{
				if (tw.done) continue;
				if (!tw.TargetAlive()) { tw.done = true; continue; }
				// A tween made during this frame begins moving on the next one.
				if (tw.createdAt >= Time.frameCount) continue;
				try { tw.Advance(dt); }
				catch (Exception e) { tw.done = true; Debug.LogException(e); }
			}
			tweens.RemoveAll(tw => tw.done);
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
