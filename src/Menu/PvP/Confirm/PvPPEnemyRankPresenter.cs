/*
 * Forwards an enemy rank number to its view for display.
 */
using UnityEngine;

namespace Marine.Menu.PvP.Confirm
{
	public class PvPPEnemyRankPresenter : MonoBehaviour
	{
		[SerializeField]
		private PvPPEnemyRankView view;

		public void SetRank(int no)
		{
			view.SetRank(no);
		}
	}
}
