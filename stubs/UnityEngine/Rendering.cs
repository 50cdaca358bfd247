// Stand-in for the Unity engine (UnityEngine): renderers, sprites, cameras, canvas, animator, audio and screen, with blank art.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { if (!IsNull(source)) { color = source.color; name = source.name; } }
	}

	public abstract class Renderer : Component
	{
		static readonly Dictionary<string, int> layerIds = new Dictionary<string, int>();
		static readonly Dictionary<int, string> layerNames = new Dictionary<int, string>();

		internal static void ResetSortingLayers()
		{
			layerIds.Clear();
			layerNames.Clear();
		}

		internal static int LayerId(string name)
		{
			name = name ?? "Default";
			if (name == "Default") return 0;
			int id;
			if (!layerIds.TryGetValue(name, out id))
			{
				id = layerIds.Count + 1;
				layerIds[name] = id;
				layerNames[id] = name;
			}
			return id;
		}

		bool _enabled = true;
		int _sortingLayerID;
		Material _material;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isVisible { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }

		/// <summary>Each layer name gets an id of its own ("Default" is 0).</summary>
		public string sortingLayerName
		{
			get
			{
				string n;
				return _sortingLayerID == 0 ? "Default" : layerNames.TryGetValue(_sortingLayerID, out n) ? n : "Layer" + _sortingLayerID;
			}
			set { _sortingLayerID = LayerId(value); }
		}
		public int sortingLayerID { get { return _sortingLayerID; } set { _sortingLayerID = value; } }

		public Material material
		{
			get { if (IsNull(_material)) _material = new Material { name = name }; return _material; }
			set { _material = value; }
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }

		/// <summary>World bounds: centred on the transform, zero size unless the renderer has a sprite.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }

		/// <summary>The sprite's bounds scaled by lossyScale, around the transform's position.</summary>
		public override Bounds bounds
		{
			get
			{
				if (IsNull(sprite)) return base.bounds;
				Vector3 s = transform.lossyScale;
				Bounds b = sprite.bounds;
				Vector3 size = Vector3.Scale(b.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.position + Vector3.Scale(b.center, s), size);
			}
		}
	}

	/// <summary>A sprite without pixels: 1x1 world units (100x100 pixels at 100 pixels per unit) unless told otherwise.</summary>
	public sealed class Sprite : Object
	{
		Vector2 sizeUnits = Vector2.one;

		public static Sprite Blank(string name) { return Blank(name, 1f, 1f); }
		public static Sprite Blank(string name, float width, float height)
		{
			Sprite s = new Sprite();
			s.name = name ?? "";
			s.sizeUnits = new Vector2(width, height);
			return s;
		}

		public float pixelsPerUnit { get { return 100f; } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(sizeUnits.x, sizeUnits.y, 0f)); } }
		public Rect rect { get { return new Rect(0, 0, sizeUnits.x * pixelsPerUnit, sizeUnits.y * pixelsPerUnit); } }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get { return new Vector2(rect.width / 2f, rect.height / 2f); } }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public int channels { get { return 2; } }
		public int frequency { get { return 44100; } }
		public int samples { get { return (int)(length * frequency); } }

		public static AudioClip Blank(string name) { return Blank(name, 1f); }
		public static AudioClip Blank(string name, float length)
		{
			AudioClip c = new AudioClip();
			c.name = name ?? "";
			c.length = length;
			return c;
		}
	}

	/// <summary>Plays nothing; it keeps what it was asked to play (lastPlayed, playCount).</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public float time { get; set; }

		/// <summary>The last clip played (Play or PlayOneShot), for tests.</summary>
		public AudioClip lastPlayed { get; private set; }
		/// <summary>How many times something was played, for tests.</summary>
		public int playCount { get; private set; }

		public void Play() { isPlaying = !IsNull(clip); Played(clip); }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = !IsNull(clip); }
		public void PlayOneShot(AudioClip c) { Played(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { Played(c); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }

		void Played(AudioClip c)
		{
			if (IsNull(c)) return;
			lastPlayed = c;
			playCount++;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	/// <summary>Keeps its parameters; no animation runs. Tests can read them back (GetBool, GetInteger, lastPlayed, triggers).</summary>
	public sealed class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public readonly HashSet<string> triggers = new HashSet<string>();

		public float speed { get; set; } = 1f;
		/// <summary>The last state asked for with Play, for tests.</summary>
		public string lastPlayed { get; private set; }

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public bool IsTriggerSet(string name) { return triggers.Contains(name); }
		public void Play(string stateName) { lastPlayed = stateName; }
		public void Play(string stateName, int layer) { lastPlayed = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { lastPlayed = stateName; }
		public void Rebind() { parameters.Clear(); triggers.Clear(); }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>
	/// Orthographic camera around its transform's position: the screen (origin bottom-left, Screen.width x
	/// Screen.height pixels) shows 2*orthographicSize world units vertically; z is passed through.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float fieldOfView { get; set; } = 60f;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera tagged MainCamera on an active object, else the first live camera; null if none.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in Engine.FindLive(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public static Camera current { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Engine.FindLive(typeof(Camera), false)) if (((Camera)o).enabled) list.Add((Camera)o);
				return list.ToArray();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2f, w = h * aspect;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2f, w = h * aspect;
			return new Vector3(((p.x - c.x) / w + 0.5f) * Screen.width, ((p.y - c.y) / h + 0.5f) * Screen.height, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	/// <summary>A 640x1136 portrait phone screen.</summary>
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static float dpi { get { return 326f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }
	}
}

namespace UnityEngine.UI
{
	/// <summary>A label: it keeps its text, alignment, font size and colour.</summary>
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public int fontSize { get; set; } = 14;
		public Color color { get; set; } = Color.white;
	}
}
