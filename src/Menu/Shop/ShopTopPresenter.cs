/*
 * Builds the shop screen. OnInitialize passes the shared banner list to the banner presenter,
 * starts the VIP display, and then fills a scroll list with one ShopListIcon for each entry of
 * ShopModel.Instance.ShopInfoList. Each icon's tap handler is chosen by its list position: the
 * first two entries are handled as special shops, and any later entry opens an item list for its
 * shop Id.
 */
namespace Marine.Menu.Shop
{
    using VELBEVEX.Network;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// ショップ画面のプレゼンター
    /// </summary>
    public class ShopTopPresenter : MonoBehaviour
    {
        /// <summary>
        /// 共通広告バナーのプレゼンター
        /// </summary>
        [SerializeField]
        private CommonBannerPresenter bannerPresenter;

        /// <summary>
        /// VIP
        /// </summary>
        [SerializeField]
        private ShopVip vip;

        /// <summary>
        /// View
        /// </summary>
        [SerializeField]
        private ShopTopView view;

        /// <summary>
        /// ショップボタン
        /// </summary>
        [SerializeField]
        private ShopListIcon shopPrefab;

        /// <summary>
        /// アイテム一覧ポップアップ
        /// </summary>
        [SerializeField]
        private ShopItemListPopupPresenter itemListPopupPrefab;

        /// <summary>
        /// ScrollAssistant
        /// </summary>
        private ScrollAssistant<ShopListIcon> scroll = new ScrollAssistant<ShopListIcon>();

        /// <summary>
        /// Loadが終わった際のイベントです
        /// </summary>
        public void OnAwake()
        {
        }

        /// <summary>
        /// シーン毎の初期化情報
        /// </summary>
        public void OnInitialize()
        {
            this.bannerPresenter.Init(ShopModel.Instance.BannerList);

            this.vip.OnInitialize();

            this.CreateList();
        }

        /// <summary>
        /// リスト作成
        /// </summary>
        public void CreateList()
        {
            var count = ShopModel.Instance.ShopInfoList.Count;
            // The empty-list text is shown only when the shop list has zero entries. The scroll is
            // still initialised and loaded, with a count of zero.
            this.view.SetNoneText(count == 0);

            this.view.LawButton.OnClickAsObservableWithTime().Subscribe(_ => ShopPopupManager.ShowCommercialLaw());

            this.scroll.Init(this.view.ItemScroll, this.shopPrefab, true);
            this.scroll.Load(
                count,
                (item, index) =>
                {
                    // The tap handler captures info, item and index from this load callback, so a
                    // later tap acts on the entry this icon was built for.
                    var info = ShopModel.Instance.ShopInfoList[index];

                    item.Init(info);
                    item.SetObserver(() =>
                    {
                        // 魔晶ショップ
                        if (index == 0)
                        {
                            // ショップ開く
                            ShopPopupManager.ShowIngotShopPopup(null, null);
                            // After the ingot shop popup is requested, the entry is marked as
                            // opened and the icon is redrawn from the same info. Every branch
                            // repeats this step.
                            info.Open();
                            item.Refresh(info);
                            return;
                        }
                        else if (index == 1)
                        {
                            // Position 1 goes through an age confirmation first. Only the confirm
                            // callback changes to the "PurchasePass" scene and marks the entry as
                            // opened. The cancel callback does nothing, so the icon stays as it
                            // was.
                            ShopPopupManager.ShowAgeConfirmationPopup(
                                () =>
                                {
                                    MenuManager.Instance.ChangeScene("PurchasePass");
                                    info.Open();
                                    item.Refresh(info);
                                },
                                () => { });
                            return;
                        }

                        // アイテムショップ
                        ShopPopupManager.ShowItemListPopup(info.Id);
                        info.Open();
                        item.Refresh(info);
                    });
                });
        }
    }
}
