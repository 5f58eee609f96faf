/*
 * Fills a battle skill window. It picks the background sprite by ownership, sets the icon, shows
 * the skill name with its first character enlarged, writes the effect text, and shows the
 * half-effect icon and text gradient only for skills that are neither own nor friend.
 */
namespace Marine.Battle.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class BattleSkillWindowController : MonoBehaviour
    {
        [SerializeField, Header("旗艦スキルのときの背景スプライト")]
        Sprite mainShipSkillBG;
        [SerializeField, Header("フレンド旗艦スキルのときの背景スプライト")]
        Sprite friendShipSkillBG;

        [SerializeField, Header("スキル背景イメージ")]
        Image bgImage;
        [SerializeField, Header("スキルアイコン")]
        Image skillIconImage;
        [SerializeField, Header("スキル名称テキスト")]
        Text skillNameText;
        [SerializeField, Header("スキル効果テキスト")]
        Text skillEffectText;
        [SerializeField, Header("効果半減アイコン")]
        Image effectHalfIconImage;

        [SerializeField]
        VerticalGradation effectTextVerticalGradation;

        public void SetAppearance(bool isOwn, string skillName, string skillEffect, Sprite iconSprite, bool isFriend)
        {
            // The friend background is used whenever isOwn is false, whatever isFriend is.
            if (isOwn)
            {
                bgImage.sprite = mainShipSkillBG;

            }
            else
            {
                bgImage.sprite = friendShipSkillBG;
            }
            skillIconImage.sprite = iconSprite;

            // skillName must be non-null and non-empty, since Substring(0, 1) throws on an empty
            // string. For example, "Fire" becomes "<size=36>F</size>ire", and a one-character name
            // leaves subString empty.
            string firstString = skillName.Substring(0, 1);
            string subString = string.Empty;
            if (skillName.Length > 1)
            {
                subString = skillName.Substring(1);
            }
            skillNameText.text = string.Format("<size=36>{0}</size>{1}", firstString, subString);

            skillEffectText.text = skillEffect;

            // Both flags must be false for the icon to show, and the gradient follows the same
            // condition when it is assigned.
            effectHalfIconImage.enabled = !isOwn && !isFriend;

            if (effectTextVerticalGradation != null)
            {
                effectTextVerticalGradation.enabled = !isOwn && !isFriend;
            }
        }
    }
}
