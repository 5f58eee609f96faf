/*
 * Holds the job center popup's widgets and fills the rarity stars and the VIP rate-up group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class JobCenterInfomationPopupView : FacilityInfomationPopupViewBase
    {
        [SerializeField] private Text recruitLimitText;
        [SerializeField] private List<Image> rankStarIcons;
        [SerializeField] private Text updateTimeText;
        [SerializeField] private Sprite rankStarAvailableSprite;
        [SerializeField] private RectTransform vipGroupTr;
        [SerializeField] private Text vipEffectText;

        public Text RecruitLimitText { get { return recruitLimitText; } }
        public List<Image> RankStarIcons { get { return rankStarIcons; } }
        public Text UpdateTimeText { get { return updateTimeText; } }
        
        public void SetVipIconEnable()
        {
            // The whole VIP group, label included, is hidden unless the town's crew rarity bonus
            // is on.
            vipGroupTr.gameObject.SetActive(TownModel.Instance.IsCrewRarityup);
        }

        public void SetRarity(int rarity)
        {
            // The first rarity stars get the available sprite; the Count check skips values past
            // the list, so rarity 7 with 5 icons fills all five. Stars past rarity are not reset.
            for (var i = 0; i < rarity; i++)
            {
                if (rankStarIcons.Count > i)
                {
                    rankStarIcons[i].sprite = rankStarAvailableSprite;
                }
            }

            // The label uses the raw rarity, even when it exceeds the star count.
            vipEffectText.text = $"★{rarity}排出率上昇";
        }
    }
}
