// Stand-in for the SmartBeat crash reporter (SmartBeat.SmartBeat): keeps whether it is on and logs it.
using UnityEngine;

namespace SmartBeat
{
	public static class SmartBeat
	{
		public static bool IsEnabled { get; private set; } = true;

		public static void enable() { IsEnabled = true; Debug.Log("SmartBeat: enabled"); }
		public static void disable() { IsEnabled = false; Debug.Log("SmartBeat: disabled"); }

		// For tests: on again, as at start-up.
		public static void Reset() { IsEnabled = true; }
	}
}
