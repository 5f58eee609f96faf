/*
 * Holds the pass-purchase screen's state as a singleton: the player's ingot and VIP data, the list
 * of purchasable passes, and the ingot count from the last purchase. LoadPassInfo fills Player and
 * PassList from the pass-info response, and hands the same response to the shop model's
 * purchase-limit update. SetPlayerData and PlayerData.Update refresh the player after a purchase.
 * Presenters read Player, RegularPass, GoldPass and ProductIds, so LoadPassInfo must have
 * completed before those are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using Marine.Menu.Shop;

namespace Marine.Menu.PurchasePass
{
    public class PassModel : SingletonClass<PassModel>
    {
        public PlayerData Player { get; private set; }
        public List<PassData> PassList { get; private set; }

        /// <summary>
        /// Finds the entry whose Id equals the RegularPass enum value. It is null when the server
        /// list has no such entry, and PassList must already be loaded.
        /// </summary>
        public PassData RegularPass
        {
            get { return PassList.FirstOrDefault(p => p.Id == (int)PassType.RegularPass); }
        }

        public PassData GoldPass
        {
            get { return PassList.FirstOrDefault(p => p.Id == (int)PassType.GoldPass); }
        }

        /// <summary>
        /// Store product ids of every pass, in list order, used to initialize in-app purchasing.
        /// Select throws if PassList is still null.
        /// </summary>
        public string[] ProductIds { get { return PassList.Select(x => x.ProductId).ToArray(); } }

        /// <summary>
        /// Ingot count shown on the purchase result popup. It only changes through
        /// SetPurchasedGetIngot.
        /// </summary>
        public int PurchasedGetIngot { get; private set; }

        public void LoadPassInfo(Action completeEvent, Action<NetworkException> errorEvent)
        {
            var req = new PurchasePassInfo();
            // On success the fields are set before completeEvent runs, so callers can read Player
            // and PassList inside it. The shop model's purchase limit is refreshed from the same
            // response, and CheckPurchasePass later compares that limit against the pass price.
            req.OnRequestAsObservable().Subscribe(c =>
            {
                Player = new PlayerData(c.ResponseData.Player);
                SingletonClass<ShopModel>.Instance.UpdatePurchaseLimit(c.ResponseData);
                PassList =
                    c.ResponseData.PassList.Select(p => new PassData(p)).ToList();
                completeEvent();
            }, (ex) =>
            {
                // The cast yields null for any exception that is not a NetworkException.
                errorEvent(ex as NetworkException);
            });
        }

        /// <summary>
        /// Replaces Player with a new instance, unlike PlayerData.Update, which changes the
        /// existing one in place.
        /// </summary>
        public void SetPlayerData(PurchasePassBuy.ResponseBody.BasicData data)
        {
            Player = new PlayerData(data);
        }

        public void SetPurchasedGetIngot(int num)
        {
            PurchasedGetIngot = num;
        }

        /// <summary>
        /// Snapshot of the player's currencies, VIP state and currently held pass. Its properties
        /// are set only by the constructors and the Update overloads.
        /// </summary>
        public class PlayerData
        {
            public PlayerData(PurchasePassInfo.ResponseBody.BasicData.PlayerData data)
            {
                IsRankup = false;
                ChargeIngot = data.ChargeIngot;
                FreeIngot = data.FreeIngot;
                PurchaseRank = data.PurchaseRank;
                VipRank = data.VipRank;
                IconId = data.IconId;
                NextVipRankPrice = data.NextVipRankPrice;
                PurchasedPass = new PurchasedPassData(data.PurchasedPass);
            }

            /// <summary>
            /// PurchaseRank is not assigned here, so it keeps the default 0. IsRankup is taken from
            /// the buy response.
            /// </summary>
            public PlayerData(PurchasePassBuy.ResponseBody.BasicData data)
            {
                IsRankup = data.IsVipRankup;
                ChargeIngot = data.Player.ChargeIngot;
                FreeIngot = data.Player.FreeIngot;
                VipRank = data.Player.VipRank;
                IconId = data.Player.IconId;
                NextVipRankPrice = data.Player.NextVipRankPrice;
                PurchasedPass = new PurchasedPassData(data.Player.PurchasedPass);
            }

            public int ChargeIngot { get; private set; }
            public int FreeIngot { get; private set; }
            public int PurchaseRank { get; private set; }
            public int VipRank { get; private set; }
            public int IconId { get; private set; }
            public int NextVipRankPrice { get; private set; }
            public PurchasedPassData PurchasedPass { get; private set; }
            public bool IsRankup { get; private set; }

            /// <summary>
            /// Overwrites every field except PurchaseRank, which keeps its earlier value.
            /// PurchasedPass is rebuilt as a new object.
            /// </summary>
            public void Update(PurchasePassBuy.ResponseBody.BasicData data)
            {
                IsRankup = data.IsVipRankup;
                ChargeIngot = data.Player.ChargeIngot;
                FreeIngot = data.Player.FreeIngot;
                VipRank = data.Player.VipRank;
                IconId = data.Player.IconId;
                NextVipRankPrice = data.Player.NextVipRankPrice;
                PurchasedPass = new PurchasedPassData(data.Player.PurchasedPass);
            }

            public void Update(DebugPurchase.ResponseBody.BasicData data)
            {
                IsRankup = data.IsVipRankup;
                ChargeIngot = data.Player.ChargeIngot;
                FreeIngot = data.Player.FreeIngot;
                VipRank = data.Player.VipRank;
                IconId = data.Player.IconId;
                NextVipRankPrice = data.Player.NextVipRankPrice;
                PurchasedPass = new PurchasedPassData(data.Player.PurchasedPass);
            }

            /// <summary>
            /// The pass the player already holds. The presenter treats Id 0 as holding none.
            /// RestDate is shown as remaining days, and RestCount and MaxCount as remaining
            /// receipts out of the total.
            /// </summary>
            public class PurchasedPassData
            {
                public PurchasedPassData(PassInfoData data)
                {
                    Id = data.Id;
                    RestDate = data.RestDate;
                    RestCount = data.RestCount;
                    MaxCount = data.MaxCount;
                }

                public int Id { get; private set; }
                public int RestDate { get; private set; }
                public int RestCount { get; private set; }
                public int MaxCount { get; private set; }
            }
        }

        /// <summary>
        /// One purchasable pass. Id matches a PassType value, ProductId is the store product id,
        /// and Price is compared against the remaining purchase limit.
        /// </summary>
        public class PassData
        {
            public PassData(PurchasePassInfo.ResponseBody.BasicData.PassData data)
            {
                Id = data.Id;
                ProductId = data.ProductId;
                Price = data.Price;
            }

            public int Id { get; private set; }
            public string ProductId { get; private set; }
            public int Price { get; private set; }
        }
    }
}
