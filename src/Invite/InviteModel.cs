/*
 * Carries an invite code from the launch URL scheme to the server across login. Before login it
 * takes the code from a URL whose host is invite and saves it in PlayerPrefs; after login it sends
 * any saved code in a UserInvite request. Outcomes are reported through three events, which start
 * with empty handlers so raising them needs no null check. The saved code survives restarts until
 * the request succeeds or the server's answer clears it.
 */
using System;
using UnityEngine;
using LH.UrlScheme;
using VELBEVEX.Network;
using UniRx;

namespace Marine.Invite
{
    public class InviteModel
    {
        /// <summary>
        /// 招待コードをローカルに保存するキー
        /// </summary>
        private const string InviteCodeKey = "InviteCode";

        public event Action InviteSucceeded = () => { };
        public event Action InviteFailed = () => { };
        public event Action AlreadyInvited = () => { };

        /// <summary>
        /// When true, a failure whose ErrorLevel is not Others sends the request again at once
        /// instead of raising InviteFailed.
        /// </summary>
        public bool RetryUntilSuccess { get; set; }

        /// <summary>
        /// Must run before OnLoginComplete so that a code arriving by URL is already stored when
        /// the API call reads it.
        /// </summary>
        public void OnWillLogIn()
        {
            CheckAndUpdateStoredCode();
        }

        public void OnLoginComplete()
        {
            InvokeInviteCodeAPI();
        }

        /// <summary>
        /// アプリ起動時のURLスキームが招待コードに関するものだったら保存する。
        /// </summary>
        private void CheckAndUpdateStoredCode()
        {
            var url = UrlSchemeManager.GetURL();
            // With no launch URL there is nothing to store, and any previously saved code is left
            // as it is.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            Debug.Log("URLscheme: " + url);
            Uri result;
            try
            {
                result = new Uri(url);
            }
            catch
            {
                // A URL that System.Uri cannot parse raises InviteFailed and leaves any saved code
                // untouched.
                Debug.LogError("url-scheme could not be parsed!");
                InviteFailed();
                return;
            }
            if (result.Host == "invite")
            {
                var inviteCode = result.LocalPath.TrimStart('/');
                Debug.Log("InviteCode detected: " + inviteCode + "\nRaw url:" + url);
                UrlSchemeManager.ClearURL();
                SetSavedCode(inviteCode);
            }
        }

        private void SetSavedCode(string code)
        {
            PlayerPrefs.SetString(InviteCodeKey, code);
            // Save writes the preference to disk at once, so the code survives if the app is
            // closed before login finishes.
            PlayerPrefs.Save();
        }

        private string GetSavedCode()
        {
            return PlayerPrefs.GetString(InviteCodeKey, string.Empty);
        }

        private void ClearSavedCode()
        {
            PlayerPrefs.DeleteKey(InviteCodeKey);
        }

        private void InvokeInviteCodeAPI()
        {
            var code = GetSavedCode();
            // Nothing saved means no request is sent.
            if (string.IsNullOrEmpty(code))
            {
                return;
            }

            var request = new UserInvite(code);
            request.OnRequestAsObservable().Subscribe(
                success => {
                    Debug.Log("Invite Success");
                    // Deleting the code on success keeps it from being sent again on the next
                    // login.
                    ClearSavedCode();
                    InviteSucceeded();
                },
                ex => {
                var exception = ex as NetworkException;
                // Only Others-level errors are mapped to a NetworkResultCode; any other level
                // either retries or raises InviteFailed, depending on RetryUntilSuccess.
                if (exception.ErrorLevel == ErrorLevel.Others) {
                    var resultCode = (NetworkResultCode)exception.ErrorId;
                    Debug.Log("Invite Error! Code:" + exception.ErrorId + " Message:" + resultCode);
                    switch (resultCode) {
                    // Already invited also drops the code, but it raises AlreadyInvited instead of
                    // a failure.
                    case NetworkResultCode.InviteCompleted:
                        ClearSavedCode();
                        AlreadyInvited();
                        break;
                    case NetworkResultCode.InviteNotOpen:
                    case NetworkResultCode.InviteSelfId:
                    case NetworkResultCode.InviteInvitePlayerNotExists:
                    case NetworkResultCode.InviteInvalidId:
                        ClearSavedCode();
                        InviteFailed();
                        break;
                    // The code is kept and no event is raised, so the next OnLoginComplete sends
                    // it again.
                    case NetworkResultCode.InviteTutorialNotcompleted:
                        //保持
                        break;
                    // Unknown result codes are handled like a rejection: the code is dropped and
                    // InviteFailed is raised.
                    default:
                        Debug.LogWarning("Unknown invite error" + exception.ErrorId);
                        ClearSavedCode();
                        InviteFailed();
                        break;
                    }
                } else if (RetryUntilSuccess) {
                    InvokeInviteCodeAPI();
                } else {
                    InviteFailed();
                }
            });
        }
    }
}
