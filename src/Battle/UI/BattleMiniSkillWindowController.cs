/*
 * Shows the name and icon of a triggered crew skill in a small window whose width grows with the
 * name, and offers a helper that keeps the window horizontally inside the canvas. Awake caches the
 * background's RectTransform and CanvasGroup and sets the alpha to zero, so the window stays
 * invisible until something else raises it.
 */
using Marine.Battle.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.UI
{
    /// <summary>
    /// 艦隊戦の発動戦技表示のコントローラ
    /// </summary>
    public class BattleMiniSkillWindowController : MonoBehaviour
    {
        [SerializeField]
        private Image bgImage = null;
        [SerializeField]
        private Image skillIconImage = null;
        [SerializeField]
        private Text skillNameText = null;
        [SerializeField]
        private Sprite playerBgSprite = null;
        [SerializeField]
        private Sprite enemyBgSprite = null;

        private RectTransform bgImageTr = null;
        private CanvasGroup bgImageCanvasGroup = null;

        private void Awake()
        {
            this.bgImageTr = bgImage.GetComponent<RectTransform>();

            this.bgImageCanvasGroup = bgImage.GetComponent<CanvasGroup>();
            this.bgImageCanvasGroup.alpha = 0f;
        }

        public void SetAppearance(bool isPlayer, int crewSkillId, Sprite skillIconSprite)
        {
            this.bgImage.sprite = isPlayer ? this.playerBgSprite : this.enemyBgSprite;

            if (skillIconSprite != null)
            {
                this.skillIconImage.sprite = skillIconSprite;
            }
            else
            {
                // Only a null sprite changes enabled, so once disabled, the icon stays off even if
                // a later call passes a sprite.
                skillIconImage.enabled = false;
            }

            var bgImageSizeDelta = this.bgImageTr.sizeDelta;

            BattleLogicMasterModel.CrewSkillMaster crewSkillMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCrewSkillMasterById(crewSkillId);
            if (crewSkillMaster != null)
            {
                this.skillNameText.text = crewSkillMaster.Name;
            }
            else
            {
                this.skillNameText.text = string.Empty;
            }

            int nameStringLength = this.skillNameText.text.Length;
            if (nameStringLength <= 5)
            {
                bgImageSizeDelta.x = 160f;
            }
            else
            {
                // Width grows by 16 per character beyond five: an eight-character name gives
                // (8-5)*16+160 = 208.
                bgImageSizeDelta.x = (nameStringLength - 5) * 16 + 160;
            }

            this.bgImageTr.sizeDelta = bgImageSizeDelta;
        }

        public void AdjustLocalPosition(float canvasWidth)
        {
            var halfOfCanvasWidth = canvasWidth * 0.5f;

            var rectTransform = this.GetComponent<RectTransform>();
            var halfOfRTWidth = rectTransform.sizeDelta.x * 0.5f;

            // Clamps x to the range where half this rect's width still fits within half the canvas
            // width. For a canvas of 1080 and a width of 200, x ends up between -440 and 440.
            var localPositionX = Mathf.Clamp(rectTransform.localPosition.x, -halfOfCanvasWidth + halfOfRTWidth, halfOfCanvasWidth - halfOfRTWidth);

            rectTransform.localPosition = new Vector3(localPositionX, rectTransform.localPosition.y, rectTransform.localPosition.z);
        }
    }
}
