// Stand-in for the ControlFreak2 touch-input asset: it answers from the axes and keys that the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input
	{
		public static Dictionary<string, float> axes = new();
		public static HashSet<KeyCode> keys = new();
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}
}
