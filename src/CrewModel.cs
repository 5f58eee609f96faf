/*
 * Holds one crew member, built as numbered debug data, from a server CrewData record, or from a
 * CrewMasterModel. Each constructor sets the plain fields and then calls Refresh, which caches
 * skill models, the country resource and the rarity resource. The country name and flag properties
 * read that cache, so Refresh must run after SkillIds, CountryId and Rarity are set. Position name
 * and icon are looked up again on every read. ShipId ties the crew to an entry in GameModel's ship
 * list, which GetAssignShipName and GetBelongShip read. UpdateLock toggles the lock through the
 * server when connected, and locally otherwise.
 */
using System;
using System.Linq;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using UniRx;

namespace Marine
{
    /// <summary>
    /// クルーモデル。
    /// </summary>
    public class CrewModel
    {
		public const long EmptyCrewId = 0L;	// クルー空き枠のID。

        /// <summary>
        /// 開発用仮データ作成コンストラクタ。
        /// </summary>
        public CrewModel()
        {
			// debugId is static and shared by every debug-built crew, so the first call yields 1,
			// the second 2, and so on.
			debugId++;
			// PositionNum must be at least 2, because a positionMax of zero makes the modulo below
			// throw. With PositionNum 5, positionMax is 4 and debugId 6 gives position 6 % 4 + 1 =
			// 3, so ids cycle from 1 to PositionNum - 1.
			int positionMax = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Crew.PositionNum - 1;
			int countryMax = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.CountryCount - 1;
			// UnityEngine.Random.Range with int arguments excludes the upper bound, so the master
			// id falls between 0 and 99.
			MasterId = UnityEngine.Random.Range(0, 100);
			UniqueId = debugId;
			ImageId = debugId;
			Id = debugId;
			Name = "Crew" + debugId.ToString();
			PositionId = debugId % positionMax + 1;
			// Rarity cycles through 1 to 6 as debugId grows.
			Rarity = debugId % 6 + 1;
			CountryId = debugId % countryMax + 1;
			IsLock = true;
			GetTime = debugId;
            SkillIds = new int[] {
                debugId % 3 + 1
            };
            Status = new StatusModel(1000);
            // Runs last because it reads SkillIds, CountryId and Rarity, which are set above.
            Refresh();
        }

        /// <summary>
        /// クルーデータでこのクラスを作成するコンストラクタ。
        /// </summary>
        /// <param name="data">クルーデータ。</param>
        /// <param name="isMine">プレイヤー所有のクルー。</param>
        public CrewModel(CrewData data, bool isMine = true)
        {
            MasterId = data.MasterId;
            UniqueId = data.UniqueId;
            ImageId = data.ImageId;
            Id = data.Id;
            Name = data.Name;
            PositionId = data.PositionId;
            Rarity = data.Rarity;
            CountryId = data.CountryId;
            IsLock = data.IsLock;
            GetTime = data.GetTime;
            SkillIds = data.SkillIds;
            Status = new StatusModel(data.Status);
			// isMine defaults to true, so callers only pass false for crew that belongs to someone
			// else.
			IsMine = isMine;
            Refresh();
        }

        public CrewModel(CrewMasterModel data)
        {
            // A master id of 0 leaves the instance with default values: Status and SkillIds stay
            // null and Refresh is not run, so Capability, the country members and SkillModels
            // cannot be used on it.
            if (data.MasterId == 0) {
                return;
            }
            // UniqueId and Id are not set here and stay 0, which equals EmptyCrewId; IsLock stays
            // false.
            MasterId = data.MasterId;
            ImageId = data.ImageId;
            Name = data.Name;
            PositionId = data.PositionId;
            Rarity = data.Rarity;
            CountryId = data.CountryId;
			GetTime = 0L;    // 初期値
			SkillIds = data.SkillIds;
            Status = new StatusModel(data.Status);
			IsMine = false;
            Refresh();
        }

		/// <summary>
		/// マスターID。
		/// </summary>
		public int MasterId { get; private set; }

		/// <summary>
		/// ユニークID。
		/// </summary>
		public int UniqueId { get; private set; }

		/// <summary>
		/// 画像ID。
		/// </summary>
		public int ImageId { get; private set; }

		/// <summary>
		/// クルーID。
		/// </summary>
		public long Id { get; private set; }

		/// <summary>
		/// クルー名。
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// 適正職種ID。
		/// </summary>
		public int PositionId { get; private set; }

		/// <summary>
		/// レアリティ。
		/// </summary>
		public int Rarity { get; private set; }

		/// <summary>
		/// 所属国家ID。
		/// </summary>
		public int CountryId { get; private set; }

		/// <summary>
		/// 獲得日時。
		/// </summary>
		public long GetTime { get; private set; }

		/// <summary>
		/// ロック状態。
		/// </summary>
		public bool IsLock { get; private set; }

		/// <summary>
		/// クルースキルIDリスト。
		/// </summary>
		public int[] SkillIds { get; private set; }

        /// <summary>
        /// クルーが保有するスキルモデル。
        /// </summary>
        public SkillModel[] SkillModels { get; private set; }

        /// <summary>
        /// クルーが保有するステータス。
        /// </summary>
        public StatusModel Status { get; private set; }

        /// <summary>
        /// 所属国家の名称。
        /// </summary>
        public string CountryName
        {
            // countryResource is filled only by Refresh, so this returns data for the CountryId in
            // effect when Refresh last ran.
            get { return countryResource.Name; }
        }

		/// <summary>
		/// 所属国家のフラグ。
		/// </summary>
		public UnityEngine.Sprite CountryFlagM
		{
            get { return countryResource.CrewPartsFlag.Middle; }
		}

        public UnityEngine.Sprite CountryFlagL
        {
            get { return countryResource.CrewPartsFlag.Large; }
        }

        public UnityEngine.Sprite CountryFlagDetail
        {
            get { return countryResource.DetailFlag; }
        }

        private CountryResource countryResource;

		/// <summary>
		/// 職種名称。
		/// </summary>
		public string PositionName
		{
			// Looked up on each read rather than cached by Refresh.
			get { return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Crew.GetPosition(PositionId).Name; }
		}

		/// <summary>
		/// 職種アイコン。
		/// </summary>
		public UnityEngine.Sprite PositionIcon
		{
			get { return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Crew.GetPosition(PositionId).Icon; }
		}

		/// <summary>
		/// 戦闘力。
		/// </summary>
		public int Capability { get { return Status.Capability; } }

		/// <summary>
		/// クルーが所属する艦隊ID。
		/// </summary>
		public long ShipId { get; set; }

		/// <summary>
		/// クルーが所属されているか（艦隊編成中）。
		/// </summary>
		public bool IsBelong { get { return (ShipId != 0); } }

        /// <summary>
        /// クルーが所有しているレアリティ。
        /// </summary>
        public CrewResource.Rarity RarityResource { get; private set; }

        /// <summary>
        /// 自分が所有しているか。
        /// </summary>
        public bool IsMine { get; private set; }

        /// <summary>
        /// Each SkillId becomes a new SkillModel in the same order, so SkillIds must not be null
        /// here. Calling it again rebuilds all three cached values.
        /// </summary>
        public void Refresh()
        {
            SkillModels = SkillIds.Select(x => new SkillModel(x)).ToArray();
            countryResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetCountryResource(CountryId);
            RarityResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Crew.GetRarity(Rarity);
        }

		/// <summary>
		/// 小さいサイズのアイコンをImageに設定する。
		/// </summary>
		/// <param name="obj">Imageを保持しているオブジェクト。</param>
		/// <param name="onCompleted">ロード完了時の処理。</param>
		public void LoadIconSmall(UnityEngine.GameObject obj, Action<UnityEngine.Sprite> onCompleted)
		{
			// The icon is chosen by ImageId, not by MasterId or Id; the small, middle and large
			// methods differ only in the loader call.
			IconLoader.LoadCrewIconSmall(obj, ImageId, onCompleted);
		}

		/// <summary>
		/// 中くらいのサイズのアイコンをImageに設定する。
		/// </summary>
		/// <param name="obj">Imageを保持しているオブジェクト。</param>
		/// <param name="onCompleted">ロード完了時の処理。</param>
		public void LoadIconMiddle(UnityEngine.GameObject obj, Action<UnityEngine.Sprite> onCompleted)
		{
			IconLoader.LoadCrewIconMiddle(obj, ImageId, onCompleted);
		}

		/// <summary>
		/// 大きいサイズのアイコンをImageに設定する。
		/// </summary>
		/// <param name="obj">Imageを保持しているオブジェクト。</param>
		/// <param name="onCompleted">ロード完了時の処理。</param>
		public void LoadIconLarge(UnityEngine.GameObject obj, Action<UnityEngine.Sprite> onCompleted)
		{
			IconLoader.LoadCrewIconLarge(obj, ImageId, onCompleted);
		}

        /// <summary>
        /// クルーが配属された艦隊名を取得する。
        /// </summary>
        /// <returns>艦隊名。</returns>
        public string GetAssignShipName()
        {
            ShipModel ship;
            // TryGetValue leaves ship null when ShipId has no entry, which is the usual case for
            // unassigned crew with ShipId 0.
            SingletonClass<GameModel>.Instance.ShipModelList.TryGetValue(ShipId, out ship);
            if (ship == null)
            {
                // Crew without a matching ship get the localized "not deployed" text instead of a
                // fleet name.
                return VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.NotDeployment);
            }
            else
            {
                return ship.Name;
            }
        }

        /// <summary>
        /// クルーのロックを更新する。
        /// </summary>
        /// <param name="onCompleted">通信完了</param>
        public void UpdateLock(ConnectCompletedDelegate onCompleted)
        {
            // Online, IsLock changes only after the server replies and takes the value the server
            // returns. onCompleted runs only on success. On an error, a popup appears only for
            // ErrorLevel.Others and no callback runs. Offline, the flag flips at once and
            // onCompleted is called immediately.
            if (NetworkManager.Config.IsConnectServer)
            {
                // The request carries the opposite of the current state: a locked crew sends
                // LockState.OFF.
                int newLockValue = IsLock ? (int)LockState.OFF : (int)LockState.ON;
                var dispatcher = new CrewLockUpdate(Id, newLockValue);
                dispatcher.OnRequestAsObservable()
                    .Subscribe(x =>
                    {
                        IsLock = x.ResponseData.IsLock;
                        onCompleted();
                    }, ex =>
                    {
                        var e = (NetworkException)ex;
                        if (e.ErrorLevel == ErrorLevel.Others)
                        {
                            PopupWindowManager.NetworkError(e.Message);
                        }
                    });
            }
            else
            {
                IsLock = !IsLock;
                onCompleted();
            }
        }

        /// <summary>
        /// クルーの所属艦船を取得する。
        /// </summary>
        /// <returns>クルーの所属艦隊が存在しなければnull</returns>
        public ShipModel GetBelongShip()
        {
            if (IsBelong)
            {
                // Unlike GetAssignShipName, this uses the indexer, so a nonzero ShipId that is
                // missing from ShipModelList throws rather than returning null.
                return SingletonClass<GameModel>.Instance.ShipModelList[ShipId];
            }
            else
            {
                return null;
            }
        }

		/// <summary>
		/// 開発用仮データの連番。
		/// </summary>
		private static int debugId = 0;
	}
}
