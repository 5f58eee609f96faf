using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    /// <summary>
    /// A number text coloured by how it compares with a base number set by InitNumber:
    /// higher, lower or the same, in the colours of the background it stands on.
    /// </summary>
    public class HighLowNumber : MonoBehaviour
    {
        /// <summary>
        /// The background the text stands on.
        /// </summary>
        public enum BaseType
        {
            Paper,
            Black,
        }

        [SerializeField] private Text text;
        /// <summary> Font of the retro style </summary>
        [SerializeField] private Font retroFont;

        private int baseNumber;
        private Font normalFont;

        /// <summary>
        /// 比較の基準になる数字を設定
        /// </summary>
        public void InitNumber(int number)
        {
            this.baseNumber = number;
        }

        /// <summary>
        /// Switches the text between the normal and the retro font.
        /// </summary>
        public void SetRetroMode(bool retroMode)
        {
            if (this.normalFont == null)
            {
                this.normalFont = this.text.font;
            }
            this.text.font = retroMode && this.retroFont != null ? this.retroFont : this.normalFont;
        }

        /// <summary>
        /// 数字を表示し、基準との比較で色を変える
        /// </summary>
        public void SetNumber(int number, BaseType type)
        {
            SetText(number.ToString(), number, type);
        }

        /// <summary>
        /// Shows str, coloured by comparing number with the base number.
        /// </summary>
        public void SetText(string str, int number, BaseType type)
        {
            this.text.text = str;
            SetColor(number.CompareTo(this.baseNumber), type);
        }

        /// <summary>
        /// Colours the text for paper by the sign of compare: above 0 high, below 0 low.
        /// </summary>
        public void SetColorOnPaper(int compare)
        {
            SetColor(compare, BaseType.Paper);
        }

        private void SetColor(int compare, BaseType type)
        {
            if (compare > 0)
            {
                this.text.color = type == BaseType.Paper ? MenuConfig.HighColorOnPaper : MenuConfig.HighColor;
            }
            else if (compare < 0)
            {
                this.text.color = type == BaseType.Paper ? MenuConfig.LowColorOnPaper : MenuConfig.LowColor;
            }
            else
            {
                this.text.color = type == BaseType.Paper ? MenuConfig.BrownColor : MenuConfig.DefaultColor;
            }
        }
    }
}
