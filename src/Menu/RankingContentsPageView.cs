/*
 * Exposes the serialized scroll rect used by a ranking page.
 */
namespace Marine.Menu
{
	using UnityEngine;
	using UnityEngine.UI;

	public class RankingContentsPageView : MonoBehaviour
	{
		[SerializeField]
		private ScrollRect scroll;

		public ScrollRect Scroll { get { return scroll; } }
	}
}
