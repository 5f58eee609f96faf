/*
 * Shows a ranking number either as sprite digits or as plain text. Ranks 1 to 3 use a single gold,
 * silver or bronze sprite, and ranks 4 to 20 use one sprite per digit from numberData. Every other
 * value uses numberText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class PvPRankingNumberView : MonoBehaviour
    {

        [SerializeField]
        private NumberImageData numberData = null;

        [SerializeField]
        private Sprite goldNumber = null;
        [SerializeField]
        private Sprite silverNumber = null;
        [SerializeField]
        private Sprite bronzNumber = null;

        [SerializeField]
        private Text numberText = null;
        [SerializeField]
        private Image[] numbers = null;

        /// <summary>
        /// 画像数字対応ランキング
        /// </summary>
        /// <param name="number"></param>
        public void SetNumber(int number)
        {
            // Ranks 1 through 20 take the image path. 0, negatives and 21 upward hide both digit
            // images and use the text.
            bool isNumver = number <= 20 && number > 0 ? true : false;
            numberText.gameObject.SetActive(!isNumver);
            if (isNumver)
            {
                if (number < 4)//1位2位3位
                {
                    numbers[0].gameObject.SetActive(true);
                    numbers[1].gameObject.SetActive(false);
                    switch (number)
                    {
                        case 1:
                            numbers[0].sprite = goldNumber;
                            break;
                        case 2:
                            numbers[0].sprite = silverNumber;
                            break;
                        case 3:
                            numbers[0].sprite = bronzNumber;
                            break;
                    }
                }
                else//4位以下
                {
                    // no is the digit count. 7 gives 1 and shows only numbers[0], while 15 gives 2
                    // and maps digits 1 and 5 to NumSp[1] and NumSp[5].
                    int no = number.ToString("D").Length;

                    for (int i = 0; i < 2; i++)
                    {
                        numbers[i].gameObject.SetActive(no > i);
                        if (no > i)
                        {
                            int n = int.Parse(number.ToString().Substring(i, 1));
                            numbers[i].sprite = numberData.NumSp[n];
                        }
                    }
                }
            }
            else
            {
                numbers[0].gameObject.SetActive(false);
                numbers[1].gameObject.SetActive(false);
                // Above 20 the number is written as text, e.g. 150 shows "150". Zero or below
                // shows a dash.
                if (number > 0)
                {
                    numberText.text = number.ToString();
                }
                else
                {
                    numberText.text = "-";
                }
            }
        }
    }
}
