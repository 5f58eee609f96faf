/*
 * Singleton holding the state of the viewed town, plus the server calls that change it. Callers
 * set TownId before LoadTown. LoadTown sends a town request and on success fills levels, crew and
 * expedition counts, the released-town list, the facility models and the revival content, and
 * pushes player ingot and ticket data into ItemManager. The rebuild start and completion calls
 * look up a facility by id, send the request, update that facility and the completion time keeper,
 * and then invoke their callbacks. Errors are cast to NetworkException and passed to onError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX;
using VELBEVEX.Network;
using UniRx;
using Object = System.Object;

namespace Marine.Menu.Home.Port
{
	public class TownModel : SingletonClass<TownModel>
    {
        /// <summary>
        /// The town request and both rebuild requests read this id when they are built.
        /// </summary>
        public int TownId { get; set; }

		public int Level { get; private set; }

		public int TotalLevel { get; private set; }

		public int ImageId { get; private set; }

        public int CrewListCount { get; set; }

        public int CrewRarity { get; set; }

        public int CrewListUpdateTime { get; set; }

        public int ExpeditionFleetCount { get; set; }

        public int ExpeditionAreaCount { get; set; }

        public List<ReleasedTownInfo> ReleasedTownList { get; private set; }

		public List<FacilityModel> FacilityModelList { get; private set; }

		public FacilityModel SelectedFacilityModel { get; set; }

		/// <summary>
		/// This list is replaced with a new list on each load or rebuild completion, so hold no
		/// reference to an older one.
		/// </summary>
		public List<FacilityModel.ReleaseContent> RevivalReleasedContentList { get; private set; }

		public bool IsActive { get; private set; }

        public bool IsVipShortcut { get; private set; }

        public bool IsCrewRarityup { get; private set; }

		/// <summary>
		/// All lists exist from construction, so Clear and Add work before the first load.
		/// </summary>
		public TownModel()
		{
            ReleasedTownList = new List<ReleasedTownInfo>();
			FacilityModelList = new List<FacilityModel>();
			RevivalReleasedContentList = new List<FacilityModel.ReleaseContent>();
		}

		/// <summary>
		/// Resets the id, the levels apart from TotalLevel, the image and the facilities, but
		/// leaves the released-town and revival content lists as they are.
		/// </summary>
		public void Release()
		{
			IsActive = false;
            TownId = 0;
			Level = 0;
			ImageId = 0;
			FacilityModelList?.Clear();
			SelectedFacilityModel = null;
		}

		public void LoadTown(Action completedEvent, Action<NetworkException> onError)
		{
			IsActive = true;
			// Facilities are cleared when the request is sent, so the list stays empty until the
			// response arrives.
			FacilityModelList?.Clear();

			var network = new VELBEVEX.Network.Town(TownId);
			network.OnRequestAsObservable<VELBEVEX.Network.Town>()
			 .Subscribe(x =>
			 {
				 var response = x.ResponseData;

				 ItemManager.Instance.RegistItemQuantity(ImportantItem.IngotTotal, response.Player.Ingot);

				SingletonClass<ItemManager>.Instance.SetData(response.Player.TicketList);

				Level = response.Level;
				TotalLevel = response.TotalLevel;
				ImageId = response.ImageId;
				CrewListCount = response.CrewListCount;
				CrewRarity = response.CrewRarity;
				CrewListUpdateTime = response.CrewListUpdateTime;
				ExpeditionFleetCount = response.ExpeditionFleetCount;
				ExpeditionAreaCount = response.ExpeditionAreaCount;

				// The released-town list is rebuilt from the response each time, not merged.
				ReleasedTownList.Clear();
				foreach (var countryData in response.ReleasedCountryList)
				{
					ReleasedTownList.Add(new ReleasedTownInfo()
					{
						TownId = countryData.TownId,
						RevivalRate = countryData.RevivalRate,
					});
				}

				// CreateFacilityModel only appends, which is why the list was cleared before the
				// request.
				CreateFacilityModel(TownId, response.FacilityList);

				IsVipShortcut = response.Player.IsVipShortcut;
				IsCrewRarityup = response.Player.IsVipCrewRateup;

                RevivalReleasedContentList = response.RevivalReleasedContentList.Select(content => new FacilityModel.ReleaseContent(content)).ToList();
                // Content ids that this code recognizes, such as PvP, are unlocked on the player
                // model as soon as they arrive.
                UnlockRevivalContent(RevivalReleasedContentList);

                 // completedEvent runs last, so callers see every field already updated.
                 completedEvent();
			 },
			 (ex) =>
			 {
				 var code = (NetworkException)ex;
				 onError(code);
				});
		}

		/// <summary>
		/// Adds one FacilityModel per entry, each set up with the given town id; the list is not
		/// cleared here.
		/// </summary>
		public void CreateFacilityModel(
			int townId,
			VELBEVEX.Network.Town.ResponseBody.BasicData.FacilityData[] facilitysData)
		{
			foreach (var data in facilitysData)
			{
				var model = new FacilityModel();
				model.Setup(townId, data);
				FacilityModelList.Add(model);
			}
		}

		public void FacilityRebuildStart(
			int facilityId,
			FacilityModel.RebuildShortcutState shortcutState,
			Action completedEvent,
			Action<NetworkException> onError)
		{
			// The facility is looked up before the request and updated in place from the response.
			var facility = FindFacilityModel(facilityId);
			var request = new TownRebuildStart(TownId, facilityId, (int)shortcutState);
			request.OnRequestAsObservable<TownRebuildStart>()
				.Subscribe(x =>
				 {
					 var response = x.ResponseData;

					 ItemManager.Instance.RegistItemQuantity(ImportantItem.IngotTotal, response.Player.Ingot);

					 var ticket = response.Player.UseTicket;
					 // A used ticket is applied only when one is present and its Type is above 0.
					 if (ticket != null && ticket.Type > 0)
						 SingletonClass<ItemManager>.Instance.SetData(ticket);

					 foreach (var itemData in response.Player.UsePrimaryMaterialList)
                        SingletonClass<ItemManager>.Instance.SetData(itemData);

                     facility.OnRebuildStart(response.Facility);

                     // The time keeper is updated after the facility, so it records the new
                     // rebuild state.
                     SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdateTownRebuild(TownId, facility);

                     completedEvent();
				 },
				 (ex) =>
				 {
					 var code = (NetworkException)ex;
					 onError(code);
				 });
		}

		public void FacilityRebuildCompleted(int facilityId, Action<FacilityModel> completedEvent,
			Action<NetworkException> onError)
		{
			var facility = FindFacilityModel(facilityId);
			// The request carries the facility's current level along with the town and facility
			// ids.
			var request = new TownRebuildCompleted(TownId, facilityId, facility.Level);
			request.OnRequestAsObservable<TownRebuildCompleted>()
				 .Subscribe(x =>
					  {
						var response = x.ResponseData;

						// The total level and image id are taken from the response; Level is not
						// changed here.
						TotalLevel = response.UpdateTotalLevel;
						ImageId = response.UpdateImageId;

						facility.OnRebuildCompleted(response.UpdateFacility, response.RebuildReleasedContentList);

                        SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdateTownRebuild(TownId, facility);

                        ReleasedTownList.Clear();
						foreach (var countryData in response.ReleasedCountryList)
						{
                            ReleasedTownList.Add(new ReleasedTownInfo()
							{
								TownId = countryData.TownId,
								RevivalRate = countryData.RevivalRate,
							});
						}

						RevivalReleasedContentList =
							response.RevivalReleasedContentList.Select(content => new FacilityModel.ReleaseContent(content)).ToList();
                        UnlockRevivalContent(RevivalReleasedContentList);
                        // Returns the same facility instance that was updated, which TownManager
                        // then refreshes.
                        completedEvent(facility);
					  },
					 (ex) =>
					 {
						 var code = (NetworkException)ex;
						 onError(code);
						});
		}

		/// <summary>
		/// Returns null when no facility has the given id.
		/// </summary>
		public FacilityModel FindFacilityModel(int facilityId)
		{
			return FacilityModelList.FirstOrDefault(o => o.Id == facilityId);
		}

		/// <summary>
		/// Only the PvP id has an effect; every other content id passes through unchanged.
		/// </summary>
		private void UnlockRevivalContent(List<FacilityModel.ReleaseContent> dataList)
		{
		    foreach (var data in dataList)
		    {
                var contentId = (FacilityModel.ReleaseContentId)data.Id;
                switch (contentId)
                {
                    case FacilityModel.ReleaseContentId.PvP:
                        SingletonClass<GameModel>.Instance.PlayerModel.ContentsLock.SetPvpAvailable();
                        break;
                }
            }
		}
	}
}
