/*
 * Shows a fleet slot marker, a flag for the first slot and a number for the others, and can toggle
 * its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{
    public class FleetBadge : MonoBehaviour
    {
        [SerializeField]
        Text slotNumber;
        [SerializeField]
        Image flag;

        [SerializeField]
        RectTransform rectTransform;

        public RectTransform Rect { get { return this.rectTransform; } }
        
        public void SetNumber(int no)
        {
            // The slot index is zero-based but shown one-based: no 2 hides the flag and shows "3",
            // and no 0 shows only the flag.
            var active = no == 0;
            this.slotNumber.enabled = !active;
            this.flag.enabled = active;
            this.slotNumber.text = string.Format("{0}", no + 1);
        }

        /// <summary>
        /// 有効
        /// </summary>
        public bool Enable
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive( value ); }
        }
    }
}
