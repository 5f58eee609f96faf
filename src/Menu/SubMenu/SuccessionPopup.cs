/*
 * Runs the account-transfer flow. When a server is configured, Show first fetches whether a
 * transfer password is already published, then opens the popup. The user enters a six-character
 * password. OK registers it, asking in a yes/no popup first if a password is already published,
 * and then shows the user id and password in a result popup. Closing that result popup also closes
 * this one. Failed requests show a network error only at ErrorLevel.Others.
 */
using System;
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.Text;
using Marine.Menu.Popup;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu
{
    public class SuccessionPopup : PopupPresenterBase
    {
        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private CommonButton okButton;
        
        [SerializeField]
        private InputField inputField;

        [SerializeField]
        private Button editButton;

        [SerializeField]
        private Text userIdText;

        [SerializeField]
        private SuccessionResultPopup resultPopup;

        [SerializeField]
        private SimpleYesNoPopupPresenter forceRegistPopup;

        [SerializeField]
        private SimplePopupPresenter errorPopup;

        /// <summary>
        /// Filled on end of editing and sent when registering.
        /// </summary>
        string password = string.Empty;

        string userId = string.Empty;

        public static void Show(SuccessionPopup prefab)
        {
            LoadInfo(() =>
            {
                SuccessionPopup popup = Instantiate(prefab);
                PopupWindow window = PopupWindowManager.Open(popup, () =>
                {
                    Destroy(popup.gameObject);
                });
                popup.Init(() =>
                {
                    window.Close();
                });
            });
        }

        public void Init(Action onClose)
        {
            // Kept for the result popup, which shows it together with the password.
            userId = GameModel.Instance.PlayerModel.Code;
            userIdText.text = userId;

            // 閉じるボタン
            closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClose());

            // OKボタン
            okButton.Enable = false;
            okButton.Button().OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
                // The button stays clickable while disabled; a click then opens the error popup
                // instead of registering.
                if (!okButton.Enable)
                {
                    ShowErrorPopup();
                    return;
                }

                // IsPublish is true once a password has been published, whether reported by the
                // server or set by LoadRegist. In that case the user must answer yes before
                // registering again.
                if (GameModel.Instance.PlayerModel.IsPublish)
                {
                    ShowForceRegistPopup(() => {
                        LoadRegist(() =>
                        {
                            onClose();
                        });
                    });
                }
                else
                {
                    LoadRegist(() =>
                    {
                        onClose();
                    });
                }
            });

            // 編集ボタン
            editButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => inputField.ActivateInputField());

            // 入力欄
            inputField.OnEndEditAsObservable().Subscribe(x => {
                // OK is enabled only for exactly six characters; for example, "12345" disables it.
                // The text is stored either way, but OK refuses to register while disabled.
                okButton.Enable = x.Length == 6;
                password = inputField.text;
            });
        }

        // 引き継ぎ情報を取得する
        static void LoadInfo(Action onOpen)
        {
            // Without a server connection the request is skipped and the popup opens with the
            // current IsPublish.
            if (NetworkManager.Config.IsConnectServer)
            {
                UserTransferInfo api = new UserTransferInfo();
                api.OnRequestAsObservable().Subscribe(args =>
                {
                    GameModel.Instance.PlayerModel.IsPublish = args.ResponseData.IsPublish;
                    onOpen();
                },
                ex =>
                {
                    // ネットワーク障害の類は致し方ないので、黙って失敗させる
                    NetworkException be = (NetworkException)ex;
                    // Only this error level shows a dialog. For any other level onOpen is never
                    // called, so the popup does not open.
                    if (be.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(be.Message);
                    }
                });
            }
            else
            {
                onOpen();
            }
        }

        // 登録API叩いてResultポップアップに移行する
        public void LoadRegist(Action onClose)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                UserTransferRegister api = new UserTransferRegister(password);
                api.OnRequestAsObservable().Subscribe(args =>
                {
                    // Marking the password as published makes the next OK ask for confirmation
                    // first.
                    GameModel.Instance.PlayerModel.IsPublish = true;
                    ShowResultPopup(onClose);
                },
                ex =>
                {
                    // ネットワーク障害の類は致し方ないので、黙って失敗させる
                    NetworkException be = (NetworkException)ex;
                    if (be.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(be.Message);
                    }
                });
            }
            else
            {
                GameModel.Instance.PlayerModel.IsPublish = true;
                ShowResultPopup(onClose);
            }
        }

        public void ShowResultPopup(Action onClose)
        {
            SuccessionResultPopup popup = Instantiate(resultPopup);
            // When the result window closes, it is destroyed and then onClose runs, which closes
            // this popup.
            PopupWindow window = PopupWindowManager.Open(popup, () =>
            {
                /* ポップアップが閉じたとき */
                Destroy(popup.gameObject);
                onClose();
            });

            popup.Init(userId, password, () =>
            {
                /* ポップアップを閉じるとき */
                window.Close();
            });
        }

        public void ShowForceRegistPopup(Action onOpen)
        {
            SimpleYesNoPopupPresenter popup = Instantiate(forceRegistPopup);
            // OKを押してポップアップを閉じたかどうか
            bool isOpen = false;
            PopupWindow window = PopupWindowManager.Open(popup, () =>
            {
                /* Windowが閉じられたとき */
                Destroy(popup.gameObject);

                // OKを押さずに閉じられていた場合は何もしない
                if (isOpen)
                {
                    // onOpen runs after the confirmation popup has been destroyed.
                    onOpen();
                }
            });
            popup.SetCloseObserver(() =>
            {
                window.Close();
            });
            popup.SetYesObserver(() =>
            {
                isOpen = true;
                window.Close();
            });
        }

        public void ShowErrorPopup()
        {
            SimplePopupPresenter popup = Instantiate(errorPopup);
            // The error popup opens over this one and is destroyed when its button closes the
            // window.
            PopupWindow window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
            });
            popup.Init(() =>
            {
                /* GoButtonを押したときにウインドウを閉じる */
                window.Close();
            });
        }
    }
}
