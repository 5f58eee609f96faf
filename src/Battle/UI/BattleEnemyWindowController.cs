/*
 * Fills the enemy ship window from one ship's data. The large category icon comes from the game
 * manager's basic ship assets by category, rarity and name are shown as given, and the level is
 * formatted as "Lv." plus the number, for example Lv.12.
 */
using UnityEngine;
using UnityEngine.UI;
using Marine.Battle.Logic;

namespace Marine.Battle.UI
{
    /// <summary>
    /// 艦隊戦における敵情報ウィンドウのコントローラ
    /// </summary>
    public class BattleEnemyWindowController : MonoBehaviour
    {
        [SerializeField]
        private Image categoryImage = null;
        [SerializeField]
        private Text rarityText = null;
        [SerializeField]
        private Text levelText = null;
        [SerializeField]
        private Text shipNameText = null;

        public void SetAppearance(BattleLogicShipData shipData)
        {
            categoryImage.sprite = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetCategory(shipData.Category).IconLarge;
            rarityText.text = shipData.Rarity.ToString();
            levelText.text = string.Format("Lv.{0}", shipData.Level);
            shipNameText.text = shipData.Name;
        }
    }
}
