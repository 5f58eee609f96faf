/*
 * Model for ship over-limit. LoadInfo and LoadPlay send the info and play requests for
 * EnhanceModel's selected ship, or call SetData() when offline. The two SetData overloads fold
 * each response into the over-limit fields. The info overload refreshes them from the selected
 * ship. The play overload also records before and after status, the animation values and the ships
 * used as materials.
 */
using System;
using System.Collections.Generic;
using VELBEVEX.Network;
using UniRx;

namespace Marine.Menu.Enhance.Ship
{
    /// <summary>限界突破のModel</summary>
    public class ShipOverLimitModel : EnhanceOverLimitModelBase
    {
        /// <summary>
        /// Holds the ships used as materials in the last play, kept for display after they are
        /// removed from GameModel.
        /// </summary>
        private List<ShipModel> materialImageList = new List<ShipModel>();

        public List<ShipModel> MaterialImageList{ get{ return this.materialImageList; } }

        public override void SetData(ShipOverlimitInfo.ResponseBody.BasicData data)
        {
            base.SetData(data);

            // After the base call, the over-limit fields are replaced with the selected ship's
            // values.
            ShipModel shipModel = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;
            this.OverLimit = shipModel.Overlimit;
            this.MaxOverlimit = shipModel.MaxOverlimit;
            this.NeedCurrency = shipModel.OverlimitCurrency;
            this.NeedExp = shipModel.OverlimitExp;
            this.Capability = shipModel.Capability;
        }

        public override void SetData(ShipOverlimitPlay.ResponseBody.BasicData data)
        {
            // The animation values are read before base.SetData and the ship update, so they
            // describe the state before this play.
            this.AnimeOverlimitExp = OverlimitExp;
            this.AnimeOverlimitBefore = this.OverLimit;
            this.AnimeOverlimitAfter = this.NextOverlimit;

            base.SetData(data);

            // StatusBefore has to be read before UpdateShipStatus, which returns the ship model
            // holding the new values used below.
            this.StatusBefore = SingletonClass<GameModel>.Instance.ShipModelList[data.UpdateShip.Id].Status;
            ShipModel shipModel = SingletonClass<GameModel>.Instance.UpdateShipStatus(data.UpdateShip);

            this.StatusAfter = shipModel.Status;
            this.OverLimit = shipModel.Overlimit;
            this.MaxOverlimit = shipModel.MaxOverlimit;
            this.NeedExp = shipModel.OverlimitExp;
            this.NeedCurrency = shipModel.OverlimitCurrency;
            this.Capability = shipModel.Capability;

            // The list is cleared on each play. Each used id is looked up before RemoveShip is
            // called for it, so the model is still available here for display.
            this.materialImageList.Clear();
            foreach( var id in data.UseShipIds )
            {
                ShipModel model = SingletonClass<GameModel>.Instance.ShipModelList[id];
                this.materialImageList.Add( model );
                SingletonClass<GameModel>.Instance.RemoveShip(id);
            }
        }


        /// <summary>通信を行い、情報を取得する</summary>
        public override void LoadInfo(ConnectCompletedDelegate completedEvent,Action errorEvent )
        {
            if( NetworkManager.Config.IsConnectServer )
            {
                // The request targets EnhanceModel's selected ship, which must be set before this
                // call.
                long shipId = SingletonClass<EnhanceModel>.Instance.SelectedShipModel.Id;
                // 情報取得用Requestを送る
                var request = new ShipOverlimitInfo(shipId);
                request.OnRequestAsObservable().Subscribe(res=>
                {
                    SetData(res.ResponseData);
                    completedEvent();
                },(Exception ex)=>
                {
                    // Only ErrorLevel.Others shows a popup, with errorEvent as its callback.
                    // completedEvent is not called on failure.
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
        }

        /// <summary>強化を実行</summary>
        public override void LoadPlay(long[] materialIds,ConnectCompletedDelegate completedEvent,Action<NetworkResultCode> errorEvent)
        {
            if( NetworkManager.Config.IsConnectServer )
            {
                // The ships removed afterwards come from the response's UseShipIds, not from
                // materialIds.
                long shipId = SingletonClass<EnhanceModel>.Instance.SelectedShipModel.Id;
                // 限界突破実行用Requestを送る
                var request = new ShipOverlimitPlay(shipId, materialIds );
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
                            errorEvent( (NetworkResultCode)nex.ErrorId );
                        });
                    }
                });
                
            }
            else
            {
                SetData();
                completedEvent();
            }
        }
    }
}
