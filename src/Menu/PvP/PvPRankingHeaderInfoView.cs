/*
 * Draws the ranking header. SetCurrentData and SetPrevData each switch between the current-period
 * and previous-period areas through SetView before filling their text. The tab methods address
 * TabButton entries by a 1-based number, and displayed text is formatted from TextManager strings.
 */
using System;
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP
{
    public class PvPRankingHeaderInfoView : MonoBehaviour
    {
        [SerializeField] private Image nextGrade = null;
        [SerializeField] private Text nextCondition = null;
        [SerializeField] private Text prevPeriodCondition = null;
        [SerializeField] private Text gradeNumber = null;
        [SerializeField] private GameObject currentArea = null;
        [SerializeField] private GameObject prevArea = null;
        [SerializeField] private GameObject rankingIntervalLabel = null;
        [SerializeField] private TabButton[] tabButton = null;
        [SerializeField] private GameObject topRankerSingleButton = null;

        public GameObject TopRankerSingleButton
        {
            get { return topRankerSingleButton; }
        }

        /// <summary>
        /// The interval label follows the current area, so it shows only while the previous-period
        /// area is hidden.
        /// </summary>
        private void SetView(bool showPrev)
        {
            currentArea.SetActive(!showPrev);
            prevArea.SetActive(showPrev);
            rankingIntervalLabel.SetActive(!showPrev);
        }

        public void SetCurrentData(int nextCondition)
        {
            SetView(false);
            this.nextCondition.text = String.Format(TextManager.Get(VELBEVEX.Text.PvP.NextGradeCondition), nextCondition);
            // A zero condition still formats the text but hides it along with the next-grade
            // image; any non-zero value, negative included, shows both.
            this.nextCondition.enabled = nextCondition != 0;
            this.nextGrade.enabled = nextCondition != 0;
        }

        public void SetPrevData(long startTime, long endTime)
        {
            SetView(true);
            prevPeriodCondition.text = SingletonClass<TimeManager>.Instance.GetLongDurationStringInShort(startTime, endTime);
        }

        public void SetGrade(int no)
        {
            gradeNumber.text = String.Format(TextManager.Get(VELBEVEX.Text.PvP.GradeIs), no);
        }

        public void EnableTab(int no, bool b)
        {
            // no is 1-based: tab 1 uses tabButton[0], so valid numbers run from 1 to
            // tabButton.Length.
            tabButton[no - 1].obj.SetActive(b);
        }

        public void SelectTab(int no)
        {
            // Every OnImage is switched off first, so after the call exactly one tab shows as
            // selected; OffImage objects are never touched.
            for (int i = 0; i < tabButton.Length; i++)
            {
                tabButton[i].OnImage.SetActive(false);
            }

            tabButton[no - 1].OnImage.SetActive(true);
        }

        /// <summary>
        /// タブボタンのそれぞれの画像データ
        /// </summary>
        [Serializable]
        public struct TabButton
        {
            public GameObject obj;
            public GameObject OnImage;
            public GameObject OffImage;
        }
    }
}
