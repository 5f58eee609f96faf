/*
 * Model side of the ship level-up screen. It fetches the level-up list, per-ship bulk data and
 * level-up results, and passes each response to the base SetData. Every load takes one of three
 * routes: a server request when connected, SetData() with no response when not, or a tutorial path
 * before the tutorial ends. The constructor registers how a ship's before status is recorded.
 */
using System;
using VELBEVEX.Network;
using UniRx;

namespace Marine.Menu.Enhance.Ship
{
    /// <summary>インスタンスのレベルアップ画面にてMVPのModelにあたる処理</summary>
    public class ShipLevelUpModel : EnhanceLevelUpModelBase
    {
        public ShipLevelUpModel()
        {
            // When the base class asks for the before state, the ship is looked up in GameModel by
            // id and its current Status is passed to SetBefore.
            SetOnSetBefore((model)=>
            {
                var shipModel = SingletonClass<GameModel>.Instance.ShipModelList[model.Id];

                model.SetBefore(shipModel.Status);
            });
        }

        public override void LoadList(ConnectCompletedDelegate completedEvent, Action errorEvent)
        {
            if(GameManager.IsTutorialEnd){
                if( NetworkManager.Config.IsConnectServer )
                {
                    // リスト初期化用Requestを送る
                    var request = new ShipLevelupList();
                    request.OnRequestAsObservable().Subscribe(res=>
                    {
                        SetData(res.ResponseData);
                        completedEvent();
                    },(Exception ex)=>
                    {
                        // Errors are cast to NetworkException. Only ErrorLevel.Others shows a
                        // popup, with errorEvent as its callback, so other error levels reach
                        // neither callback here.
                        NetworkException err = (NetworkException)ex;
                        if( err.ErrorLevel == ErrorLevel.Others )
                        {
                            PopupWindowManager.NetworkError( err.Message, () => {
                                errorEvent();
                            });
                        }
                    });
                }
                else
                {
                    SetData();
                    completedEvent();
                }
            }else{
                // During the tutorial, the tutorial step advances first and the list comes from
                // the tutorial API instead of the ship request.
                SingletonClass<Marine.Tutorial.TutorialModel>.Instance.Next();
                SingletonClass<Marine.Tutorial.TutorialModel>.Instance.LoadApi<TutorialShipLevelupList>((req)=>{
                    SetData(req.ResponseData);
                    completedEvent();
                });
            }
        }

        public override void LoadBulk(long id,ConnectCompletedDelegate completedEvent)
        {
            if( NetworkManager.Config.IsConnectServer )
            {
                // 一括情報取得用Requestを送る
                var request = new ShipLevelupBulkInfo(id);
                request.OnRequestAsObservable().Subscribe(res=>
                {
                    SetData(id,res.ResponseData);
                    completedEvent();
                },(Exception ex)=>
                {
                    NetworkException err = (NetworkException)ex;
                    if( err.ErrorLevel == ErrorLevel.Others )
                    {
                        // A failed bulk load shows the popup with no callback, so completedEvent
                        // is never called for it.
                        PopupWindowManager.NetworkError( err.Message, null );
                    }
                });
            }
            else
            {
                SetData();
                completedEvent();
            }
        }
        
        public override void LoadLevelUp(long id,LevelUpType type,ConnectCompletedDelegate completedEvent,Action<NetworkResultCode> errorEvent)
        {
            if(GameManager.IsTutorialEnd){
                if( NetworkManager.Config.IsConnectServer )
                {
                    // レベルアップ用Requestを送る
                    var request = new ShipLevelupPlay(id,(int)type);
                    request.OnRequestAsObservable().Subscribe(res=>
                    {
                        SetData(res.ResponseData);
                        completedEvent();
                    },(Exception ex)=>
                    {
                        NetworkException nex = (NetworkException)ex;
                        if( nex.ErrorLevel == ErrorLevel.Others )
                        {
                            PopupWindowManager.NetworkError( nex.Message, () => {
                                // ErrorId is cast to NetworkResultCode so the caller receives the
                                // specific failure code.
                                errorEvent((NetworkResultCode)nex.ErrorId);
                            });
                        }
                    });
                }
                else
                {
                    SetData();
                    completedEvent();
                }
            }else{
                // In the tutorial no request is sent: the data is updated locally and completion
                // is reported at once.
                this.UpdateTutorialData();
                completedEvent();
            }
        }
    
        public override int GetLimitLevel()
        {
            // The cap comes from the ship currently selected in EnhanceModel.
            var shipModel = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;
            return shipModel.GetCapLevel();
        }
    }
}
