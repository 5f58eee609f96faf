/*
 * Holds one banner's image identity and where tapping it leads, and acts on that data. The model
 * is built either from server banner data or with placeholder values. LoadSprite and LoadTexture
 * build the image URL from the resource server address plus ImageId and ImageHash, then fetch it
 * through the cached texture loader. LoadSprite also keeps the sprite in Icon, and PreloadImage
 * uses it to fetch early. ExecuteBanner always runs the init callback first, then branches on
 * TransitionType to a web view, an external URL, a shop popup or a scene change.
 */
using System;
using Marine.WebView;
using UnityEngine;

namespace Marine
{
    public class BannerModel
    {
        public int Id { get; private set; }

        public string ImageId { get; private set; }

        public string ImageHash { get; private set; }

        public BannerTransitionType TransitionType { get; private set; }

        public string TransitionValue { get; private set; }

        public Sprite Icon { get; private set; }

        public BannerModel()
        {
            Id = 0;
            ImageId = "0";
            ImageHash = "0000";
            TransitionType = BannerTransitionType.None;
            TransitionValue = "none";
        }

        /// <summary>
        /// When data is null or its Id is 0, nothing is assigned, so Id stays 0, the strings stay
        /// null and TransitionType keeps its default. LoadSprite and LoadTexture then return early
        /// because ImageId is empty.
        /// </summary>
        public BannerModel(VELBEVEX.Network.Common.BannerData data)
        {
            if (data != null && data.Id != 0)
            {
                Id = data.Id;
                ImageId = data.ImageId;
                ImageHash = data.ImageHash;
                // The raw number is cast straight to the enum. A value that ExecuteBanner's switch
                // does not list only runs initCallback and the log line.
                TransitionType = (BannerTransitionType) data.TransitionType;
                TransitionValue = data.TransitionValue;
            }
        }

        /// <summary>
        /// バナー画像の取得
        /// </summary>
        public void LoadSprite(Action<Sprite> completeEvent)
        {
            if (string.IsNullOrEmpty(this.ImageId) == true)
            {
                Debug.LogWarning("バナー画像のImageIdが空のため読み込みしていません");
                return;
            }

            if (string.IsNullOrEmpty(this.ImageHash) == true)
            {
                Debug.LogWarning("バナー画像のImageHashが空のため読み込みしていません");
                return;
            }

            // The address is prefixed as is, with no separator added. For example, ImageId "12"
            // and ImageHash "ab" give the address followed by "image/banner/12_ab.png".
            string fileString = string.Format("{0}image/banner/{1}_{2}.png", GameManager.ResourceServerAddress, this.ImageId, this.ImageHash);
            // On failure only a warning is logged, so completeEvent is never called and Icon keeps
            // its previous value.
            VELBEVEX.TextureLoader.LoadSpriteOnCache(fileString, this.ImageId, this.ImageHash
                , (sp) =>
                {
                    // Icon is set before the callback runs, so the callback and later readers see
                    // the new sprite.
                    Icon = sp;
                    completeEvent(sp);
                }
                , (msg) =>
                {
                    Debug.LogWarning("バナー画像の読み込みエラー : " + msg);
                }
            );
        }

        public void LoadTexture(Action<Texture> completeEvent)
        {
            if (string.IsNullOrEmpty(this.ImageId) == true)
            {
                Debug.LogWarning("バナー画像のImageIdが空のため読み込みしていません");
                return;
            }

            if (string.IsNullOrEmpty(this.ImageHash) == true)
            {
                Debug.LogWarning("バナー画像のImageHashが空のため読み込みしていません");
                return;
            }

            string fileString = string.Format("{0}image/banner/{1}_{2}.png", GameManager.ResourceServerAddress, this.ImageId, this.ImageHash);
            // Unlike LoadSprite, the loaded texture is only passed to the callback and is not
            // stored on the model.
            VELBEVEX.TextureLoader.LoadTextureOnCache(fileString, this.ImageId, this.ImageHash
                , (tex) =>
                {
                    completeEvent(tex);
                }
                , (msg) =>
                {
                    Debug.LogWarning("バナー画像の読み込みエラー : " + msg);
                }
            );
        }

        public void PreloadImage(GameObject obj)
        {
            // An empty callback is passed, so the only effect is that Icon is filled once loading
            // succeeds.
            LoadSprite(sp => { });
        }

        public void ExecuteBanner(Action initCallback, Action closeCallback)
        {
            // Runs before the branch for every transition type, including types the switch does
            // not handle.
            initCallback();
            Debug.Log("Transition ID:" + this.Id + " Type:" + this.TransitionType + " Value:" + this.TransitionValue);

            switch (this.TransitionType)
            {
                case BannerTransitionType.Webview:
                    // The web view base address and TransitionValue are joined directly.
                    // closeCallback is handed to the popup rather than called here.
                    var url = string.Format("{0}{1}", WebViewModel.BaseWebViewAddress, this.TransitionValue);
                    PopupWindowManager.OpenWebView(url, closeCallback);
                    break;
                case BannerTransitionType.OpenURL:
                    // The external URL opens and closeCallback then runs at once, since no popup
                    // stays open.
                    Application.OpenURL(this.TransitionValue);
                    closeCallback();
                    break;
                case BannerTransitionType.SceneChange:
                    Menu.MenuManager.Instance.ChangeScene(this.TransitionValue);
                    break;
                case BannerTransitionType.Shop:
                    int shopId = -1;
                    // If TransitionValue is not an integer, nothing opens and closeCallback is
                    // never called.
                    if (int.TryParse(this.TransitionValue, out shopId))
                    {
                        switch (shopId)
                        {
                            case 1:
                                var action = closeCallback;
                                Menu.ShopPopupManager.ShowIngotShopPopup(null, action);
                                break;
                            case 2:
                                // Shop id 2 shows an age confirmation that moves to the
                                // "PurchasePass" scene on confirm. The cancel action is empty, and
                                // closeCallback is not passed on.
                                Menu.ShopPopupManager.ShowAgeConfirmationPopup(() =>
                                {
                                    Marine.Menu.MenuManager.Instance.ChangeScene("PurchasePass");
                                }, () => { });
                                break;

                            default:
                                // Any other parsed id, including 0 or negative values, opens the
                                // item list for that id.
                                Menu.ShopPopupManager.ShowItemListPopup(shopId, closeCallback);
                                break;
                        }
                    }
                    break;
                case BannerTransitionType.Event:
                    int eventId = -1;
                    // If parsing fails, no event id is set, but the scene below still changes to
                    // "EventSelect".
                    if (int.TryParse(this.TransitionValue, out eventId))
                    {
                        Menu.Sally.EventModelManager.Instance.SetCurrentEventId(eventId);
                    }
                    Menu.MenuManager.Instance.ChangeScene("EventSelect");
                    break;
                case BannerTransitionType.Gacha:
                    int gachaId = 0;
                    // As with events, an unparsable value leaves the preselected gacha unchanged,
                    // and the scene still changes.
                    if (int.TryParse(this.TransitionValue, out gachaId))
                    {
                        Menu.Gacha.GachaModel.Instance.PreSelectedGachaId = gachaId;
                    }
                    Menu.MenuManager.Instance.ChangeScene("Gacha");
                    break;
            }
        }
    }    
}
