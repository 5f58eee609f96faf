/*
 * Displays an enemy rank by indexing both sprite arrays with the same number, and formats a
 * win-point count into localized text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP.Confirm
{
	public class PvPPEnemyRankView : MonoBehaviour
	{
		[SerializeField]
		private Image backgroundImage;

		[SerializeField]
		private Image rankMark;

		[SerializeField]
		private Sprite[] bgSprite;

		[SerializeField]
		private Sprite[] rankSprite;

		[SerializeField]
		private Text winPoint;

		public void SetRank(int no)
		{
			// The rank number is used directly as an array index.
			backgroundImage.sprite = bgSprite[no];
			rankMark.sprite = rankSprite[no];
		}

		public void SetPoint(int no)
		{
			winPoint.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.WinPoint), no);
		}
	}
}
