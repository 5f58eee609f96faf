/*
 * Holds the hiring state as a singleton: the town id, the list of hireable crew, the selection
 * (master id plus slot id), released town ids, refresh timing and prices, rarity and the VIP flag.
 * Each of the three requests uses the stored town. The list request replaces the list, pushes
 * currency, ingot and ticket holdings into ItemManager and selects the first crew. The update
 * request rebuilds the list the same way after an early paid refresh. The buy request hires the
 * selected pair and adds the crew to GameModel. Initialize only records the town, so it must come
 * before a list request for a new town.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using UniRx;

namespace Marine.Menu.Home.Port.Employment
{
    public class EmploymentModel : SingletonClass<EmploymentModel>
    {
        /// <summary>
        /// Stays 1 until Initialize stores the caller's town.
        /// </summary>
        int townId = 1;

        public int TownId
        {
            get
            {
                return this.townId;
            }
        }

        /// <summary>
        /// Forms the selection together with selectedSlotId; both stay 0 until a list request
        /// selects a crew or SetSelectedCrew is called.
        /// </summary>
        int selectedCrewId = 0;

        public int SelectedCrewId
        {
            get { return this.selectedCrewId; }
        }

        int selectedSlotId = 0;

        public int SelectedSlotId
        {
            get { return this.selectedSlotId; }
        }

        /// <summary>
        /// Exposed by reference, so callers iterate the same list instance that the requests clear
        /// and refill.
        /// </summary>
        List<EmployableCrewModel> employableCrewList = new List<EmployableCrewModel>();

        public List<EmployableCrewModel> EmployableCrewList
        {
            get { return this.employableCrewList; }
        }

        int[] releasedTownIds;

        public int[] ReleasedTownIds
        {
            get { return this.releasedTownIds; }
        }

        /// <summary>
        /// Stored as received from the server and turned into a span only by GetRestTimeToReload.
        /// </summary>
        long listUpdateTime;

        public long ListUpdateTime
        {
            get { return this.listUpdateTime; }
        }

        /// <summary>
        /// The ingot price of an early refresh; HasListUpdateIngot compares the held ingot total
        /// against it.
        /// </summary>
        int listUpdateIngot;

        public int ListUpdateIngot
        {
            get { return this.listUpdateIngot; }
        }

        /// <summary>
        /// The ticket price of an early refresh: its type and id pick the item to look up, and its
        /// Quantity is how many are needed. It is set only by the list request, so an update
        /// request keeps the previous value.
        /// </summary>
        ItemModel listUpdateTicket;

        public ItemModel ListUpdateTicket
        {
            get { return this.listUpdateTicket; }
        }

        int crewRarity;

        public int CrewRarity
        {
            get { return this.crewRarity; }
        }
        
        bool isVipEffected;

        public bool IsVipEffected
        {
            get { return this.isVipEffected; }
        }

        /// <summary>
        /// True when either payment, ticket or ingots, currently covers its price.
        /// </summary>
        public bool HasListUpdateItem
        {
            get { return HasListUpdateIngot() || HasListUpdateTicket(); }
        }

        /// <summary>
        /// Delegates to TimeManager; a span of zero or less is what the manager treats as the
        /// refresh being due.
        /// </summary>
        public TimeSpan GetRestTimeToReload()
        {
            return SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(this.listUpdateTime);
        }

        /// <summary>
        /// Only records the town; the list, selection and prices keep their values until the next
        /// successful list request.
        /// </summary>
        public void Initialize(int townId)
        {
            this.townId = townId;
        }

        // クルーリストを取得
        public void SendJobCrewListRequest(System.Action completedEvent, System.Action<NetworkException> onError)
        {
            // The request is built from the town stored by Initialize.
            JobCrewList request = new JobCrewList(this.townId);
            request.OnRequestAsObservable<JobCrewList>().Subscribe(
                (o) => {
                    JobCrewList.ResponseBody.BasicData responseData = o.ResponseData;

                    this.releasedTownIds = responseData.ReleasedCountryIds;
                    // Holdings are written into ItemManager before the list is built, so the new
                    // crew models' affordability checks read fresh values.
                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, responseData.Player.Currency);
                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, responseData.Player.Ingot);
                    SingletonClass<ItemManager>.Instance.SetData(responseData.Player.Ticket);

                    // Cleared and refilled in place, so the list instance handed out earlier stays
                    // valid.
                    this.employableCrewList.Clear();
                    foreach (JobCrewList.ResponseBody.BasicData.CrewData crewData in responseData.CrewList)
                    {
                        EmployableCrewModel crew = new EmployableCrewModel(crewData, crewData.SlotId, crewData.Currency, new ItemModel(crewData.Ration));
                        this.employableCrewList.Add(crew);
                    }


                    // 最上位のクルーを選択状態にする
                    EmployableCrewModel firstCrew = employableCrewList.FirstOrDefault();
                    // With an empty response the old selection ids are kept, but
                    // GetSelectedCrewModel then returns null because no entry matches.
                    if (firstCrew != null)
                    {
                        this.selectedCrewId = firstCrew.MasterId;
                        this.selectedSlotId = firstCrew.SlotId;
                    }

                    // クルー一覧更新情報
                    this.listUpdateTime = responseData.ListUpdateTime;
                    this.listUpdateIngot = responseData.ListUpdateIngot;
                    this.listUpdateTicket = new ItemModel(responseData.ListUpdateTicket);

                    // JOB_CREW_LISTでしか返ってこない
                    this.crewRarity = responseData.Player.CrewRarity;
                    // JOB_CREW_LISTでしか返ってこない
                    this.isVipEffected = responseData.Player.IsVipRateup;

                    // Called only after all state is updated, so the callback sees the new list
                    // and selection.
                    completedEvent();
                },
                (ex) =>
                {
                    NetworkException nex = (NetworkException)ex;
                    onError(nex);
                });
        }

        // クルー雇用のリクエスト
        public void SendJobCrewBuyRequest(System.Action<CrewModel> completedEvent, System.Action<NetworkException> onError)
        {
            // Hires the pair stored as the selection, so that pair must already be set, either by
            // a list request or by SetSelectedCrew.
            JobCrewBuy request = new JobCrewBuy(this.townId, this.selectedSlotId, this.selectedCrewId);
            request.OnRequestAsObservable<JobCrewBuy>().Subscribe(
                (o) => {
                    JobCrewBuy.ResponseBody.BasicData responseData = o.ResponseData;

                    // Only holdings and GameModel are updated; the employable list is left
                    // unchanged, and the caller removes the hired entry with
                    // DeleteSelectedCrewByList.
                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, responseData.Player.Currency);
                    SingletonClass<ItemManager>.Instance.SetData(responseData.Player.Ration);
                    // レスポンスに書いてないけどここでGameModel.CrewModelListにUpdateCrewを足さないと、表示時にクルーが他クルーIDで表示されてしまう
                    SingletonClass<GameModel>.Instance.AddCrew(responseData.UpdateCrew);

                    completedEvent(new CrewModel(responseData.UpdateCrew, true));
                },
                (ex) =>
                {
                    NetworkException nex = (NetworkException)ex;
                    onError(nex);
                }
            );
        }

        // クルー雇用一覧を更新のリクエスト
        public void SendJobCrewUpdateRequest(System.Action completedEvent, System.Action<NetworkException> onError)
        {
            // The payment code is 1 when the ticket price is covered, 2 when only ingots cover
            // theirs, and 0 when neither does; the ticket takes priority. For example, holding 3
            // tickets against a price of 1 sends 1 even if ingots would also suffice.
            int itemType = 0;
            if (HasListUpdateTicket())
            {
                itemType = 1;
            }
            else if (HasListUpdateIngot())
            {
                itemType = 2;
            }

            // The current ingot total and ticket count are sent along with the payment code.
            int ingot = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.IngotTotal);
            ItemModel ticket = SingletonClass<ItemManager>.Instance.GetItemModel(this.listUpdateTicket.Type, this.listUpdateTicket.Id);

            JobCrewUpdate request = new JobCrewUpdate(this.townId,
                itemType,
                ingot,
                ticket.Quantity);

            request.OnRequestAsObservable<JobCrewUpdate>().Subscribe(
                (o) =>
                {
                    JobCrewUpdate.ResponseBody.BasicData responseData = o.ResponseData;

                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, responseData.Player.Ingot);
                    // The ticket is written back only when the response carries one with a
                    // positive type; otherwise the held ticket data stays as it was.
                    if(responseData.Player.Ticket != null && responseData.Player.Ticket.Type > 0)
                    {
                        SingletonClass<ItemManager>.Instance.SetData(responseData.Player.Ticket);
                    }
                    

                    // The list and first selection are rebuilt as in the list request, while the
                    // ticket price, rarity, VIP flag and released towns keep their values from the
                    // last list request.
                    this.employableCrewList.Clear();
                    foreach (JobCrewUpdate.ResponseBody.BasicData.CrewData crewData in responseData.CrewList)
                    {
                        EmployableCrewModel crew = new EmployableCrewModel(crewData, crewData.SlotId, crewData.Currency, new ItemModel(crewData.Ration));
                        this.employableCrewList.Add(crew);
                    }
                    // 最上位のクルーを選択状態にする
                    EmployableCrewModel firstCrew = employableCrewList.FirstOrDefault();
                    if (firstCrew != null)
                    {
                        this.selectedCrewId = firstCrew.MasterId;
                        this.selectedSlotId = firstCrew.SlotId;
                    }

                    // クルー一覧更新情報
                    this.listUpdateTime = responseData.ListUpdateTime;
                    this.listUpdateIngot = responseData.ListUpdateIngot;

                    completedEvent();
                },
                (ex) => 
                {
                    NetworkException nex = (NetworkException)ex;
                    onError(nex);
                }
            );
        }

        public EmployableCrewModel GetSelectedCrewModel()
        {
            // Null when no entry matches the stored pair, including when the list is empty.
            return this.employableCrewList.FirstOrDefault(x => (x.MasterId == this.selectedCrewId) && (x.SlotId == this.selectedSlotId));
        }

        /// <summary>
        /// Parameters come as slot id, then master id, the reverse of the button callback's
        /// (masterId, slotId) order.
        /// </summary>
        public EmployableCrewModel GetCrewModel(int slotId, int masterId)
        {
            return this.employableCrewList.FirstOrDefault(x => (x.MasterId == masterId) && (x.SlotId == slotId));
        }

        /// <summary>
        /// Uses the same slot-then-master order, and stores the pair without checking that it
        /// exists in the list.
        /// </summary>
        public void SetSelectedCrew(int slotId, int masterId)
        {
            this.selectedSlotId = slotId;
            this.selectedCrewId = masterId;
        }

        /// <summary>
        /// Removes every entry matching the selected pair and leaves the selection ids themselves
        /// unchanged.
        /// </summary>
        public void DeleteSelectedCrewByList()
        {
            this.employableCrewList.RemoveAll(x => (x.MasterId == this.selectedCrewId) && (x.SlotId == this.selectedSlotId));
        }

        /// <summary>
        /// Compares the held count of the ticket's type and id with the ticket price; for example,
        /// holding 2 against a price of 1 gives true.
        /// </summary>
        public bool HasListUpdateTicket()
        {
            ItemModel item = SingletonClass<ItemManager>.Instance.GetItemModel(this.listUpdateTicket.Type, this.listUpdateTicket.Id);
            return (item.Quantity >= this.listUpdateTicket.Quantity);
        }

        public bool HasListUpdateIngot()
        {
            ItemModel item = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
            return (item.Quantity >= this.listUpdateIngot);
        }

        /// <summary>
        /// Returns the held ticket item when it covers the price, otherwise the held ingot item,
        /// whether or not ingots suffice, following the same ticket-first priority as the payment
        /// code.
        /// </summary>
        public ItemModel GetListUpdateItem()
        {
            ItemModel item = SingletonClass<ItemManager>.Instance.GetItemModel(this.listUpdateTicket.Type, this.listUpdateTicket.Id);
            if(item.Quantity >= this.listUpdateTicket.Quantity)
            {
                return item;
            }
            else
            {
                return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
            }
        }

        /// <summary>
        /// Returns the price in the same unit as the item from GetListUpdateItem: the ticket price
        /// when tickets suffice, otherwise the ingot price.
        /// </summary>
        public int GetListUpdateItemQuantity()
        {
            ItemModel item = SingletonClass<ItemManager>.Instance.GetItemModel(this.listUpdateTicket.Type, this.listUpdateTicket.Id);
            if (item.Quantity >= this.listUpdateTicket.Quantity)
            {
                return this.listUpdateTicket.Quantity;
            }
            else
            {
                return this.listUpdateIngot;
            }
        }
    }
}
