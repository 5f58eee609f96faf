/*
 * Fills and plays a skill cut-in: the skill name comes from master data by id, the icon and ship
 * name come from the caller, and one description entry is instantiated under the holder for each
 * string. The Animator on this object then plays either a self-destroying "Show" state or a
 * "ShowAsCutScene" state.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Marine.Battle.Logic;

namespace Marine.Battle.UI
{
    /// <summary>
    /// カットインコントローラ
    /// </summary>
    public class BattleCutInForSDController : MonoBehaviour
    {
        /// <summary>
        /// 戦技アイコン
        /// </summary>
        [SerializeField]
        [Header("戦技アイコン")]
        private Image skillIconImage = null;

        /// <summary>
        /// 艦名
        /// </summary>
        [SerializeField]
        [Header("艦名")]
        private Text shipNameText = null;

        /// <summary>
        /// 戦技名
        /// </summary>
        [SerializeField]
        [Header("戦技名")]
        private Text skillNameText = null;

        [SerializeField]
        private RectTransform effectDescriptionHolderTr = null;

        [SerializeField]
        private BattleShipSkillEffectDescriptionController effectDescriptionControllerPrefab = null;

        /// <summary>
        /// カットイン表示
        /// </summary>
        /// <param name="shipSkillId"></param>
        /// <param name="skillIconSprite"></param>
        /// <param name="shipName"></param>
        /// <param name="isSD"></param>
        /// <param name="effectDescriptionList"></param>
        /// <param name="onCompleted"></param>
        public void ShowCutIn(int shipSkillId, Sprite skillIconSprite, string shipName, bool isSD, List<string> effectDescriptionList, Action onCompleted = null)
        {
            BattleLogicMasterModel.ShipSkillMaster shipSkillMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetShipSkillMasterById(shipSkillId);
            // An unknown id leaves the skill name text as it was instead of clearing it.
            if (shipSkillMaster != null)
            {
                this.skillNameText.text = shipSkillMaster.Name;
            }

            this.skillIconImage.sprite = skillIconSprite;
            this.shipNameText.text = shipName;

            // Entries are added under the holder rather than replacing earlier ones, so a second
            // call on the same object adds to them; a null list throws here.
            foreach (var description in effectDescriptionList)
            {
                var go = Instantiate(effectDescriptionControllerPrefab, effectDescriptionHolderTr, false);
                go.Setup(description);
            }

            var animator = GetComponent<Animator>();
            if (isSD)
            {
                animator.PlayAsObservable("Show", 0)
                .Subscribe(info =>
                {
                    if (onCompleted != null)
                    {
                        onCompleted();
                    }

                    // The animator sits on this object, so this removes the whole cut-in once the
                    // state's observable emits, after the callback has run.
                    Destroy(animator.gameObject);
                });
            }
            else
            {
                // In this branch onCompleted is never invoked, and this method does not destroy
                // the object.
                animator.Play("ShowAsCutScene");
            }
        }
    }
}
