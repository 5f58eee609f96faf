/*
 * Drives the confirmation popup for selling ships. It fills the row of mini ship icons and totals
 * the money and exchange points the chosen ships pay out by rarity. It then previews those totals
 * against the holding limit and builds warning text for high-level or rare ships. IsOverCurrency
 * uses the totals stored by SetSellData, so SetSellData must run first.
 */
using System.Linq;
using VELBEVEX.Text;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Popup
{
    public class SellShipConfirmPopupPresenter : SellConfirmPopupPresenterBase<ShipIconMini, ShipModel>
    {
        private int currency;
        private int exchangePoint;

        /// <summary>
        /// 上限チェック
        /// </summary>
        public override bool IsOverCurrency
        {
            get
            {
                // True when either currency would go past the same limit after the sale. For
                // example, with a limit of 1000, 950 held and 60 gained, the total is 1010, so the
                // result is true.
                return SingletonClass<GameModel>.Instance.MasterModel.LimitPrimaryMaterial < SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.CurrencyMoney) + this.currency
                || SingletonClass<GameModel>.Instance.MasterModel.LimitPrimaryMaterial < SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.CurrencyExchange) + this.exchangePoint;
            }
        }

        /// <summary>
        /// 警告文
        /// </summary>
        public override string WarningDescription
        {
            get
            {
                // The format receives the low color code and the sell label as its arguments.
                return string.Format(TextManager.Get(VELBEVEX.Text.Fleet.OverCurrency), MenuConfig.LowColorCode, TextManager.Get(VELBEVEX.Text.Fleet.Sell));
            }
        }

        /// <summary>
        /// 対象船データリストを設定
        /// </summary>
        public override void SetData(ShipModel[] models)
        {
            // Icons are indexed in step with models, so models needs at least as many entries as
            // there are icons.
            ShipIconMini[] icons = this.Get;
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].Init(models[i]);
            }
        }

        /// <summary>
        /// 売却データを設定する
        /// </summary>
        public override void SetSellData(ShipModel[] models)
        {
            // Resetting first makes a repeated call replace the totals instead of adding to them.
            this.currency = 0;
            this.exchangePoint = 0;

            for (int i = 0; i < models.Length; i++)
            {
                // Each ship adds the sell values of its rarity entry. For example, two ships whose
                // entry pays 100 give a money total of 200.
                this.currency += SingletonClass<GameModel>.Instance.MasterModel.ShipRarityMasterModelList[models[i].Rarity].SellCurrency;
                this.exchangePoint += SingletonClass<GameModel>.Instance.MasterModel.ShipRarityMasterModelList[models[i].Rarity].SellExchangePoint;
            }

            // Row 0 previews money and row 1 previews exchange points, both against the same
            // limit, so the view needs at least two rows.
            this.view.SellItemView[0].SetPrewView(ImportantItem.CurrencyMoney, this.currency, SingletonClass<GameModel>.Instance.MasterModel.LimitPrimaryMaterial);
            this.view.SellItemView[1].SetPrewView(ImportantItem.CurrencyExchange, this.exchangePoint, SingletonClass<GameModel>.Instance.MasterModel.LimitPrimaryMaterial);
        }

        /// <summary>
        /// データチェック
        /// </summary>
        public override void CheckData(ShipModel[] models)
        {
            // Level 2 or above and rarity 3 or above each add their own warning line. With
            // neither, an empty string is passed to the view.
            bool HasHighLevelShip = models.Any(m => m.Level >= 2);
            bool HasRareShip = models.Any(m => m.Rarity >= 3);
            string text = string.Empty;

            if (HasHighLevelShip)
            {
                text += TextManager.Get(VELBEVEX.Text.Fleet.ContainsHighLevelShip);
            }
            if (HasRareShip)
            {
                text += $"\n{TextManager.Get(VELBEVEX.Text.Fleet.ContainsRareShip)}";
            }

            this.view.SetWarningText(text);
        }
    }
}
