/*
 * Holds the monthly card's UI references and sets its text: the speech text, whether its area is
 * shown, and the month label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusMonthlyView : MonoBehaviour
	{
		[SerializeField]
		private Transform stampList;
		[SerializeField]
		private Transform nextStampList;
		[SerializeField]
		private LoginBonusTotal totalBonus;
		[SerializeField]
		private LoginBonusTotal nextTotalBonus;
		[SerializeField]
		private Text month;
		[SerializeField]
		private Text serif;
		[SerializeField]
		private GameObject serifArea;

		public Transform StampList { get { return stampList; } }
		public Transform NextStampList { get { return nextStampList; } }
		public LoginBonusTotal TotalBonus { get { return totalBonus; } }
		public LoginBonusTotal NextTotalBonus { get { return nextTotalBonus; } }

		public void SetSerif(string text)
		{
			this.serif.text = text;
		}

		public void ActiveSerif(bool isActive)
		{
			serifArea.SetActive(isActive);
		}

		public void SetMonth(int month)
		{
			// Writes the month number followed by a fixed suffix character, e.g. 4 gives "4月".
			this.month.text = string.Format("{0}月", month);
		}
	}
}
