/*
 * A Unity UI component that switches one icon between display states by enabling or hiding its
 * serialized text, background, lock icon and frame. SetNumber fills a lock message with a number.
 * NoValidShip and CostOver hide the lock icon and frame, move the background to y = 0 and show a
 * fixed message. SetAutoFleetMode centres the lock icon and hides the background. No state is
 * reset between calls, so anything a method does not touch keeps its earlier setting.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{
    public class ExtraIconMiddle : MonoBehaviour
    {
        [SerializeField]
        private Text description;

        [SerializeField]
        private GameObject background;

        [SerializeField]
        private Image lockIcon;

        [SerializeField]
        private Image frame;

        public void SetNumber(int no)
        {
            // The localized string is the format pattern and no fills its {0} slot, so no = 3 puts
            // 3 there.
            description.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.ShipLock), no);
        }

        public void NoValidShip()
        {
            lockIcon.enabled = false;

            // Only y is zeroed and x is kept, but the round trip through Vector2 drops z, so z is
            // written back as 0.
            Vector2 pos = background.transform.localPosition;
            pos.y                           = 0;
            background.transform.localPosition = pos;

            description.text = TextManager.Get(VELBEVEX.Text.Fleet.NoValidTargetShip);
            frame.enabled = false;
        }

        public void CostOver()
        {
            lockIcon.enabled = false;

            Vector2 pos = background.transform.localPosition;
            pos.y                           = 0;
            background.transform.localPosition = pos;

            description.text = TextManager.Get(VELBEVEX.Text.Fleet.IsCostOver);
            frame.enabled = false;
        }



        public void Enable(bool b)
        {
            this.gameObject.SetActive(b);
        }

        public void SetAutoFleetMode()
        {
            lockIcon.transform.localPosition = Vector2.zero;
            background.SetActive(false);
        }
    }
}
