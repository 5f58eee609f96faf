/*
 * A tab that shows a rank number in a localized template, with an optional image that is visible
 * only when isJoin is true, which is the default.
 */
using VELBEVEX;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class RankingTabButton : TabButton
    {
        [SerializeField] private Text rank;
        [SerializeField] private Image optionalImage;
        public Image OptionalImage { get { return optionalImage; } }

        public void SetData(int no, bool isJoin = true)
        {
            rank.text = string.Format(TextManager.Get(VELBEVEX.Text.PvP.GradeInTabIs), no);
            OptionalImage.enabled = isJoin;
        }

        public void SetObserver(System.Action onClick)
        {
            // Each call adds another click subscription, so calling it twice runs onClick twice on
            // each click.
            Button.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                onClick();
            });
        }
    }
}
