/*
 * Holds the PvP top screen's buttons, opponent entries, banner, stamina view, player info and
 * header, and exposes them to PvPTopPresenter, which wires and fills them. SetOpen switches all of
 * these parts between the open and closed PvP states in one call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP.Top
{
    //・ランキング
    //・報酬リスト
    //・報酬リストへボタン
    public class PvPTopView : MonoBehaviour
    {
        [SerializeField]
        private Button rankingButton = null;
        [SerializeField]
        private Button rewardListButton = null;

        [SerializeField]
        private Button reloadButton = null;

        [SerializeField]
        private PvPEnemyTopButton[] enemyButton;

        [SerializeField]
        private PvPBanner pvpBanner;
        [SerializeField]
        private PvPStaminaView staminaView;
        [SerializeField]
        private PvPPlayerInfoPresenter pvpPlyerInfo;

        [SerializeField]
        private GameObject header;

        public Button RankingButton
        {
            get { return rankingButton; }
        }
        public Button RewardListButton
        {
            get { return rewardListButton; }
        }
        public Button ReloadButton
        {
            get { return reloadButton; }
        }
        public PvPEnemyTopButton[] EnemyButton
        {
            get { return enemyButton; }
        }

        public PvPBanner PvPBanner
        {
            get { return pvpBanner; }
        }

        public PvPStaminaView StaminaView
        {
            get { return staminaView; }
        }

        public PvPPlayerInfoPresenter PvPPlyerInfo
        {
            get { return pvpPlyerInfo; }
        }
        public void SetOpen(bool isOpen)
        {
            pvpBanner.Show(isOpen);
            // Every opponent entry switches to its on or off image along with the banner. The
            // header is shown only while open.
            for (int i = 0; i < enemyButton.Length; i++)
            {
                enemyButton[i].SetButtonMode(isOpen);
            }
            header.SetActive(isOpen);
        }
    }
}
