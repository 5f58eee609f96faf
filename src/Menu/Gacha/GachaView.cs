/*
 * Holds the gacha screen's widgets and formats its end-time label.
 */
using VELBEVEX.Text;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{
    public class GachaView : MonoBehaviour
    {
#pragma warning disable 0649
        [SerializeField] Transform tabButtonsArea;
        [SerializeField] Image frame;
        [SerializeField] Transform buttonArea;
        [SerializeField] GachaItemInfoPresenter info;
        [SerializeField] GachaResourcePresenter resource;
        [SerializeField] BannerIcon banner;
        [SerializeField] GameObject timeArea;
        [SerializeField] Text timeLimit;
        [SerializeField] Button detailButton;
#pragma warning restore 0649

        public Transform TabButtonsArea { get { return tabButtonsArea; } }
        public Image Frame { get { return frame; } }
        public Transform ButtonArea { get { return buttonArea; } }
        public GachaItemInfoPresenter Info { get { return info; } }
        public GachaResourcePresenter Resource { get { return resource; } }
        public BannerIcon Banner { get { return banner; } }
        public Button DetailButton { get { return detailButton; } }

        public void SetTimeLimit(long unixTime)
        {
            // 0 means no end time: the area is hidden and the label is left as it was.
            timeArea.SetActive(unixTime != 0);
            if (unixTime == 0)
            {
                return;
            }

            DateTime dt = TimeManager.GetUnixDateTime(unixTime);
            // DayOfWeek's numeric value, Sunday 0 through Saturday 6, selects the day name.
            string dayText = SingletonClass<TimeManager>.Instance.GetDayOfWeekString(dt.DayOfWeek.GetHashCode());
            string format = TextManager.Get(VELBEVEX.Text.Gacha.GachaTimeLimit);
            // Formatting happens in two steps. The day name replaces {0} in the GachaTimeLimit
            // text, and the result is then used as the DateTime format pattern, so the day name is
            // read as part of that pattern.
            timeLimit.text = dt.ToString(string.Format(format, dayText));
        }
    }
}
