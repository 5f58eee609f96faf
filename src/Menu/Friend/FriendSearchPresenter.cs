/*
 * Runs the friend-search page. The search button checks the typed code against the player's own
 * code, then the friend list, then the 11-character length, and only after those checks asks
 * FriendModelManager to load a match. When the load finishes, the single result icon under
 * iconLayer is replaced and the OK button's Enable flag is set from whether SearchFriend holds a
 * result. The OK button reads that same SearchFriend to pick an error popup or a yes/no
 * confirmation that sends the request. The Twitter and LINE buttons post the manager's invite
 * message.
 */
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Friend
{
    public class FriendSearchPresenter : FriendPresenterBase
    {
        [SerializeField]
        private InputField input;
        [SerializeField]
        private Transform iconLayer;
        [SerializeField]
        private Button searchButton;
        [SerializeField]
        private Button lineButton;
        [SerializeField]
        private Button twitterButton;
        /// <summary>
        /// A code of any other length gets the CodeIsError popup before any load, so a 10-character
        /// entry never reaches LoadSearchId.
        /// </summary>
        private const int FriendCodeLength = 11;

        public override void OnAwake()
        {
            //InputFieldのCaretをいじる
            RectTransform caret = (RectTransform)this.input.transform.Find(input.gameObject.name + " Input Caret");
            // Find returns null when the input has no child with that name, so the caret
            // adjustment is skipped rather than throwing.
            if (caret != null)
            {
                //位置
                caret.anchoredPosition = new Vector2(0f, 10f);

                //サイズ
                Vector2 size = caret.sizeDelta;
                size.y = 20f;
                caret.sizeDelta = size;
            }

            //検索ボタン
            this.searchButton.OnClickAsObservableWithTime().Subscribe(_ => {
                FriendModelManager model = SingletonClass<FriendModelManager>.Instance;
                FriendModel searchResult = model.SearchFriend;
                // The checks run in order (own code, already a friend, then length) and the first
                // match wins, so entering your own 11-character code shows CodeIsMine and does not
                // load anything.
                if (SingletonClass<GameModel>.Instance.PlayerModel.Code == input.text)
                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendSearch), TextManager.Get(VELBEVEX.Text.Friend.CodeIsMine), null, false);
                else if (model.IsFriend(input.text))
                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendSearch), TextManager.Get(VELBEVEX.Text.Friend.CodeIsAlreadyFriend), null, false);
                else if (input.text.Length == FriendCodeLength)
                {
                    // The result is read from model.SearchFriend inside the callback, after the
                    // load finishes, not from the value read before the call.
                    model.LoadSearchId(
                    this.input.text,
                    () =>
                    {
                        FriendModel finder = model.SearchFriend;

                        //子を削除しないと、SetAsFirstSiblingが効かない
                        if (iconLayer.childCount > 0)
                            Destroy(iconLayer.GetChild(0).gameObject);

                        // A null result shows FriendNotFound and leaves iconLayer with no new
                        // icon, since the previous icon has already been scheduled for destruction
                        // above.
                        if (finder != null)
                        {
                            //友達ボタンを作る
                            CreateButton(iconLayer, finder);
                        }
                        else
                        {
                            PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendSearch), TextManager.Get(VELBEVEX.Text.Friend.FriendNotFound), null, false);
                        }
                        // Runs for both outcomes, so the OK button is disabled after a failed
                        // search and enabled after a hit.
                        UpdateButtonDisp();
                    });
                }
                else
                {
                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendSearch), TextManager.Get(VELBEVEX.Text.Friend.CodeIsError), null, false);
                }
            });

            //申請ボタン(OK)
            this.View.OKButton.OnClickAsObservable().Subscribe(_ => {
                // Reads SearchFriend when the button is clicked, so it reflects the last completed
                // search, not whatever is currently typed in the input.
                FriendModel searchResult = SingletonClass<FriendModelManager>.Instance.SearchFriend;

                if (searchResult == null)
                {
                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendRequest), TextManager.Get(VELBEVEX.Text.Friend.CodeIsError), null, false);
                }
                //既に友達の場合
                else if (searchResult.IsFriend)
                {
                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendRequest), TextManager.Get(VELBEVEX.Text.Friend.AlreadyFriend), null, false);
                }
                //友達依頼中の場合
                else if (SingletonClass<FriendModelManager>.Instance.IsRequestFriend(searchResult))
                {
                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendRequest), TextManager.Get(VELBEVEX.Text.Friend.AlreadyRequest), null, false);
                }
                else if (this.View.OKButton.Enable)
                {
                    // Reached only when a result exists, is not a friend, has no pending request,
                    // and the button is enabled. The result's Name is formatted into the
                    // FriendRequestConfirm template.
                    string title = TextManager.Get(VELBEVEX.Text.Friend.FriendRequest);
                    string message = string.Format(TextManager.Get(global::VELBEVEX.Text.Friend.FriendRequestConfirm), searchResult.Name);
                    string result = TextManager.Get(VELBEVEX.Text.Friend.FriendRequestResult);

                    this.ShowYesNoPopup(
                        title, 
                        message, 
                        () => {
                            // The request is sent only on the yes branch, and the completion popup
                            // reuses the title and result text read above.
                            searchResult.LoadRequest(()=> { PopupWindowManager.Open(title, result, null, false); });
                        }
                    );
                }
            });
            // The button starts disabled until a search completes; in this class only
            // UpdateButtonDisp sets it afterwards.
            View.OKButton.Enable = false;

            //ツイートボタン
            this.twitterButton.OnClickAsObservableWithTime().Subscribe(_ => {
                string message = SingletonClass<FriendModelManager>.Instance.InviteMessage;
                VELBEVEX.PluginManager.PostToTwitter(message, null);
            });

            //LINEボタン
            this.lineButton.OnClickAsObservableWithTime().Subscribe(_ => {
                string message = SingletonClass<FriendModelManager>.Instance.InviteMessage;
                VELBEVEX.PluginManager.PostTextToLine(message);
            });
        }

        /// <summary>
        /// Completes at once, because this page needs no preparation when it is switched to.
        /// </summary>
        public override void OnPageChange(System.Action onCompleted)
        {
            onCompleted();
        }

        /// <summary>
        /// ボタンの表示を更新
        /// </summary>
        private void UpdateButtonDisp()
        {
            if (SingletonClass<FriendModelManager>.Instance.SearchFriend != null)
                this.View.OKButton.Enable = true;
            else
                this.View.OKButton.Enable = false;
        }
    }
}
