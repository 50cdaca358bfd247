// Stand-in for the Unity engine (UnityEngine): renderers, sprites, cameras, canvas, animator, audio and screen, with blank art.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Renderer : Component
	{
		static readonly List<string> layerNames = new List<string> { "Default" };

		internal static void ResetSortingLayers() { layerNames.RemoveRange(1, layerNames.Count - 1); }

		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }

		/// <summary>Each layer name gets an id of its own ("Default" is 0).</summary>
		public string sortingLayerName
		{
			get { return sortingLayerID < layerNames.Count ? layerNames[sortingLayerID] : "Layer" + sortingLayerID; }
			set
			{
				if (!layerNames.Contains(value ?? "Default")) layerNames.Add(value);
				sortingLayerID = layerNames.IndexOf(value ?? "Default");
			}
		}

		/// <summary>World bounds: centred on the transform, zero size unless the renderer has a sprite.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		/// <summary>The sprite's size scaled by lossyScale, around the transform's position.</summary>
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
			}
		}
	}

	/// <summary>A sprite without pixels, 1x1 world units.</summary>
	public sealed class Sprite : Object
	{
		public static Sprite Blank(string name) { return new Sprite { name = name }; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); } }
	}

	public sealed class AudioClip : Object
	{
		public static AudioClip Blank(string name) { return new AudioClip { name = name }; }
	}

	/// <summary>Plays nothing.</summary>
	public sealed class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { }
	}

	/// <summary>Keeps its parameters; no animation runs.</summary>
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	/// <summary>
	/// Orthographic camera around its transform's position: the screen (origin bottom-left, Screen.width x
	/// Screen.height pixels) shows 2*orthographicSize world units vertically; z is passed through.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The first enabled camera tagged MainCamera on an active object, else the first live camera; null if none.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Engine.FindLive(typeof(Camera), false))
				{
					if (c.enabled && c.tag == "MainCamera") return c;
					first = first ?? c;
				}
				return first;
			}
		}

		float Height { get { return orthographicSize * 2f; } }
		float Width { get { return Height * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * Width, c.y + (p.y / Screen.height - 0.5f) * Height, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / Width + 0.5f) * Screen.width, ((p.y - c.y) / Height + 0.5f) * Screen.height, p.z);
		}
	}

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	/// <summary>A 640x1136 portrait phone screen.</summary>
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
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
