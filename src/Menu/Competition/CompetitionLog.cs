/*
 * Scroll list item that shows war report text in one Text element and resizes it after each
 * change, so its height matches the text's preferred height. One overload shows a single report as
 * name:points. The other joins each report through the localized Report format, one per line, with
 * no trailing newline.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Competition
{
    public class CompetitionLog : ScrollItemBase
    {
        [SerializeField]
        private Text desctiption;

        public void Init(CompetitionModel.WarReporModel report)
        {
            desctiption.text = string.Format("{0}:{1}", report.UserName, report.ContributionPoint);
            desctiption.rectTransform.sizeDelta = new Vector2(desctiption.rectTransform.sizeDelta.x, desctiption.preferredHeight);
        }

        public void Init(CompetitionModel.WarReporModel[] reportList)
        {
            string text = string.Empty;

            // An empty array leaves the text empty.
            for(int i = 0; i < reportList.Length; i++)
            {
                var report = reportList[i];

                text += string.Format(TextManager.Get(VELBEVEX.Text.Competition.Report), report.UserName, report.ContributionPoint);

                // 最後以外は改行
                if(i != reportList.Length - 1)
                {
                    text += "\n";
                }
            }
            desctiption.text = text;
            desctiption.rectTransform.sizeDelta = new Vector2(desctiption.rectTransform.sizeDelta.x, desctiption.preferredHeight);;
        }
    }
}
