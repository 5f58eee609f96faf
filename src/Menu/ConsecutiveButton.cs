/*
 * A button whose enabled state is the inverse of a covering panel's visibility, and which shows a
 * repeat count through a localized format string.
 */
using UnityEngine;
using VELBEVEX.Text;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class ConsecutiveButton : CommonButton
	{
		/// <summary>
		/// ボタン選択できない状態を示すパネル
		/// </summary>
		[SerializeField] private Image disablePanel;
		[SerializeField] private Text numText;

		public override bool Enable
		{
			get { return !disablePanel.isActiveAndEnabled; }
			set { disablePanel.gameObject.SetActive(!value); }
		}

		public void SetNumText(int no)
		{
			numText.text = string.Format(TextManager.Get(VELBEVEX.Text.Sally.SallyRepeatDescription), no);
		}
	}
}
