/*
 * Shows an integer as a row of digit sprites, one image per digit, and hides the unused images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class DesignNumber : MonoBehaviour
	{
		[SerializeField]
		NumberImageData numData;        //数字アイコンデータ
		[SerializeField]
		Image[] numIcons;               //数字アイコン配列　最大6桁
		[SerializeField]
		GridLayoutGroup layoutGroup;    


		TextAnchor align;

		public TextAnchor Align
		{
			get { return this.align; }
			set
			{
				align = value;
				layoutGroup.childAlignment = align;
			}
		}

		/// <summary>
		/// 表示する数字を変更
		/// </summary>
		public void SetNo(int no)
		{
			var digit = no.ToString("D").Length;

			// A number with more digits than there are images is ignored entirely and the previous
			// display stays; for example, 1234567 with six images changes nothing.
			if (digit > numIcons.Length) return;

			for (int i = 0; i < numIcons.Length; i++)
			{
				bool ist = i < digit ? true : false;
				numIcons[i].gameObject.SetActive(ist);

				if (ist)
				{
					// Digit i is read left to right from the decimal text and used as an index
					// into the sprite list; for example, for 305, i=1 picks sprite 0.
					int num = int.Parse(no.ToString().Substring(i, 1));
					numIcons[i].sprite = numData.NumSp[num];
				}
			}
		}

		/// <summary>
		/// 数字のサイズを変更
		/// </summary>
		public void SetSize(int w,int h)
		{
			layoutGroup.cellSize = new Vector2(w, h);
		}
	}

}
