// Stand-in for the Unity engine (UnityEngine): Input, fed by the host and tests through Engine.MouseDown/MouseMove/MouseUp/KeyDown.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>
	/// Mouse button 0 only (touches come as the mouse). "Down"/"Up" states and keys fed between frames
	/// hold for exactly the next Step; GetMouseButton stays true while the button is held.
	/// </summary>
	public static class Input
	{
		internal static bool held, downPending, upPending;
		static bool downNow, upNow;
		internal static Vector3 mouse;
		internal static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();

		internal static void BeginFrame()
		{
			downNow = downPending;
			upNow = upPending;
			downPending = upPending = false;
			keysNow.UnionWith(keysPending);
			keysPending.Clear();
		}

		internal static void EndFrame()
		{
			downNow = upNow = false;
			keysNow.Clear();
		}

		internal static void ResetState()
		{
			held = downPending = upPending = false;
			mouse = Vector3.zero;
			keysPending.Clear();
			EndFrame();
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && (held || downNow); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }
		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key); }
	}
}
