/*
 * Holds the data for moving an account to this device and runs the two server steps for it.
 * LoadTransferConfirm stores the id and password, asks the server about the account and fills in
 * the name, grade, ingot count and remaining attempts. LoadTransferPlay sends the same id and
 * password to perform the transfer, so it has to be called second. With server connection off in
 * NetworkManager's config, both report success without using the network.
 */
using System;
using UnityEngine.UI;
using UniRx;
using VELBEVEX;
using VELBEVEX.Network;

namespace Marine.Top
{
    /// <summary>
    /// <para> 引継ぎモデル </para>
    /// </summary>
    public class TransferModel
    {
        public string UserId { get; private set; }
        public string Password { get; private set; }
        public string UserName { get; private set; }
        public string Grade { get; private set; }
        public int Ingot { get; private set; }
        public int RestChallengeCount { get; private set; }

        public void LoadTransferConfirm(string id, string password, Action onCompleted, Action onError)
        {
            this.UserId = id;
            this.Password = password;

            if(NetworkManager.Config.IsConnectServer)
            {
                var command = new UserTransferConfirm(this.UserId, this.Password);
                command.OnRequestAsObservable<UserTransferConfirm>().Subscribe(info =>
                {
                    var basicData = info.ResponseData;

                    // This is stored before success is checked, so the remaining attempt count is
                    // updated even when the id or password is rejected.
                    this.RestChallengeCount = basicData.RestChallengeCount;

                    if(basicData.IsSucceeded)
                    {
                        this.UserName = basicData.Player.Name;
                        // The grade text is not sent by the server; it is the Name of the grade
                        // that BasicAssets maps to the player's level.
                        this.Grade = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetGrade(basicData.Player.Level).Name;
                        this.Ingot = basicData.Player.Ingot;
                        onCompleted();                        
                    }
                    else
                    {
                        onError();
                    }
                },
                (ex) =>
                {
                    // Errors are cast to NetworkException, and only level Others shows a network
                    // error popup here.
                    var exception = (NetworkException)ex;
                    if(exception.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(exception.Message);
                    }
                });
            }
            else
            {
                this.UserName = "テストユーザー名";
                this.Grade = "上級大佐";
                this.Ingot = 1000;
                onCompleted ();
            }
        }

        public void LoadTransferPlay(Action onCompleted, Action onError)
        {
            if(NetworkManager.Config.IsConnectServer)
            {
                var command = new UserTransferPlay(this.UserId, this.Password);
                command.OnRequestAsObservable<UserTransferPlay>().Subscribe(info =>
                {
                    onCompleted();
                },
                (ex) =>
                {
                    var exception = (NetworkException)ex;
                    if(exception.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(exception.Message, () =>
                        {
                            // onError runs from the error popup's callback rather than at once.
                            onError();
                        });
                    }
                });
            }
            else
            {
                onCompleted();
            }
        }
    }
}
