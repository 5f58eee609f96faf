/*
 * Holds a player's profile data and binds it to the profile screen. UserProfileModel loads the
 * profile from the server, or only a grade resource offline, and sends rename and description
 * updates. UserProfilePresenter.Initialize hands the model to UserProfileView and subscribes to
 * the screen's buttons and input fields. The presenter cleans and clips edited text before the
 * model sends it, and the text the server returns is written back into the field. OpenKeyboard and
 * OnDisable share the keyboard field so that a keyboard still open is hidden when the component is
 * disabled.
 */
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.Text;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.UserProfile
{
    /// <summary>
    /// Properties have private setters and change only through SetData and the Load methods.
    /// GradeName and GradeIcon read gradeResource, so a SetData overload must have run before they
    /// are used.
    /// </summary>
    public class UserProfileModel
    {
        public GradeResource gradeResource;
        public UserProfileModel()
        {
        }
        public string Code
        {
            get;
            private set;
        }
        public string Name
        {
            get;
            private set;
        }

        public int IconId
        {
            get;
            private set;
        }

        public int Grade
        {
            get;
            private set;
        }

        public int Level
        {
            get;
            private set;
        }

        public int CurrentExp
        {
            get;
            private set;
        }

        public int MaxExp
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public UserProfileModel.PvpInfoData PvpInfo
        {
            get;
            private set;
        }

        public UserProfileModel.GuildInfoData GuildInfo
        {
            get;
            private set;
        }

        public string GradeName
        {
            get
            {
                return this.gradeResource.Name;
            }
        }

        public Sprite GradeIcon
        {
            get
            {
                return this.gradeResource.icon;
            }
        }

        /// <summary>
        /// On success, SetData runs before onCompleted. A failure at a level other than
        /// ErrorLevel.Others calls neither callback.
        /// </summary>
        public void LoadData(ConnectCompletedDelegate onCompleted, Action onError)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                VELBEVEX.Network.Profile request = new VELBEVEX.Network.Profile();
                ObservableExtensions.Subscribe<VELBEVEX.Network.Profile>(request.OnRequestAsObservable<VELBEVEX.Network.Profile>(), delegate (VELBEVEX.Network.Profile response) {
                    this.SetData(response.ResponseData);
                    onCompleted();
                }, delegate (Exception ex) {
                    NetworkException exception = (NetworkException)ex;
                    if (exception.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(exception.Message, onError);
                    }
                });
            }
            else
            {
                this.SetData();
                onCompleted();
            }
        }

        /// <summary>
        /// Offline, only the grade resource for grade 2 is loaded. Name, Code and Description stay
        /// null, the numeric fields stay zero, and so IconId is 0.
        /// </summary>
        public void SetData()
        {
            this.gradeResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetGrade(2);
        }

        public void SetData(VELBEVEX.Network.Profile.ResponseBody.BasicData data)
        {
            VELBEVEX.Network.Profile.ResponseBody.BasicData.PlayerData playerData = data.Player;
            // Code comes from the shared PlayerModel, not from the response.
            this.Code = SingletonClass<GameModel>.Instance.PlayerModel.Code;
            this.Name = playerData.Name;
            this.IconId = playerData.IconId;
            this.Grade = playerData.Grade;
            this.Level = playerData.Level;
            this.CurrentExp = playerData.CurrentExp;
            this.MaxExp = playerData.MaxExp;
            this.Description = playerData.Description;
            // PvpInfoData and GuildInfoData are structs, so each is built in a local and assigned
            // whole. C# does not allow setting a member of a struct through a property getter.
            UserProfileModel.PvpInfoData pvpInfo;
            pvpInfo = new UserProfileModel.PvpInfoData();
            pvpInfo.RankName = playerData.PvpInfo.RankName;
            pvpInfo.Ranking = playerData.PvpInfo.Ranking;
            pvpInfo.MaxConsecutiveWinCount = playerData.PvpInfo.MaxConsecutiveWinCount;
            this.PvpInfo = pvpInfo;
            UserProfileModel.GuildInfoData guildInfo;
            guildInfo = new UserProfileModel.GuildInfoData();
            guildInfo.Id = playerData.GuildInfo.Id;
            guildInfo.Name = playerData.GuildInfo.Name;
            this.GuildInfo = guildInfo;
            // The grade resource is looked up last, from the Grade just copied.
            this.gradeResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetGrade(this.Grade);
        }

        /// <summary>
        /// The stored name comes from the response's AfterPlayerName, which is also passed to
        /// PlayerModel.ChangeName. On failure, onCompleted is not called and the popup gets no
        /// callback. Offline, the requested name is echoed back without changing Name.
        /// </summary>
        public void LoadRename(string name, Action<string> onCompleted)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                ProfileRename request = new ProfileRename(name);
                ObservableExtensions.Subscribe<ProfileRename>(request.OnRequestAsObservable<ProfileRename>(), delegate (ProfileRename response) {
                    this.Name = response.ResponseData.AfterPlayerName;
                    SingletonClass<GameModel>.Instance.PlayerModel.ChangeName(this.Name);
                    onCompleted(this.Name);
                }, delegate (Exception ex) {
                    NetworkException exception = (NetworkException)ex;
                    if (exception.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(exception.Message, null);
                    }
                });
            }
            else
            {
                onCompleted(name);
            }
        }

        /// <summary>
        /// Only this model's Description is updated, since nothing is passed to PlayerModel.
        /// Offline, the text is echoed back and Description keeps its old value.
        /// </summary>
        public void LoadDescriptionUpdate(string description, Action<string> onCompleted)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                ProfileDescriptionUpdate request = new ProfileDescriptionUpdate(description);
                ObservableExtensions.Subscribe<ProfileDescriptionUpdate>(request.OnRequestAsObservable<ProfileDescriptionUpdate>(), delegate (ProfileDescriptionUpdate response) {
                    this.Description = response.ResponseData.AfterDescription;
                    onCompleted(response.ResponseData.AfterDescription);
                }, delegate (Exception ex) {
                    NetworkException exception = (NetworkException)ex;
                    if (exception.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(exception.Message, null);
                    }
                });
            }
            else
            {
                onCompleted(description);
            }
        }

        public void LoadIcon(GameObject obj, Action<Sprite> onCompleted)
        {
            IconLoader.LoadProfileIcon(obj, this.IconId, onCompleted);
        }

        public struct PvpInfoData
        {
            public string RankName
            {
                get;
                set;
            }

            public int Ranking
            {
                get;
                set;
            }

            public int MaxConsecutiveWinCount
            {
                get;
                set;
            }
        }

        public struct GuildInfoData
        {
            public int Id
            {
                get;
                set;
            }

            public string Name
            {
                get;
                set;
            }
        }
    }

    public class UserProfilePresenter : MonoBehaviour
    {
        /// <summary>
        /// Character caps the presenter applies before any request. Text past the cap is cut with
        /// Remove.
        /// </summary>
        private const int NameLimit = 10;
        private const int DescriptionLimit = 40;
        [SerializeField]
        private UserProfileView view;

        /// <summary>
        /// Keyboard opened by OpenKeyboard, kept so OnDisable can hide it, and cleared when that
        /// keyboard finishes.
        /// </summary>
        private TouchScreenKeyboard keyboard;

        public UserProfilePresenter()
        {
        }
        /// <summary>
        /// Fills the view from the model, then wires each control. The edit buttons only focus
        /// their input fields, and the end-edit handlers do the cleanup and sending.
        /// </summary>
        public void Initialize(UserProfileModel model)
        {
            this.view.SetData(model);
            ObservableExtensions.Subscribe<Unit>(this.view.ChangeIconButton.OnClickAsObservableWithTime(0.5f), delegate (Unit _) {
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("UserProfileIconChange", null, null, false, TransitionType.Loading);
            });
            ObservableExtensions.Subscribe<string>(this.view.NameInputField.OnEndEditAsObservable(), delegate (string text) {
                // Strips leading ASCII spaces and ideographic spaces (U+3000) one at a time, while
                // inner and trailing spaces stay. On an empty string IndexOf returns -1, so the
                // loop ends.
                while (text.IndexOf(' ') == 0 || text.IndexOf('　') == 0)
                {
                    text = text.Substring(1);
                }
                // Trimming happens before clipping, so spaces removed at the start do not count
                // toward the cap. For example, "  ABCDEFGHIJKL" becomes "ABCDEFGHIJKL" and then
                // "ABCDEFGHIJ".
                if (text.Length > NameLimit)
                {
                    text = text.Remove(NameLimit);
                }
                this.view.NameInputField.text = text;
                // An empty or all-space name is not sent. After the warning popup, the field is
                // reset to the model's current name.
                if (string.IsNullOrEmpty(text))
                {
                    string str = TextManager.Get(VELBEVEX.Text.UserProfile.NameEditWarning);
                    PopupWindowManager.Warning(str, delegate {
                        this.view.NameInputField.text = model.Name;
                    });
                }
                else if (model.Name != text)
                {
                    // A request is sent only when the cleaned name differs from the model's, and
                    // the field then shows whatever name the server returned.
                    model.LoadRename(text, delegate (string afterText) {
                        this.view.NameInputField.text = afterText;
                    });
                }
            });
            ObservableExtensions.Subscribe<Unit>(this.view.NameEditButton.OnClickAsObservableWithTime(0.5f), delegate (Unit _) {
                this.view.NameInputField.ActivateInputField();
            });
            ObservableExtensions.Subscribe<string>(this.view.DescriptionInputField.OnEndEditAsObservable(), delegate (string text) {
                // Line breaks are removed before clipping, so they never count toward the
                // 40-character cap.
                text = text.Replace("\n", string.Empty);
                text = text.Replace("\r", string.Empty);
                if (text.Length > DescriptionLimit)
                {
                    text = text.Remove(DescriptionLimit);
                }
                // When the text is unchanged, no request is sent, but the cleaned text is still
                // written back so stripped line breaks or clipped characters disappear from the
                // field.
                if (model.Description != text)
                {
                    model.LoadDescriptionUpdate(text, delegate (string afterText) {
                        this.view.DescriptionInputField.text = afterText;
                    });
                }
                else
                {
                    this.view.DescriptionInputField.text = text;
                }
            });
            ObservableExtensions.Subscribe<Unit>(this.view.DescriptionEditButton.OnClickAsObservableWithTime(0.5f), delegate (Unit _) {
                this.view.DescriptionInputField.ActivateInputField();
            });
            ObservableExtensions.Subscribe<Unit>(this.view.IDCopyButton.OnClickAsObservableWithTime(0.5f), delegate (Unit _) {
                // Copies the model's Code, which came from PlayerModel, not the displayed text.
                PluginManager.SetClipBoard(model.Code);
            });
        }
        /// <summary>
        /// Opens the platform keyboard and checks it on each Update until done, and Take(1) ends
        /// the subscription after the first done frame. onCompleted runs only when the user did not
        /// cancel and the text changed, so opening with "Bob" and confirming "Bob" calls nothing.
        /// </summary>
        public void OpenKeyboard(string text, Action<string> onCompleted)
        {
            TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(text);
            ObservableExtensions.Subscribe<Unit>(Observable.Take<Unit>(Observable.Where<Unit>(this.UpdateAsObservable(), (Unit x) => keyboard.done), 1), delegate (Unit __) {
                if (!keyboard.wasCanceled && keyboard.text != text)
                {
                    onCompleted(keyboard.text);
                }
                this.keyboard = null;
            });
            this.keyboard = keyboard;
        }
        /// <summary>
        /// Hides a keyboard still open when this component is disabled.
        /// </summary>
        public void OnDisable()
        {
            if (this.keyboard != null)
            {
                this.keyboard.active = false;
            }
        }
    }
}
