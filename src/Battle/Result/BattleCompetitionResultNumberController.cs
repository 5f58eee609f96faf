/*
 * Draws a non-negative integer as a row of digit images, with element 0 of the image array holding
 * the ones digit. Initialize hides every image, and Show turns on one image per digit and gives
 * each one its sprite. Roll calls Show with each value from a count from startCount to endCount,
 * then shows endCount once the count completes.
 */
namespace Marine.Battle.Result
{
    using System;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 競争報酬の獲得スコア表示して演出するプレハブのコントローラ
    /// </summary>
	public class BattleCompetitionResultNumberController : MonoBehaviour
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
        /// 初期化処理
        /// </summary>
        public void Initialize()
		{
			// Show only ever turns images on, so this is the step that hides the places a number
			// does not use.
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
            // Digits are read from the right, e.g. 305 gives "305", so image 0 gets 5, image 1
            // gets 0 and image 2 gets 3. The image array needs one element per digit, and a
            // negative count would give a '-' that int.Parse cannot read.
            for (int i = 0; i < str.Length; i++)
            {
				this.numberImageArray[i].enabled = true;
                char numberChar;
                numberChar = str[str.Length - 1 - i];
                numberImageArray[i].sprite = numberSpriteArray[int.Parse(numberChar.ToString())];
                // Sizes the image to its new sprite, so digits of different widths keep their own
                // proportions.
                numberImageArray[i].SetNativeSize();
            }
        }

		/// <summary>
        /// カウントが上がる演出つきの表示
        /// </summary>
        /// <param name="startCount">開始カウント</param>
        /// <param name="endCount">最終カウント</param>
        /// <param name="duration">演出時間</param>
		public void Roll(int startCount, int endCount, float duration)
		{
			// Each emitted value is cast to int, dropping the fraction, and is drawn at once.
			this.NumberCountAsObservable(startCount, endCount, duration).Subscribe(x =>
			{
				this.Show((int)x);
			},
			() =>
			{
				// On completion endCount is drawn directly, so the counter ends on the exact final
				// value.
				this.Show(endCount);
			});
		}

	}
}
