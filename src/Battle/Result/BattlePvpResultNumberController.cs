/*
 * Draws a non-negative integer as digit images, with element 0 holding the ones digit. Awake hides
 * every image and Show turns on one image per digit. It has no count-up animation of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.Result
{
	public class BattlePvpResultNumberController : MonoBehaviour
	{

		/// <summary>
		/// 画像化した数字を表示するのに必要なスプライトの配列
		/// </summary>
		[SerializeField]
		private Image[] numberImageArray;

		/// <summary>
		/// 切り取った数字のスプライト一つたち
		/// 整理しやすいように、必ず0, 1, 2 ... というふうに配置しておいてください
		/// </summary>
		[SerializeField]
		private Sprite[] numberSpriteArray;

		/// <summary>
		/// Show never hides images, so hiding them all here keeps unused digit places blank.
		/// </summary>
		void Awake()
		{
			foreach (var numberImage in this.numberImageArray)
			{
				numberImage.enabled = false;
			}
		}

		/// <summary>
		/// 表示処理
		/// </summary>
		/// <param name="count">カウント</param>
		public void Show(int count)
		{
			// countの値を桁ごとに配列に入れていく
			string str = count.ToString();
			// Digits go right to left, e.g. 72 puts 2 in image 0 and 7 in image 1. The image array
			// needs at least as many elements as the number has digits.
			for (int i = 0; i < str.Length; i++)
			{
				this.numberImageArray[i].enabled = true;
				char numberChar;
				numberChar = str[str.Length - 1 - i];
				numberImageArray[i].sprite = numberSpriteArray[int.Parse(numberChar.ToString())];
				numberImageArray[i].SetNativeSize();
			}
		}
	}
}
