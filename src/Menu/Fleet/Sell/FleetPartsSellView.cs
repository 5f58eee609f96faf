/*
 * Holds the UI references for the parts-selling screen and writes counts as text. The presenter
 * reads the button, scroll area, icon parent and empty-list marker through the getters. It pushes
 * the listed and capacity counts and the screw total through the setters.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Sell
{
    public class FleetPartsSellView : MonoBehaviour
    {
        [SerializeField] private CommonButton okButton; // 変更をかけるボタン

        [SerializeField] private ScrollRect scroll; // ソート済用アイテム表示エリア

        [SerializeField] private RectTransform iconSmallBase;

        [SerializeField] private Text ownedNum; // 所持しているパーツ数　現在

        [SerializeField] private Text allOwnedNum; // 所持できるパーツ数

        [SerializeField] private Text screw;

        [SerializeField] private NoValidItem noValidItem;

        /// <summary>
        /// Last total passed to SetScrew, returned by GetScrew; it is 0 until SetScrew is first
        /// called.
        /// </summary>
        private int screwNo;

        public CommonButton OkButton
        {
            get { return okButton; }
        }

        public ScrollRect Scroll
        {
            get { return scroll; }
        }

        public RectTransform IconSmallBase
        {
            get { return iconSmallBase; }
        }

        public NoValidItem NoValidItem
        {
            get { return noValidItem; }
        }

        //所持数の反映
        public void SetItemNumber(int current, int max)
        {
            ownedNum.text = string.Format("{0}", current);
            allOwnedNum.text = string.Format("{0}", max);
        }

        //売却で得るネジ数の反映
        public void SetScrew(int no)
        {
            // The number is stored before it is drawn, so GetScrew returns the value on screen.
            screwNo = no;
            screw.text = string.Format("{0}", no);
        }

        public int GetScrew()
        {
            return screwNo;
        }
    }
}
