// Stand-in for the Unity engine (UnityEngine): Input, fed by the host and tests through Engine.MouseDown/MouseMove/MouseUp/KeyDown.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	/// <summary>
	/// Mouse button 0 only (touches come as the mouse, touchCount stays 0). "Down"/"Up" states fed between
	/// frames hold for exactly the next Step; GetMouseButton stays true while the button is held.
	/// </summary>
	public static class Input
	{
		static bool held;
		static bool downPending, upPending, downNow, upNow;
		static Vector3 mouse;
		static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();

		internal static void FeedMouseDown(Vector3 p) { mouse = p; held = true; downPending = true; }
		internal static void FeedMouseMove(Vector3 p) { mouse = p; }
		internal static void FeedMouseUp(Vector3 p) { mouse = p; held = false; upPending = true; }
		internal static void FeedKeyDown(KeyCode key) { keysPending.Add(key); }

		internal static void BeginFrame()
		{
			downNow = downPending;
			upNow = upPending;
			downPending = upPending = false;
			keysNow.Clear();
			foreach (KeyCode k in keysPending) keysNow.Add(k);
			keysPending.Clear();
		}

		internal static void EndFrame()
		{
			downNow = upNow = false;
			keysNow.Clear();
		}

		internal static void ResetState()
		{
			held = downPending = upPending = downNow = upNow = false;
			mouse = Vector3.zero;
			keysPending.Clear();
			keysNow.Clear();
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && (held || downNow); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }

		public static bool GetKeyDown(KeyCode key)
		{
			if (key == KeyCode.Mouse0) return downNow;
			return keysNow.Contains(key);
		}
		public static bool GetKey(KeyCode key)
		{
			if (key == KeyCode.Mouse0) return held || downNow;
			return keysNow.Contains(key);
		}
		public static bool GetKeyUp(KeyCode key)
		{
			if (key == KeyCode.Mouse0) return upNow;
			return false;
		}
		public static bool anyKeyDown { get { return downNow || keysNow.Count > 0; } }
		public static bool anyKey { get { return held || downNow || keysNow.Count > 0; } }

		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "no touches in the stand-in: use the mouse"); }
		public static bool touchSupported { get { return false; } }
		public static bool multiTouchEnabled { get; set; }
		public static float GetAxis(string axisName) { return 0f; }
	}
}
