/*
 * Holds the town background image and the canvas, which TownManager uses for the texture and the
 * sorting layer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Town
{
	public class TownView : MonoBehaviour
	{
		[SerializeField] private RawImage backGround;
		[SerializeField] private Canvas canvas;

		public RawImage BackGround
		{
			get { return backGround; }
		}

		public Canvas Canvas
		{
			get { return canvas; }
		}
	}
}
