// Stand-in for the engine's LayerMask (UnityEngine): layer names to numbers. The built-in layers keep their
// numbers; a name the project's settings would define gets the next free user layer (8 and up) on first use.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_Names.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_Names.Count >= 32) return -1;
			s_Names.Add(layerName);
			return s_Names.Count - 1;
		}
	}
}
