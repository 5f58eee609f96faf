// Stand-in for DOTween's Color2 (DG.Tweening): a pair of colours, e.g. a line's start and end colour.
using UnityEngine;

namespace DG.Tweening
{
	public struct Color2
	{
		public Color ca;
		public Color cb;

		public Color2(Color ca, Color cb)
		{
			this.ca = ca;
			this.cb = cb;
		}
	}
}
