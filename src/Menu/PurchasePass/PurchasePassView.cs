/*
 * Main pass screen view. It shows the VIP frame and rank-number sprites with next-rank or max-rank
 * text, writes each pass's price, binds each pass button to a callback, and exposes the help and
 * legal buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.PurchasePass
{
    public class PurchasePassView : MonoBehaviour
    {
        //vip情報
        [SerializeField] private Image vipRankFrame;
        [SerializeField] private Image vipRankNumber;
        [SerializeField] private Text nextVipRank;
        [SerializeField] private Text maxVipRank;
        [SerializeField] private Text regularPassPrice;
        [SerializeField] private Text goldPassPrice;
        [SerializeField] private Button regularPassButton;
        [SerializeField] private Button goldPassButton;
        [SerializeField] private Button helpButton;
        [SerializeField] private Button lawButton;

        //参照できるデータ
        [SerializeField] private NumberImageData numbers;
        [SerializeField] private VipFrameData frames;

        public Button RegularPassButton { get { return regularPassButton; } }
        public Button GoldPassButton { get { return goldPassButton; } }
        public Button HelpButton { get { return helpButton; } }
        public Button LawButton { get { return lawButton; } }

        /// <summary>
        /// プレイヤー情報をセット
        /// </summary>
        public void SetPlayerInfo(PassModel.PlayerData player)
        {
            //vip情報
            vipRankFrame.sprite = frames.GetSprite(player.IconId);
            vipRankNumber.sprite = numbers.GetSprite(player.VipRank);
            // A positive NextVipRankPrice means another rank exists. For example, VipRank 4 with
            // 1200 fills the next-rank text with 1200 and 5 and clears the max text. Zero or less
            // shows the max-rank text instead, so exactly one of the two texts is non-empty.
            if (player.NextVipRankPrice > 0)
            {
                nextVipRank.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Vip.PassTopInfo), player.NextVipRankPrice, player.VipRank + 1);
                maxVipRank.text = string.Empty;
            }
            else
            {
                nextVipRank.text = string.Empty;
                maxVipRank.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Vip.MaxVipRank);
            }
        }

        /// <summary>
        /// Sets the price label and adds a click subscription that runs callback. Each call adds a
        /// subscription to the button rather than replacing one.
        /// </summary>
        public void SetRegularPass(PassModel.PassData data, Action callback)
        {
            //ボタン
            regularPassPrice.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Vip.Price), data.Price);
            regularPassButton.OnClickAsObservableWithTime(0.5f).Subscribe(c =>
            {
                callback();
            });
        }

        /// <summary>
        /// Same as SetRegularPass, for the gold pass's label and button.
        /// </summary>
        public void SetGoldPass(PassModel.PassData data, Action callback)
        {
            //ボタン
            goldPassPrice.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Vip.Price), data.Price);
            goldPassButton.OnClickAsObservableWithTime(0.5f).Subscribe(c =>
            {
                callback();
            });
        }
    }
}
