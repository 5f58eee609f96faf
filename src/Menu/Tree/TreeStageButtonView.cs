/*
 * Draws a stage button's name, remaining-challenge text, focus outline and boss styling.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Tree
{
	public class TreeStageButtonView : MonoBehaviour
	{
		[SerializeField]
		private Text stageName;
		[SerializeField]
		private Text limitCountText;
		[SerializeField]
		private Image label;
		[SerializeField]
		private OutlineUV focusImage;
		[SerializeField]
		private Sprite[]	buttonSprite;
		[SerializeField]
		private Sprite		bossLabelSprite;
		[SerializeField]
		private Color		bossTextColor;

		public void SetData(string stageName, int limitCount, int limitMaxCount)
		{
			this.stageName.text		= stageName;

			// The localized format gets the remaining count as {0} and the maximum as {1}, for
			// example 2 and 3.
			limitCountText.text = string.Format(TextManager.Get(VELBEVEX.Text.Tree.LimitCountTextFormat), limitCount, limitMaxCount);
		}
		
		public void SetFocus(bool isFocus)
		{
			focusImage.enabled = isFocus;
		}

		public void SetBoss()
		{
			label.sprite	= bossLabelSprite;
			// Simple type draws the boss sprite unsliced across the whole label.
			label.type		= Image.Type.Simple;
			stageName.color	= bossTextColor;
		}
	}
}
