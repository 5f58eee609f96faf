/*
 * Runs the profile icon change screen. Initialize starts loading every icon and waits until the
 * asset loader no longer reports loading. It then fills the scroll list, marks the icon currently
 * set and binds the ingot text before calling onCompleted. Taps on owned icons move the selection
 * frame, tracked in selectedIcon, and taps on unowned ones open the purchase popup. LoadCompleted
 * wires the decision button, which sends an icon change only when the selection differs from the
 * set icon and returns to the UserProfile scene in every case.
 */
using Marine.Menu.UserProfile.ProfileIconChange.Popup;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Marine.Menu.UserProfile.ProfileIconChange
{
    public class ProfileIconChangePresenter : MonoBehaviour
    {
        [SerializeField]
        private ProfileIconButton originIconButton;

        [SerializeField]
        private BuyProfileIconPopupPresenter originBuyIconPopup;

        [SerializeField]
        private Button decisionButton;

        [SerializeField]
        private Text ingot;

        [SerializeField]
        private ScrollRect scrollRect;

        private ProfileIconButton selectedIcon;

        private UserIconModel model;

        private ScrollAssistant<ProfileIconButton> scroll = new ScrollAssistant<ProfileIconButton>();

        const int InGroupIconNum = 10;

        public void Initialize(UserIconModel model,System.Action onCompleted)
        {
            this.model = model;
            foreach (var icon in model.IconList)
            {
                icon.LoadIcon(gameObject);
            }

            // TakeWhile ends the stream on the first frame in which loading is over, and the list
            // is built in the completion callback; the per-frame handler does nothing.
            Observable.EveryUpdate().TakeWhile(_ => VELBEVEX.AssetBundle.AssetLoader.IsLoading)
            .Subscribe(_=>{}, () =>
            {
                scroll.Init(scrollRect, originIconButton,true);
                scroll.Load(model.IconList.Length, (item, index) =>
                {
                    var icon = model.IconList[index];
                    item.Initialize(icon, () =>
                    {
                        if(selectedIcon != null)
                        {
                            selectedIcon.SetSelection(false);
                        }
                        selectedIcon = item;
                        selectedIcon.SetSelection(true);
                    },()=> {
                        OpenBuyProfileIconPopup(icon,item);
                    });

                    // Marks the icon the user has set now, which can differ from the selected one.
                    if (this.model.IconId == icon.Id)
                    {
                        item.SetSetting(true);
                    }
                });

                ingot.text = this.model.Ingot.ToString();
                // Refreshes the ingot text on each change; the subscription is tied to the ingot
                // Text object.
                this.model.Ingot.Subscribe(_ =>
                {
                    ingot.text = this.model.Ingot.ToString();
                }).AddTo(ingot);
                onCompleted();
            }).AddTo(this);
        }

        public void LoadCompleted()
        {
            decisionButton.OnClickAsObservableWithTime(1.0f).Subscribe(_=>
            {
                // No request is sent when nothing is selected or the selection is already the set
                // icon; success and failure of the update both return to UserProfile.
                if (selectedIcon != null && selectedIcon.Id != model.IconId)
                {
                    model.LoadIconUpdate(selectedIcon.Id, () =>
                    {
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("UserProfile");
                    }, () =>
                    {
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("UserProfile");
                    });
                } else
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("UserProfile");
                }
            });
        }

        void OpenBuyProfileIconPopup(UserIconModel.IconData data,ProfileIconButton button)
        {
            var popup = Instantiate(originBuyIconPopup);

            // Captured by the close callback below; it is set to true before window.Close, so the
            // result message shows only after a successful purchase.
            bool isBuyOk = false;

            // Closing the window always destroys the popup instance.
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
                if (isBuyOk)
                {
                    string title = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.UserProfile.BuyResultPopupTitle);
                    string text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.UserProfile.BuyResultPopupText);
                    PopupWindowManager.Open(title, text);
                }
            });

            popup.Initialize(model,data,()=> {
                model.LoadBuy(data, () =>
                {
                    // After a purchase, the bought icon becomes both the selected icon and the
                    // only one marked as set.
                    if(selectedIcon != null)
                    {
                        selectedIcon.SetSelection(false);
                    }
                    foreach (var item in scroll.Items)
                    {
                        item.SetSetting(false);
                    }
                    selectedIcon = button;
                    button.SetSetting(true);
                    button.SetSelection(true);
                    isBuyOk = true;
                    window.Close();
                }, () =>
                {
                    // When the purchase fails, the data is reloaded and the whole list rebuilt
                    // through Initialize, which closes the window when done; if reloading fails,
                    // the menu goes back.
                    model.LoadData(() =>
                    {
                        Initialize(model, () =>
                        {
                            window.Close();
                        });
                    }, () =>
                    {
                        SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                    });
                });
            },() =>
            {
                window.Close();
            });
        }

    }
}
