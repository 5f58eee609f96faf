/*
 * Rebuilds the reward icon row for an area. The icons already under rewardGroup are destroyed,
 * then one icon is instantiated per possible reward, up to four.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;
using UniRx.Triggers;
using Marine.Menu.Popup;
using VELBEVEX;
using VELBEVEX.Text;
using DG.Tweening;
using UniRx;

namespace Marine.Menu.Home.Port.Expedition
{
    /// <summary>
    /// 遠征の報酬の表示制御用クラス
    /// </summary>
    public class ExpeditionRewardPresenter : MonoBehaviour
    {

        /// <summary>
        /// 報酬アイコンのPrefab
        /// </summary>
        [SerializeField]
        private ExpeditionRewardIconController originreward;

        /// <summary>
        /// 報酬アイコンを生成するTransform
        /// </summary>
        [SerializeField]
        private RectTransform rewardGroup;

        [SerializeField]
        private Marine.Menu.Popup.DetailItemPopupPresenter origindetailItemPopup;

        /// <summary>
        /// 生成と初期化
        /// </summary>
        public void Create(ExpeditionSeaModel seaModel)
        {
            // Clearing first stops icons from a previously shown area from adding up, since Create
            // runs on every area change.
            rewardGroup.gameObject.Children().Destroy();

            int i = 0;
            foreach (ItemModel reward in seaModel.PossibleRewardList) {                
                // 最大4個まで表示
                if (i > 3) {
                    break;
                }
              
                // Icons are parented to rewardGroup without keeping world position, so the group's
                // layout places them.
                var obj = Instantiate(originreward, rewardGroup, false);
                
                obj.Init(reward,true);

                i++;
            }
        }
    }
}
