// Stand-in for the engine's Outline effect (UnityEngine.UI): a Shadow drawn four times, at the four diagonal
// offsets of effectDistance.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Outline : Shadow
	{
		protected override void AddCopies(List<UIVertex> source, List<UIVertex> output)
		{
			var d = effectDistance;
			ApplyShadow(source, output, effectColor, d.x, d.y);
			ApplyShadow(source, output, effectColor, d.x, -d.y);
			ApplyShadow(source, output, effectColor, -d.x, d.y);
			ApplyShadow(source, output, effectColor, -d.x, -d.y);
		}
	}
}
