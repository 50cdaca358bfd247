// Stand-in for the Unity engine (UnityEngine): Engine, the one non-Unity class: frames, lifecycle, scenes, input and reset for the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Drives the stand-in engine. Step(dt) runs one frame: time, pending destroys, Starts, Updates,
	/// due Invokes, coroutines, LateUpdates, deferred destroys, then a pending scene load.
	/// </summary>
	public static class Engine
	{
		/// <summary>Scene builders by scene name, run by Application.LoadLevel.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Every line written by Debug.Log/LogWarning/LogError/LogException.</summary>
		public static List<string> log = new List<string>();
		/// <summary>Raised at the start of Reset, so other stand-ins can drop their own state (kept across resets).</summary>
		public static event Action resetting;

		public const float FrameTime = 1f / 30f;
		internal const double TimeEpsilon = 1e-4;

		internal static double currentTime;
		internal static float currentDelta;
		internal static int frameCount;
		internal static bool inFrame;
		internal static bool quitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static string pendingLoad;

		sealed class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
			public bool cancelled;
		}

		// ================= frames =================

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			if (inFrame) throw new InvalidOperationException("Engine.Step called inside a frame");
			inFrame = true;
			try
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
				RunTimedDestroys();
				RunRoutines();

				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && Runs(mb)) Messages.CallLifecycle(mb, "LateUpdate");

				FlushDestroys();
				if (pendingLoad != null)
				{
					string name = pendingLoad;
					pendingLoad = null;
					LoadSceneNow(name);
				}
				Compact();
			}
			finally
			{
				Input.EndFrame();
				inFrame = false;
			}
		}

		/// <summary>Runs frames of 1/30 s for that many seconds (at least one frame when seconds &gt; 0).</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			if (frames < 1 && seconds > 0) frames = 1;
			for (int i = 0; i < frames; i++) Step(FrameTime);
		}

		/// <summary>Runs frames until the condition holds or maxSeconds have passed; true when it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			double end = currentTime + maxSeconds;
			while (!condition())
			{
				if (currentTime >= end - TimeEpsilon) return false;
				Step(FrameTime);
			}
			return true;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !Runs(mb)) continue;
					mb.started = true;
					any = true;
					Messages.CallLifecycle(mb, "Start");
				}
				if (!any) break;
			}
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(e => e.cancelled);
			routines.RemoveAll(r => r.done);
		}

		// ================= objects and lifecycle =================

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void RegisterBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

		/// <summary>Live scene GameObjects (roots and children), in creation order; objects with HideFlags.HideInHierarchy (and their children) are left out.</summary>
		public static List<GameObject> AllObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.destroyed && !go.isAsset && !Hidden(go)) list.Add(go);
			return list;
		}

		static bool Hidden(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parentInternal)
				if ((t.gameObject.hideFlags & HideFlags.HideInHierarchy) != 0) return true;
			return false;
		}

		/// <summary>Live scene root GameObjects, in creation order.</summary>
		public static List<GameObject> Roots()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.destroyed && !go.isAsset && go.transform.parentInternal == null) list.Add(go);
			return list;
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.destroyed && !go.isAsset) list.Add(go);
			return list;
		}

		/// <summary>Components (or GameObjects) of that type on live, active scene objects.</summary>
		internal static List<Object> FindLive(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			if (type == null) return found;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.isAsset || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { found.Add(go); if (firstOnly) return found; continue; }
				foreach (Component c in go.components)
				{
					if (c.destroyed || !type.IsInstanceOfType(c)) continue;
					found.Add(c);
					if (firstOnly) return found;
				}
			}
			return found;
		}

		/// <summary>The object and all its descendants, parents before children.</summary>
		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(root.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children.ToArray()) AddSubtree(c, list);
		}

		internal static Component AddComponentTo(GameObject go, Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (req == null || go.FindComponent(req) != null) continue;
					Type concrete = Blanks.Concrete(req);
					if (concrete != null) go.AddComponent(concrete);
				}

			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (System.Reflection.TargetInvocationException e) { throw e.InnerException ?? e; }
			c.Attach(go);
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);

			if (go.blank) Blanks.Fill(c);
			if (mb != null && go.activeInHierarchy)
			{
				if (Blanks.filling > 0 || Cloner.building > 0) Blanks.deferred.Add(mb);
				else
				{
					Activate(mb);
					Blanks.ActivateDeferred();
				}
			}
			else if (Blanks.filling == 0 && Cloner.building == 0) Blanks.ActivateDeferred();
			return c;
		}

		/// <summary>Awake (once) and OnEnable when the behaviour is active in the hierarchy.</summary>
		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.CallLifecycle(mb, "Awake");
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.enabled && !mb.enableSent)
			{
				mb.enableSent = true;
				Messages.CallLifecycle(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.enableSent)
			{
				mb.enableSent = false;
				Messages.CallLifecycle(mb, "OnDisable");
			}
			StopRoutines(mb, null, null);
		}

		internal static void BehaviourEnabledChanged(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled && !mb.enableSent)
			{
				mb.enableSent = true;
				Messages.CallLifecycle(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.enableSent)
			{
				mb.enableSent = false;
				Messages.CallLifecycle(mb, "OnDisable");
			}
		}

		internal static List<KeyValuePair<GameObject, bool>> SnapshotActivation(GameObject root)
		{
			List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
			foreach (GameObject go in Subtree(root)) list.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
			return list;
		}

		/// <summary>Sends Awake/OnEnable or OnDisable to the objects whose activeInHierarchy changed.</summary>
		internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> entry in before)
			{
				GameObject go = entry.Key;
				if (go.destroyed) continue;
				bool now = go.activeInHierarchy;
				if (now == entry.Value) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (now) Activate(mb); else Deactivate(mb);
				}
			}
		}

		// ================= destruction =================

		internal static void DestroyLater(Object obj, float delay)
		{
			if (Object.IsNull(obj)) return;
			if (delay > 0f) timedDestroy.Add(new KeyValuePair<Object, double>(obj, currentTime + delay));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void FlushDestroys()
		{
			for (int guard = 0; guard < 100 && pendingDestroy.Count > 0; guard++)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		static void RunTimedDestroys()
		{
			for (int i = 0; i < timedDestroy.Count; i++)
			{
				if (timedDestroy[i].Value > currentTime + TimeEpsilon) continue;
				DestroyLater(timedDestroy[i].Key, 0f);
				timedDestroy.RemoveAt(i--);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go) DestroyGameObject(go, true);
			else if (obj is Transform t)
				Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c) DestroyComponent(c, true);
			else obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject root, bool sendMessages)
		{
			List<GameObject> all = Subtree(root);
			if (sendMessages)
			{
				foreach (GameObject go in all)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed && mb.enableSent)
						{
							mb.enableSent = false;
							Messages.CallLifecycle(mb, "OnDisable");
						}
				foreach (GameObject go in all)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && !mb.destroySent)
						{
							mb.destroySent = true;
							Messages.CallLifecycle(mb, "OnDestroy");
						}
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			root.transform.DetachSilently();
			foreach (GameObject go in all) StopAll(go);
		}

		static void DestroyComponent(Component c, bool sendMessages)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && sendMessages)
			{
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Messages.CallLifecycle(mb, "OnDisable");
				}
				if (mb.awoken && !mb.destroySent)
				{
					mb.destroySent = true;
					Messages.CallLifecycle(mb, "OnDestroy");
				}
			}
			c.destroyed = true;
			if (c.gameObject != null) c.gameObject.components.Remove(c);
			if (mb != null) StopRoutines(mb, null, null);
		}

		static void StopAll(GameObject go)
		{
			foreach (Coroutine r in routines)
				if (!r.done && ReferenceEquals(r.owner.gameObject, go)) r.Stop();
			foreach (InvokeEntry e in invokes)
				if (ReferenceEquals(e.target.gameObject, go)) e.cancelled = true;
		}

		// ================= Invoke =================

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			if (time < 0f) time = 0f;
			invokes.Add(new InvokeEntry { target = target, method = method, due = currentTime + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			foreach (InvokeEntry e in invokes)
				if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			foreach (InvokeEntry e in invokes)
				if (!e.cancelled && ReferenceEquals(e.target, target) && (method == null || e.method == method)) return true;
			return false;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (e.target.destroyed) { e.cancelled = true; continue; }
				if (e.due > currentTime + TimeEpsilon) continue;
				if (e.repeat > 0f) e.due += Math.Max(e.repeat, 1e-3);
				else e.cancelled = true;
				Messages.CallInvoke(e.target, e.method);
			}
		}

		// ================= coroutines =================

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			foreach (Coroutine c in routines)
			{
				if (c.done || !ReferenceEquals(c.owner, owner)) continue;
				if (routine != null && !ReferenceEquals(c.routine, routine)) continue;
				if (methodName != null && c.methodName != methodName) continue;
				c.Stop();
			}
		}

		static void RunRoutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
				if (frameCount < c.resumeFrame || currentTime < c.resumeTime - TimeEpsilon) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				c.waitFor = null;
				Advance(c);
			}
		}

		/// <summary>Marks the coroutine done and resumes at once the coroutines that were waiting for it.</summary>
		static void Finish(Coroutine c)
		{
			c.done = true;
			foreach (Coroutine w in routines.ToArray())
			{
				if (w.done || !ReferenceEquals(w.waitFor, c)) continue;
				w.waitFor = null;
				if (w.owner.destroyed || !w.owner.gameObject.activeInHierarchy) { w.Stop(); continue; }
				Advance(w);
			}
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { Finish(c); return; }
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
				if (!more)
				{
					if (c.stack.Count > 0 && ReferenceEquals(c.stack.Peek(), top)) c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				c.resumeFrame = frameCount + 1;
				c.resumeTime = 0;
				if (y is WaitForSeconds w) { c.resumeTime = currentTime + w.seconds; return; }
				if (y is Coroutine other)
				{
					if (other.done || ReferenceEquals(other, c)) continue;
					c.waitFor = other;
					return;
				}
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				return;
			}
		}

		// ================= scenes =================

		internal static void QueueLoad(string name)
		{
			pendingLoad = name;
		}

		/// <summary>Loads a scene at once: destroys every scene object not kept with DontDestroyOnLoad, then runs the builder.</summary>
		public static void LoadSceneNow(string name)
		{
			FlushDestroys();
			foreach (GameObject go in Roots())
				if (!go.keepOnLoad && !go.destroyed) DestroyGameObject(go, true);
			FlushDestroys();
			Application.loadedLevelName = name;
			int index = 0, found = -1;
			foreach (string key in scenes.Keys) { if (key == name) found = index; index++; }
			Application.loadedLevel = found;
			Action builder;
			if (scenes.TryGetValue(name ?? "", out builder) && builder != null)
			{
				try { builder(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to Engine.scenes");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy)
					Messages.CallLifecycle(mb, "OnLevelWasLoaded", found);
		}

		/// <summary>The scene load queued by Application.LoadLevel, if any (carried out at the end of the frame).</summary>
		public static string pendingScene { get { return pendingLoad; } }

		// ================= application events =================

		/// <summary>Sends OnApplicationPause(paused) to every live behaviour that has it.</summary>
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

		/// <summary>Sends OnApplicationFocus(focused) to every live behaviour that has it.</summary>
		public static void ApplicationFocus(bool focused) { SendToAll("OnApplicationFocus", focused); }

		/// <summary>Sends OnApplicationQuit to every live behaviour that has it; quitRequested becomes true.</summary>
		public static void ApplicationQuit()
		{
			quitRequested = true;
			SendToAll("OnApplicationQuit", null);
		}

		/// <summary>True once Application.Quit or ApplicationQuit was called.</summary>
		public static bool hasQuit { get { return quitRequested; } }

		static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.awoken || mb.gameObject.isAsset) continue;
				if (arg == null) Messages.CallLifecycle(mb, message);
				else Messages.CallLifecycle(mb, message, arg);
			}
		}

		// ================= blanks =================

		/// <summary>A blank GameObject (active, in the scene): components added to it get their missing serialized fields filled.</summary>
		public static GameObject Blank(string name) { return new GameObject(name, true, false); }

		/// <summary>Whether the object stands for missing art (made by Blank, Resources.Load or blank filling).</summary>
		public static bool IsBlank(GameObject go) { return !Object.IsNull(go) && go.blank; }

		// ================= input =================

		public static void MouseDown(Vector3 screenPosition) { Input.FeedMouseDown(screenPosition); }
		public static void MouseMove(Vector3 screenPosition) { Input.FeedMouseMove(screenPosition); }
		public static void MouseUp(Vector3 screenPosition) { Input.FeedMouseUp(screenPosition); }
		public static void KeyDown(KeyCode key) { Input.FeedKeyDown(key); }

		// ================= reset =================

		/// <summary>Destroys everything at once (no game messages) and clears all engine state, for the next test.</summary>
		public static void Reset()
		{
			if (resetting != null)
			{
				try { resetting(); }
				catch (Exception e) { Console.Error.WriteLine("Engine.resetting: " + e); }
			}
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			timedDestroy.Clear();
			invokes.Clear();
			foreach (Coroutine c in routines) c.Stop();
			routines.Clear();
			pendingLoad = null;
			scenes.Clear();
			lock (log) log.Clear();
			currentTime = 0;
			currentDelta = 0;
			frameCount = 0;
			inFrame = false;
			quitRequested = false;
			Input.ResetState();
			Resources.ResetCache();
			PlayerPrefs.ResetCache();
			Social.ResetToDefault();
			Random.ResetToDefault();
			Renderer.ResetSortingLayers();
			Blanks.ResetState();
			Cloner.building = 0;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			Time.timeScale = 1f;
		}
	}
}
