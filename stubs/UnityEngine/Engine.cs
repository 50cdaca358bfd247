// Stand-in for the Unity engine (UnityEngine): Engine, the one non-Unity class: frames, lifecycle, scenes, input and reset for the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Step(dt) runs one frame: time, pending destroys, Starts, Updates, due Invokes, coroutines, destroys, then a pending scene load.</summary>
	public static class Engine
	{
		/// <summary>Scene builders by scene name, run by Application.LoadLevel.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Every line written by Debug.Log/LogWarning/LogError/LogException.</summary>
		public static List<string> log = new List<string>();

		public const float FrameTime = 1f / 30f;
		const double TimeEpsilon = 1e-4;

		internal static double currentTime;
		internal static float currentDelta;
		internal static int frameCount;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static string pendingLoad;

		sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public bool cancelled;
		}

		// ================= frames =================

		public static void Step(float dt)
		{
			frameCount++;
			currentDelta = dt;
			currentTime += dt;
			Input.BeginFrame();

			FlushDestroys();
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Runs(mb)) Messages.CallLifecycle(mb, "Update");
			RunInvokes();
			RunRoutines();
			FlushDestroys();

			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadSceneNow(name);
			}
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(e => e.cancelled);
			routines.RemoveAll(r => r.done);
			Input.EndFrame();
		}

		/// <summary>Runs frames of 1/30 s for that many seconds (at least one frame when seconds &gt; 0).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max((int)Math.Round(seconds / FrameTime), seconds > 0 ? 1 : 0);
			for (int i = 0; i < frames; i++) Step(FrameTime);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		/// <summary>Start for each behaviour before its first Update; those that come up during a Start get theirs in the same frame.</summary>
		static void RunStarts()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !Runs(mb)) continue;
					mb.started = true;
					any = true;
					Messages.CallLifecycle(mb, "Start");
				}
			}
		}

		// ================= objects and lifecycle =================

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void RegisterBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

		/// <summary>Live scene GameObjects (roots and children), in creation order; objects with HideFlags.HideInHierarchy (and their children) are left out.</summary>
		public static List<GameObject> AllObjects()
		{
			return LiveObjects().FindAll(go => {
				for (Transform t = go.transform; t != null; t = t.parentInternal)
					if (t.gameObject.hideFlags == HideFlags.HideInHierarchy) return false;
				return true;
			});
		}

		internal static List<GameObject> LiveObjects()
		{
			return objects.FindAll(go => !go.destroyed && !go.isAsset);
		}

		/// <summary>Components (or GameObjects) of that type on live, active scene objects.</summary>
		internal static List<Object> FindLive(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
				if (firstOnly && found.Count > 0) break;
			}
			return found;
		}

		/// <summary>The object and all its descendants, parents before children.</summary>
		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			foreach (Transform c in root.transform.children.ToArray()) list.AddRange(Subtree(c.gameObject));
			return list;
		}

		internal static Component AddComponentTo(GameObject go, Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type concrete = Blanks.Concrete(rc.m_Type0);
				if (concrete != null && go.FindComponent(rc.m_Type0) == null) go.AddComponent(concrete);
			}

			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);

			if (go.blank) Blanks.Fill(c);
			// While a blank fill or a clone is being built, Awake waits until it is done.
			bool busy = Blanks.filling > 0 || Cloner.building > 0;
			if (mb != null && go.activeInHierarchy)
			{
				if (busy) Blanks.deferred.Add(mb);
				else Activate(mb);
			}
			if (!busy) Blanks.ActivateDeferred();
			return c;
		}

		/// <summary>Awake, once, when the behaviour is active in the hierarchy.</summary>
		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Messages.CallLifecycle(mb, "Awake");
		}

		internal static List<KeyValuePair<GameObject, bool>> SnapshotActivation(GameObject root)
		{
			return Subtree(root).ConvertAll(go => new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
		}

		/// <summary>Awake for the objects that became active; the coroutines of those that became inactive stop.</summary>
		internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> entry in before)
			{
				bool now = entry.Key.activeInHierarchy;
				if (now == entry.Value) continue;
				foreach (Component c in entry.Key.components.ToArray())
				{
					if (!(c is MonoBehaviour mb)) continue;
					if (now) Activate(mb);
					else StopRoutines(mb);
				}
			}
		}

		// ================= destruction =================

		internal static void DestroyLater(Object obj)
		{
			if (!Object.IsNull(obj) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken) Messages.CallLifecycle(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>OnDestroy for the whole hierarchy, then it is gone (its Invokes and coroutines with it).</summary>
		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> all = Subtree(root);
			foreach (GameObject go in all)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Messages.CallLifecycle(mb, "OnDestroy");
			foreach (GameObject go in all)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			root.transform.DetachSilently();
		}

		// ================= Invoke =================

		internal static void AddInvoke(MonoBehaviour target, string method, float time)
		{
			invokes.Add(new Invocation { target = target, method = method, due = currentTime + time });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			foreach (Invocation e in invokes)
				if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (Invocation e in invokes.ToArray())
			{
				if (e.cancelled || e.due > currentTime + TimeEpsilon) continue;
				e.cancelled = true;
				if (!e.target.destroyed) Messages.CallInvoke(e.target, e.method);
			}
		}

		// ================= coroutines =================

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in routines)
				if (ReferenceEquals(c.owner, owner)) c.Stop();
		}

		static void RunRoutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.Stop();
				else if (frameCount >= c.resumeFrame && currentTime >= c.resumeTime - TimeEpsilon) Advance(c);
			}
		}

		/// <summary>Runs the coroutine up to its next yield: null waits a frame, WaitForSeconds its time, a nested IEnumerator runs first.</summary>
		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					c.Stop();
					return;
				}
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.resumeFrame = frameCount + 1;
				c.resumeTime = top.Current is WaitForSeconds w ? currentTime + w.seconds : 0;
				return;
			}
			c.done = true;
		}

		// ================= scenes =================

		internal static void QueueLoad(string name) { pendingLoad = name; }

		/// <summary>Loads a scene at once: destroys every scene object not kept with DontDestroyOnLoad, then runs the builder.</summary>
		public static void LoadSceneNow(string name)
		{
			FlushDestroys();
			foreach (GameObject go in LiveObjects())
				if (!go.keepOnLoad && !go.destroyed && go.transform.parentInternal == null) DestroyGameObject(go);
			FlushDestroys();
			Application.loadedLevelName = name;
			int index = new List<string>(scenes.Keys).IndexOf(name);
			Action builder;
			if (scenes.TryGetValue(name, out builder))
			{
				try { builder(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to Engine.scenes");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Messages.CallLifecycle(mb, "OnLevelWasLoaded", index);
		}

		// ================= application events =================

		/// <summary>Sends OnApplicationPause(paused) to every live behaviour that has it.</summary>
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

		/// <summary>Sends OnApplicationQuit to every live behaviour that has it.</summary>
		public static void ApplicationQuit() { SendToAll("OnApplicationQuit", null); }

		static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.awoken) continue;
				if (arg == null) Messages.CallLifecycle(mb, message);
				else Messages.CallLifecycle(mb, message, arg);
			}
		}

		// ================= blanks and input =================

		/// <summary>A blank GameObject (active, in the scene): components added to it get their missing serialized fields filled.</summary>
		public static GameObject Blank(string name) { return new GameObject(name, true, false); }

		public static void MouseDown(Vector3 screenPosition) { Input.mouse = screenPosition; Input.held = Input.downPending = true; }
		public static void MouseMove(Vector3 screenPosition) { Input.mouse = screenPosition; }
		public static void MouseUp(Vector3 screenPosition) { Input.mouse = screenPosition; Input.held = false; Input.upPending = true; }
		public static void KeyDown(KeyCode key) { Input.keysPending.Add(key); }

		// ================= reset =================

		/// <summary>Destroys everything at once (no game messages) and clears all engine state, for the next test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			invokes.Clear();
			routines.Clear();
			pendingLoad = null;
			scenes.Clear();
			log.Clear();
			currentTime = 0;
			currentDelta = 0;
			frameCount = 0;
			Input.ResetState();
			Resources.ResetCache();
			PlayerPrefs.ResetCache();
			Social.Active = null;
			Random.InitState(Random.DefaultSeed);
			Renderer.ResetSortingLayers();
			Blanks.ResetState();
			Cloner.building = 0;
			Application.loadedLevelName = "";
		}
	}

	/// <summary>For the SDK stand-ins: a hidden object, kept across scenes, that runs what they queue on the next frame.</summary>
	internal sealed class Runner : MonoBehaviour
	{
		readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		/// <summary>Queues the action on the runner, made when there is none (or it was destroyed).</summary>
		internal static void Later(ref Runner runner, string name, Action action)
		{
			if (runner == null)
			{
				GameObject go = new GameObject(name);
				go.hideFlags = HideFlags.HideInHierarchy;
				DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			runner.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		/// <summary>Drops the runner with what it still had to do.</summary>
		internal static void Drop(ref Runner runner)
		{
			if (runner != null) Destroy(runner.gameObject);
			runner = null;
		}

		/// <summary>First 12 hex digits of the SHA-256 of the text: the ids the stand-ins make for this device or player.</summary>
		internal static string Hash(string text) { return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text ?? ""))).Substring(0, 12); }

		void Update()
		{
			// Only what was queued before this frame began; answers may queue more for the next one.
			List<KeyValuePair<int, Action>> due = queue.FindAll(kv => kv.Key < Time.frameCount);
			queue.RemoveAll(kv => kv.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> kv in due)
			{
				try { kv.Value(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
