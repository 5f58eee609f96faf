/*
 * Holds one ship's state, from server data, master data, another model or generated values, and
 * derives from it the equipped crew and parts, summed stats and display resources. Every
 * constructor except the one given a master id of 0 ends in Refresh, as does the server-data
 * UpdateStatus. Refresh turns CrewIds and PartsIds into model arrays through GameModel's lookups,
 * recomputes stats, optionally stamps this ship's Id onto each equipped model, and reloads the
 * category, type, country, rarity and overlimit resources. The lock, rename, release and
 * recommended-apply actions talk to the server only when NetworkManager reports a server
 * connection, and rewrite slot arrays through Refresh once a response arrives.
 */
using System.Linq;
using UnityEngine;
using VELBEVEX.Text;
using VELBEVEX.Network;
using Common = VELBEVEX.Text.Common;
using UnityEngine.UI;
using VELBEVEX.Sound;
using Marine.Menu.Home;
using UniRx;
using Marine.Menu.Stage.Area;

namespace Marine
{
	//個人船
    public class ShipModel
	{
		/// <summary>
		/// Id value 0; slot arrays use the same 0 to mark an empty crew or parts entry.
		/// </summary>
		public const long EmptyShipId = 0;

		//素材
		protected CountryResource countryResource;
		/// <summary>
		/// These resource and master references are filled only by Refresh, so the getters that
		/// read them need Refresh to have run first.
		/// </summary>
		protected ShipResource.Category categoryResource;
		protected ShipTypeMasterModel shipTypeMaster;
		// 制限解除のマスターデータ
		private ShipOverlimitMasterModel overlimitMaster;

		/// <summary>
		/// Static counters shared by every instance made with the parameterless constructor, so
		/// each such ship gets a distinct id and distinct crew and parts ids.
		/// </summary>
		private static int debugId = 0;
		private static long debugCrewId;
		private static long debugPartsId;

		/// <summary>デバッグ用初期化</summary>
		public ShipModel()
		{
			debugId++;
			// Category and country ids are made by taking the counter modulo these counts, then
			// adding 1, so they land in 1..count-1.
			int categoryNum = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.CategoryNum - 1;
			int countryNum = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.CountryCount - 1;
			MasterId = Random.Range(0, 100);
			UniqueId = debugId;
			ImageId = debugId;
			Id = debugId;
			Name = "Name" + Id.ToString();
			ShortName = "SName" + Id.ToString();
			Category = debugId % categoryNum + 1;
			Type = debugId % 4 + 1;
			// Worked case, debugId 5: Type 5%4+1 = 2, Rarity 5/4%6+1 = 2, MaxRarity Clamp(3,1,6) =
			// 3, Level 5/3+1 = 2, OverlimitId 1+5%6 = 6, Overlimit 5, Cost (1+1)*50 = 100.
			Rarity = debugId / 4 % 6 + 1;
			MaxRarity = Mathf.Clamp(Rarity + 1, 1, 6);
			CountryId = debugId % countryNum + 1;
			Level = debugId / 3 + 1;
			OverlimitId = 1 + (debugId % 6);
			Overlimit = debugId % 11;
			Cost = ((debugId % 4) + 1) * 50;
			IsLock = ((debugId % 2) == 0) ? true : false;
			IsOwnWork = ((debugId % 3) == 0) ? true : false;
			GetTime = debugId;
			FlagshipSkill = new SkillModel();
			SkillList = new SkillModel[3];
			for( int i = 0; i < SkillList.Length; i++ ){
				SkillList[i] = new SkillModel();
			}
			BaseStatus = new StatusModel(19);
			// The increments run left to right, so the first such ship gets crew ids 1..6 and the
			// second 7..12; parts ids follow the same pattern with their own counter.
			CrewIds = new long[]{++debugCrewId, ++debugCrewId, ++debugCrewId, ++debugCrewId, ++debugCrewId, ++debugCrewId};
			PartsIds = new long[]{++debugPartsId, ++debugPartsId, ++debugPartsId, ++debugPartsId, ++debugPartsId, ++debugPartsId};
			Aircraft = 50;
			RevisionStatus = new StatusModel(1);
			IsMine = true;
			Refresh();
		}

		/// <summary> プレイヤーのデータで初期化 </summary>
		public ShipModel(VELBEVEX.Network.Common.ShipData data, bool isMine=true)
		{
			// UpdateStatus ends in Refresh, so equipped crew and parts are looked up and stamped
			// with this ship's Id before IsMine is set.
			UpdateStatus(data);
			IsMine = isMine;
		}

		/// <summary>Masterデータで初期化</summary>
		public ShipModel(ShipMasterModel data)
		{
			// With master id 0 the constructor returns before any property is set or Refresh runs,
			// leaving defaults and null slot arrays and resource references.
			if( data.MasterId == 0 ){
				return; //船籍を委譲するので変数初期化しなくてOK
			}
			MasterId = data.MasterId;
			ImageId = data.ImageId;
			Name = data.Name;
			ShortName = data.Name;
			Category = data.Category;
			Type = data.Type;
			Rarity = data.Rarity;
			MaxRarity = data.MaxRarity;
			CountryId = data.CountryId;
			Level = 1;
			OverlimitId = 1;
			Overlimit = 0;
			Cost = data.Cost;
			IsLock = false;
			IsOwnWork = false;
			GetTime = 0;
			FlagshipSkill = new FlagShipSkillModel(data.FlagshipSkill);
			SkillList = data.SkillList;
			BaseStatus = data.Status;
			CrewIds = new long[data.CrewSlot];
			PartsIds = new long[data.PartsSlot];
			Aircraft = data.Aircraft;
			RevisionStatus = new StatusModel();
			IsMine = false;
			Refresh();
		}

		/// <summary>Modelで初期化</summary>
		public ShipModel(ShipModel data)
		{
			MasterId = data.MasterId;
			UniqueId = data.UniqueId;
			ImageId = data.ImageId;
			Id = data.Id;
			Name = data.Name;
			ShortName = data.ShortName;
			Category = data.Category;
			Type = data.Type;
			Rarity = data.Rarity;
			MaxRarity = data.MaxRarity;
			CountryId = data.CountryId;
			Level = data.Level;
			OverlimitId = data.OverlimitId;
			Overlimit = data.Overlimit;
			Cost = data.Cost;
			IsLock = data.IsLock;
			IsOwnWork = data.IsOwnWork;
			GetTime = data.GetTime;
			FlagshipSkill = new FlagShipSkillModel(data.FlagshipSkill);
			// Each skill is rebuilt through the SkillModel copy constructor and the id arrays
			// through ToArray, so later changes to this ship's slot arrays do not touch the source
			// ship's arrays.
			SkillList = new SkillModel[data.SkillList.Length];
			for (int i = 0; i < data.SkillList.Length; i++)
			{
				SkillList[i] = new SkillModel(data.SkillList[i]);
			}
			BaseStatus = new StatusModel(data.Status);
			CrewIds = data.CrewIds.ToArray();
			PartsIds = data.PartsIds.ToArray();
			Aircraft = data.Aircraft;
			RevisionStatus = data.RevisionStatus;
			IsMine = data.IsMine;
			Refresh();
		}

		// 船マスター拡張ユニークID
		public int MasterId { get; private set; }

		// 独自ID
		public int UniqueId { get; private set; }

		// 画像ID
		public int ImageId { get; private set; }
		
		/// <summary> 個人船Id </summary>
		public long Id { get; private set; }

		/// <summary>名前-強化個所-艤装に装備中の船のみ適応</summary>
		public string Name { get; private set; }

		/// <summary> 略称-強化個所-艤装に装備中の船のみ適応 </summary>
		public string ShortName { get; private set; }

		// 種類(空母,戦艦)マスターデータ参照
		public int Category { get; private set; }
		
		/// <summary> 型(カレイ型など)船マスター </summary>
		public int Type { get; private set; }
	
		/// <summary>レア度、最初からアンロック</summary>
		public int Rarity { get; private set; }
		
		/// <summary>限界レア度 - ステータスと直結しないけど可視化</summary>
		public int MaxRarity { get; private set; }
		
		/// <summary>国ID</summary>
		public int CountryId { get; private set; }
		/// <summary>
		/// Country, category and type getters read references loaded by Refresh from CountryId,
		/// Category and Type.
		/// </summary>
		public string CountryName
		{
			get { return countryResource.Name; }
		}
		public Sprite CountryFlagM
		{
			get { return countryResource.ShipFlag.Middle; }
		}
		public Sprite CountryFlagL
		{
			get { return countryResource.ShipFlag.Large; }
		}
		public Sprite CountryFlagDetail
		{
			get { return countryResource.DetailFlag; }
		}
		
		/// <summary> 対象レベル </summary>
		public int Level { get; private set; }
		
		/// <summary>制限解除ランク(1～6)</summary>
		public int OverlimitId { get; private set; }

		/// <summary>制限解除 (燃料+弾薬の+0～+10制限解除)</summary>
		public int Overlimit { get; private set; }

		/// <summary> 費用 </summary>
		public int Cost { get; private set; }
		
		//艦種アイコン
		public string CategoryName
		{
			get { return categoryResource.Name; }
		}
		public Sprite CategoryIconSmall
		{
			get { return categoryResource.IconSmall; }
		}
		public Sprite CategoryIconMiddle
		{
			get { return categoryResource.IconMiddle; }
		}
		public Sprite CategoryIconLarge
		{
			get { return categoryResource.IconLarge; }
		}
		
		//艦種
		public string ShipTypeName
		{
			get { return shipTypeMaster.Name; }
		}

		// 能力値
		public int Capability
		{
			get { return Status.Capability; }
		}
		
		/// <summary>
		/// Cached by RefreshStatus from SumStatus, so unlike Capability it includes crew and parts.
		/// </summary>
		public int TotalCapability{ get; protected set; }

		//レアリティ
		public ShipResource.Rarity RarityResource { get; protected set; }

		//ロック
		public bool IsLock { get; private set; }

		/// <summary> 入手時間（自分・他人共通利用） </summary>
		public long GetTime { get; private set; }
		
		/// <summary> 作業中か </summary>
		public bool IsOwnWork { get; private set; }
		
		/// <summary>スロット数 </summary>
		public int CrewSlotCount
		{
			// The usable slot count is capped by the player's content limit; e.g. a cap of 3 with
			// 6 crew slots gives 3, while CrewSlotMax still reports 6.
			get { return Mathf.Min(GameModel.Instance.PlayerModel.ContentsLimit.AssignCrewCap, CrewIds.Length); }
		}
		public int PartsSlotCount
		{
			get { return Mathf.Min(GameModel.Instance.PlayerModel.ContentsLimit.AssignPartsCap, PartsIds.Length); }
		}
		
		/// <summary> 装備可能上限数 </summary>
		public int CrewSlotMax
		{
			get { return CrewIds.Length; }
		}
		public int PartsSlotMax
		{
			get { return PartsIds.Length; }
		}
		
		/// <summary> 初期のスキル </summary>
		public SkillModel FlagshipSkill { get; private set; }
		public SkillModel[] SkillList { get; private set; }

		/// <summary>
		/// Returns the base stats only; crew and parts are added in SumStatus.
		/// </summary>
		public StatusModel Status
		{
			get
			{
				return BaseStatus;
			}
		}

		/// <summary> ステータスの基礎値 </summary>
		public StatusModel BaseStatus { get; private set; }

		/// <summary> どのCrewが入っているか </summary>
		public long[] CrewIds { get; private set; }

		/// <summary> どのPartsが入っているか </summary>
		public long[] PartsIds { get; private set; }

		/// <summary>雷撃</summary>
		public int Aircraft { get; private set; }

		/// <summary>揺らぎ</summary>
		public StatusModel RevisionStatus { get; private set; }
		
		public bool IsSpecialAttack
		{
			// Decided by HomeModel for this ship's MasterId, not stored on the ship.
			get { return SingletonClass<HomeModel>.Instance.CheckSpecialAttack(MasterId); }
		}

		/// <summary> 装備中のCrewList都合上人数分しか保持しない </summary>
		public CrewModel[] CrewList { get; protected set; }

		/// <summary> 装備中のPartsList 都合上人数分しか保持しない </summary>
		public PartsModel[] PartsList { get; protected set; }

		/// <summary>CrewStatusの合計値</summary>
		public StatusModel CrewStatus { get; protected set; }

		/// <summary>PartsStatusの合計値</summary>
		public StatusModel PartsStatus { get; protected set; }

		/// <summary>基礎ステータス・クルー・パーツのステータス</summary>
		public StatusModel SumStatus { get; protected set; }

		/// <summary> 所属艦隊id（通常所属：ブリーフィング編成用所属） </summary>
		public int FleetId { get; set; }

		/// <summary> 艦隊に所属しているか </summary>
		public bool IsBelongFleet
		{
			// FleetId 0 means no fleet; ResetFleetInfo and a null fleet in SetFleetInfo both set
			// it.
			get { return FleetId != 0; }
		}

		/// <summary>
		/// The overlimit getters read the master entry that Refresh loads for OverlimitId.
		/// </summary>
		public int MaxOverlimit
		{
			get
			{
				return overlimitMaster.MaxOverlimit;
			}
		}

		/// <summary> 制限解除時に必要な制限解除キット経験値 </summary>
		public int OverlimitExp
		{
			get
			{
				return overlimitMaster.OverlimitExp;
			}
		}

		/// <summary> 制限解除時に必要な通貨 </summary>
		public int OverlimitCurrency
		{
			get
			{
				return overlimitMaster.OverlimitCurrency;
			}
		}

		/// <summary> 制限解除が最大値か判定する </summary>
		public bool IsOverlimitMax
		{
			get
			{
				// Exact equality, so an Overlimit above MaxOverlimit reports false.
				return MaxOverlimit == Overlimit;
			}
		}

		/// <summary> 所有艦か </summary>
		public bool IsMine { get; private set; }

		/// <summary>船情報更新</summary>
		public void UpdateStatus(VELBEVEX.Network.Common.ShipData data)
		{
			MasterId = data.MasterId;
			UniqueId = data.UniqueId;
			ImageId = data.ImageId;
			Id = data.Id;
			// An empty server name falls back to "Ship" plus Id, e.g. Id 42 gives "Ship42";
			// ShortName then copies whatever Name became.
			Name = data.Name != string.Empty ? data.Name : ("Ship" + Id.ToString());
			ShortName = Name;
			Category = data.Category;
			Type = data.Type;
			Rarity = data.Rarity;
			MaxRarity = data.MaxRarity;
			CountryId = data.CountryId;
			Level = data.Level;
			OverlimitId = data.OverlimitId;
			Overlimit = data.Overlimit;
			Cost = data.Cost;
			IsLock = data.IsLock;
			IsOwnWork = data.IsOwnWork;
			GetTime = data.GetTime;
			FlagshipSkill = new FlagShipSkillModel(data.FlagshipSkillId);
			// When the server sends no skill list the previous SkillList is kept, which for a
			// newly constructed ship is null.
			if (data.SkillList != null)
			{
				SkillList = new SkillModel[data.SkillList.Length];
				for (int i = 0; i < data.SkillList.Length; i++)
				{
					SkillList[i] = new SkillModel(data.SkillList[i]);
				}
			}
			BaseStatus = new StatusModel(data.Status);
			// The server's arrays are stored as they are, so the ship and the response data share
			// the same array objects.
			CrewIds = data.CrewIds;
			PartsIds = data.PartsIds;
			Aircraft = data.Aircraft;
			RevisionStatus = new StatusModel(data.RevisionStatus);	
			Refresh();
		}

		/// <summary>船情報更新（強化時に利用）</summary>
		public void UpdateStatus(int level, StatusModel status)
		{
			// Only stats are recomputed; slot model lists, resource references and the overlimit
			// master are left as they were.
			Level = level;
			BaseStatus = status;
			RefreshStatus();
		}

		/// <summary>Model情報を再取得</summary>
		public virtual void Refresh(bool isTemporarily=false)
		{
			//スロットに装備中のModel再取得
			CrewList = new CrewModel[CrewIds.Length];
			// A slot gets a model only when its id is positive and present in GameModel's list; 0,
			// negative or unknown ids leave that slot null.
			for( int i = 0; i < CrewList.Length; i++ ){
				if( 0 < CrewIds[i] && GameModel.Instance.CrewModelList.ContainsKey(CrewIds[i]) ){
					CrewModel model = GameModel.Instance.CrewModelList[CrewIds[i]];
					CrewList[i] = model;
				}else{
					CrewList[i] = null;
				}
			}
			PartsList = new PartsModel[PartsIds.Length];
			for( int i = 0; i < PartsList.Length; i++ ){
				if( 0 < PartsIds[i] && GameModel.Instance.PartsModelList.ContainsKey(PartsIds[i]) ){
					PartsModel model = GameModel.Instance.PartsModelList[PartsIds[i]];
					PartsList[i] = model;
				}else{
					PartsList[i] = null;
				}
			}
			//ステータス再計算
			RefreshStatus();
			
			//必要に応じて装備対象の再取得
			if( !isTemporarily ){
				// Skipped when isTemporarily is true, so a provisional assignment does not write
				// this ship's Id onto the crew and parts models.
				RefreshAssign();
			}

			//resource refresh
			categoryResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetCategory(Category);
			shipTypeMaster = GameModel.Instance.MasterModel.ShipTypeMasterModelList[Type];
			countryResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetCountryResource(CountryId);
			RarityResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetRarity(Rarity);

			// Looked up by OverlimitId, which drives MaxOverlimit, OverlimitExp and
			// OverlimitCurrency.
			overlimitMaster = GameModel.Instance.MasterModel.ShipOverlimitMasterList[OverlimitId];
		}

		/// <summary> 現在の装備/乗員で合計ステータスを算出する </summary>
		public StatusModel CalcSumStatus()
		{
			// Adds base, crew and parts stats into a fresh StatusModel with the + operator, so
			// none of the three stored totals is modified.
			StatusModel ret = new StatusModel();
			ret += Status;
			ret += CrewStatus;
			ret += PartsStatus;
			return ret;
		}

		/// <summary>ステータス再計算のみ</summary>
		public void RefreshStatus()
		{
			// CrewList and PartsList must already be built by Refresh or RefreshFriendShip; null
			// slots are skipped, and each contribution goes through AddShipCapability together
			// with the base Status.
			CrewStatus = new StatusModel();
			foreach(CrewModel crew in CrewList){
				if( crew != null ){
					CrewStatus.AddShipCapability(Status, crew.Status);
				}
			}
			PartsStatus = new StatusModel();
			foreach(PartsModel parts in PartsList){
				if( parts != null ){
					PartsStatus.AddShipCapability(Status, parts.Status);
				}
			}
			// SumStatus and TotalCapability are refreshed together so the cached capability always
			// matches the last summed stats.
			SumStatus = CalcSumStatus();
			TotalCapability = SumStatus.Capability;
		}

		/// <summary>紐付けのリフレッシュのみ</summary>
		protected void RefreshAssign()
		{
			// Marks each equipped crew and parts model as belonging to this ship by writing Id
			// into its ShipId.
			for( int i = 0; i < CrewList.Length; i++ ){
				if( CrewList[i] != null ){
					CrewList[i].ShipId = Id;
				}
			}
			for( int i = 0; i < PartsList.Length; i++ ){
				if( PartsList[i] != null ){
					PartsList[i].ShipId = Id;
				}
			}
		}

		//フレンド専用
		/// <summary>Model情報を再取得</summary>
		public void RefreshFriendShip(CrewModel[] crewList, PartsModel[] partsList)
		{
			// Copies the given models into the existing lists by index without touching CrewIds or
			// PartsIds, so the given arrays must be no longer than CrewList and PartsList;
			// stamping ShipId is not done here.
			for( int i = 0; i < crewList.Length; i++ ){
				CrewList[i] = crewList[i];
			}
			for( int i = 0; i < partsList.Length; i++ ){
				PartsList[i] = partsList[i];
			}
			RefreshStatus();
		}

		/// <summary>Icon取得</summary>
		public void LoadIconSmall(GameObject obj, System.Action<Sprite> onCompleted)
		{
			// The icon loaders are keyed by ImageId, not by MasterId or Id.
			IconLoader.LoadShipIconSmall(obj, ImageId, onCompleted);
		}
		public void LoadIconMiddle(GameObject obj, System.Action<Sprite> onCompleted)
		{
			IconLoader.LoadShipIconMiddle(obj, ImageId, onCompleted);
		}
		public void LoadIconLarge(GameObject obj, System.Action<Sprite> onCompleted)
		{
			IconLoader.LoadShipIconLarge(obj, ImageId, onCompleted);
		}
		public void LoadIconAnime(GameObject obj, System.Action<Sprite> onCompleted)
		{
			IconLoader.LoadShipIconAnime(obj, ImageId, onCompleted);
		}

		/// <summary>アサイン情報更新</summary>
		public void RefreshCrewAssign(long[] crewIds, bool isTemporarily=false)
		{
			// Replaces the slot id array and runs the full Refresh, so stats, resources and,
			// unless isTemporarily, ShipId stamping follow the new assignment.
			CrewIds = crewIds;
			Refresh(isTemporarily);
		}
		public void RefreshPartsAssign(long[] partsIds, bool isTemporarily=false)
		{
			PartsIds = partsIds;
			Refresh(isTemporarily);
		}

		/// <summary> 艦隊情報を所属船にマッピングする。 </summary>
		public  void SetFleetInfo(FleetModel fleet)
		{
			// Only the fleet Id is kept; names and positions are looked up again from GameModel on
			// each call.
			if (fleet != null)
			{
				FleetId = fleet.Id;
			}
			else
			{
				ResetFleetInfo();
			}
		}

		/// <summary> 所属情報を初期値に戻す。 </summary>
		public void ResetFleetInfo()
		{
			FleetId = 0;
		}

		/// <summary> 艦隊情報を返す。 </summary>
		public string GetBelongFleetName()
		{
			var name = string.Empty;
			var fleet = GameModel.Instance.GetFleetModelFromID(FleetId);
			if (fleet != null)
			{
				name = fleet.GetName;
			}
			return name;
		}

		/// <summary> 所属の艦隊数値を返す。 </summary>
		public string GetBelongFleetNumber()
		{
			// A flagship returns the flagship text before the loop, so the numbered text is used
			// only from the second slot on; e.g. index 2 formats the number 3.
			if(IsFlagShip()){
				return TextManager.Get(Common.BelongFlagShip);
			}
			
			var fleet = GameModel.Instance.GetFleetModelFromID(FleetId);
			if (fleet != null && fleet.ShipIds != null && fleet.ShipIds.Length > 0)
			{
				for (int i = 0; i < fleet.ShipIds.Length; i++)
				{
					if (Id == fleet.ShipIds[i])
					{
						var belong = TextManager.Get(Common.BelongNumber);
						return string.Format(belong, i+1);
					}
				}
			}
			return string.Empty;
		}

		/// <summary> 所属の艦隊数値をソート用デリゲートで返す。 </summary>
		public int GetBelongSortOrder()
		{
			var fleet = GameModel.Instance.GetFleetModelFromID(FleetId);
			if (fleet != null && fleet.ShipIds != null && fleet.ShipIds.Length > 0)
			{
				for (int i = 0; i < fleet.ShipIds.Length; i++)
				{
					if (Id == fleet.ShipIds[i])
					{
						// Packs fleet id and slot index into one sort key; fleet 2, index 3 gives
						// 512|3 = 515, so ships sort by fleet and then by slot while the index
						// stays below 256; a ship in no fleet gives 0.
						return (fleet.Id << 8) | i;
					}
				}
			}
			return 0;
		}

		/// <summary>艦隊名+番号を返す</summary>
		public string GetBelongName()
		{
			// With no fleet both parts are empty, leaving just the single space.
			return GetBelongFleetName() + " " + GetBelongFleetNumber();
		}

		/// <summary> フラッグシップか </summary>
		public bool IsFlagShip()
		{
			var fleet = GameModel.Instance.GetFleetModelFromID(FleetId);
			if (fleet != null && fleet.ShipIds != null && fleet.ShipIds.Length > 0)
			{
				return fleet.ShipIds[0] == Id;
			}
			return false;
		}
		
		/// <summary> 出撃中の艦隊か </summary>
		public bool IsFleetExpedition()
		{
			var fleet = GameModel.Instance.GetFleetModelFromID(FleetId);
			if (fleet != null)
			{
				return fleet.Expedition.IsExpedition;
			}
			return false;
		}

		/// <summary>レアリティによる現状可能な強化上限</summary>
		public int GetMaxLevel()
		{
			// Limit from the rarity master only; GetCapLevel additionally applies the player's
			// content cap, e.g. cap 50 and rarity limit 40 gives 40.
			int returnValue = GameModel.Instance.MasterModel.ShipRarityMasterModelList[Rarity].LimitLevel;
			return returnValue;
		}

		// 次のレアリティに上げた時の最大レベルを取得する
		public int GetCapLevel()
		{
			// 現状可能な強化上限を取得
			var capLevel = GameModel.Instance.PlayerModel.ContentsLimit.ShipLevel;
			// レアリティによる上限値を取得
			var limitLevel = GameModel.Instance.MasterModel.ShipRarityMasterModelList[Rarity].LimitLevel;
			// 小さい方を取得
			return capLevel < limitLevel ? capLevel : limitLevel;
		}

		/// <summary>
		/// True once Level reaches the rarity's limit level.
		/// </summary>
		public bool IsLevelMax()
		{
			var masterRarity = GameModel.Instance.MasterModel.ShipRarityMasterModelList[Rarity];
			if (Level >= masterRarity.LimitLevel)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True once Level reaches the player's content ship-level cap, which can differ from the
		/// rarity limit.
		/// </summary>
		public bool IsLevelCap()
		{
			var capLevel = GameModel.Instance.PlayerModel.ContentsLimit.ShipLevel;
			if (Level >= capLevel)
			{
				return true;
			}
			return false;
		}

		//船の雷撃力とアサインされたパーツの雷撃機の数から攻撃にかかってる回機数を計算する
		public int GetAircraftBobmer()
		{
			//アサインされた雷撃機パーツの数
			int partsNum = PartsList.Where(x => x != null).Count(x => x.IsAircraftBomber);
			
			//雷撃は本体も含めたパーツ+1機あう
			partsNum ++;

			// The hull counts as one extra bomber, so two bomber parts with Aircraft 50 gives
			// (2+1)*50 = 150, and no bomber parts still gives 50.
			return partsNum * Aircraft; 
		}

		public int GetAircraftFighter()
		{
			// No hull bonus here, so a ship with no fighter parts returns 0.
			return PartsList.Where(x => x != null).Count(x => x.IsAircraftFighter) * Aircraft;
		}

		/// <summary>ロック変更中身</summary>
		public void UpdateLock(ConnectCompletedDelegate onCompleted)
		{
			if( NetworkManager.Config.IsConnectServer ){
				// Sends the inverted state, 1 to lock an unlocked ship and 0 to unlock, then takes
				// IsLock from the response rather than flipping locally.
				int lockValue = !IsLock ? 1 : 0;
				var request = new ShipLockUpdate(Id, lockValue);
				request.OnRequestAsObservable()
					.Subscribe(req =>
					{
						IsLock = req.ResponseData.IsLock;
						onCompleted();
					},ex =>
					{
						NetworkException networkException = (NetworkException)ex;
						// Only Others-level errors show a popup here; on any error onCompleted is
						// not called.
						if(networkException.ErrorLevel == ErrorLevel.Others) {
							PopupWindowManager.NetworkError(networkException.Message);
						}
					});
			}else{
				// Without a server connection the lock flips locally and the callback runs at
				// once.
				IsLock = !IsLock;
				onCompleted();
			}
		}

		/// <summary>リネーム</summary>
		public void Rename(string name, ConnectCompletedDelegate onCompleted)
		{
			// The name stored is the one the server returns, which can differ from the requested
			// one.
			if( NetworkManager.Config.IsConnectServer ){
				var request = new ShipRename(Id, name);
				request.OnRequestAsObservable()
					.Subscribe(req =>
					{
						Name = req.ResponseData.ShipName;
						onCompleted();
					},ex =>
					{
						NetworkException networkException = (NetworkException)ex;
						if(networkException.ErrorLevel == ErrorLevel.Others) {
							PopupWindowManager.NetworkError(networkException.Message);
						}
					});
			}else{
				//アセット内にリネーム内容用の枠がないので
				Name = "ShipRename";
				// Offline the name is set to a fixed text instead of the requested one.
				onCompleted();
			}
		}

		/// <summary>クルー全員解任</summary>
		public void CrewRelease(System.Action onSuccess, System.Action onReload)
		{
			if( NetworkManager.Config.IsConnectServer ){
				FleetCrewRelease request = new FleetCrewRelease(Id);
				request.OnRequestAsObservable()
					.Subscribe(req =>
					{
						//更新前処理
						for( int i = 0; i < CrewIds.Length; i++ ){
							// Unassignment runs before RefreshCrewAssign because that call
							// rebuilds CrewList from the new ids and the old models are no longer
							// reachable through it.
							if( CrewIds[i] != 0 ){
								CrewList[i].ShipId = 0;
							}
						}
						//更新
						var result = req.ResponseData;
						var shipData = result.UpdateShip;
						// Every slot becomes 0 with the array length unchanged, so the refreshed
						// CrewList is all null and the stats fall back to the base values.
						long[] crewIds = new long[CrewSlotMax];
						for( int i = 0; i < CrewSlotMax; i++ ){
							crewIds[i] = 0;
						}
						RefreshCrewAssign(crewIds);
						onSuccess();
					},
					ex =>
					{
						NetworkException networkException = (NetworkException)ex;
						// For any error level other than Others the whole call is issued again
						// with the same callbacks.
						if(networkException.ErrorLevel != ErrorLevel.Others) {
							//リトライ
							CrewRelease(onSuccess, onReload);
							return;
						}
						//エラー
						PopupWindowManager.NetworkError(networkException.Message, () => {
							// onReload runs only after the error popup's callback fires.
							onReload();
						});
					});
			}else{
				onSuccess();
			}
		}

		/// <summary>艤装全員解任</summary>
		public void PartsRelease(System.Action onSuccess, System.Action onReload)
		{
			if( NetworkManager.Config.IsConnectServer ){
				//更新前処理
				for( int i = 0; i < PartsIds.Length; i++ ){
					// Here ShipId is cleared before the request is sent, while PartsList still
					// refers to the equipped models.
					if( PartsIds[i] != 0 ){
						PartsList[i].ShipId = 0;
					}
				}
				//船IDを渡してサーバー通信
				FleetPartsRelease request = new FleetPartsRelease(Id);
				request.OnRequestAsObservable()
					.Subscribe(req =>
					{
						//更新
						var result = req.ResponseData;
						var shipData = result.UpdateShip;
						// Same reset as for crew: all parts slots become 0, then Refresh
						// recomputes stats.
						long[] partsIds = new long[PartsSlotMax];
						for( int i = 0; i < PartsSlotMax; i++ ){
							partsIds[i] = 0;
						}
						RefreshPartsAssign(partsIds);
						onSuccess();
					},
					ex =>
					{
						NetworkException networkException = (NetworkException)ex;
						// Non-Others errors resend the request with the same callbacks; Others
						// errors show a popup that then calls onReload.
						if(networkException.ErrorLevel != ErrorLevel.Others) {
							//リトライ
							PartsRelease(onSuccess, onReload);
							return;
						}
						//エラー
						PopupWindowManager.NetworkError(networkException.Message, () => {
							onReload();
						});
					});
			}else{
				onSuccess();
			}
		}

		/// <summary>船のおすすめ配置を適用</summary>
		public void ShipRecommendedApply(long[] crewIds, long[] partsIds, System.Action onSuccess, System.Action onReload)
		{
			if( NetworkManager.Config.IsConnectServer ){
				//船ID・クルー・パーツを渡してサーバー通信
				FleetShipRecommendedApply request = new FleetShipRecommendedApply(Id, crewIds, partsIds);
				request.OnRequestAsObservable()
					.Subscribe(req =>
					{
						//更新前処理
						var beforeCrewIds = SingletonClass<Menu.Fleet.FleetModelManager>.Instance.CurrentShip.CrewIds;
						// The previous ids are read from the fleet manager's current ship before
						// RefreshCrewAssign runs; when that ship is this instance, the refresh
						// would otherwise replace these arrays.
						var beforePartsIds = SingletonClass<Menu.Fleet.FleetModelManager>.Instance.CurrentShip.PartsIds;

						//更新
						var result = req.ResponseData;
						var shipData = result.UpdateShip;
						// Slot arrays are sized to the current ship's slot maximum and padded with
						// 0 where the response is shorter or null; e.g. 4 slots and response ids
						// [7, 9] give [7, 9, 0, 0].
						long[] afterCrewIds = new long[SingletonClass<Menu.Fleet.FleetModelManager>.Instance.CurrentShip.CrewSlotMax];
						for( int i = 0; i < afterCrewIds.Length; i++ ){
							afterCrewIds[i] = shipData.CrewIds != null && i < shipData.CrewIds.Length ? shipData.CrewIds[i] : 0L;
						}
						long[] afterPartsIds = new long[SingletonClass<Menu.Fleet.FleetModelManager>.Instance.CurrentShip.PartsSlotMax];
						for( int i = 0; i < afterPartsIds.Length; i++ ){
							afterPartsIds[i] = shipData.PartsIds != null && i < shipData.PartsIds.Length ? shipData.PartsIds[i] : 0L;
						}

						// Each of these calls runs a full Refresh, so stats and ShipId stamping
						// are redone twice, once per assignment.
						RefreshCrewAssign(afterCrewIds);
						RefreshPartsAssign(afterPartsIds);

						//解任対象
						var targetCrewIds = (shipData.CrewIds ?? new long[0]).Where(id => id != 0).ToArray();

						//解任処理
						for( int i = 0; i < beforeCrewIds.Length; i++ )										//更新前の配置を回す
						{
							//詰める前のクルーが更新後のクルーと一致しなかった場合かつ更新前がゼロじゃない場合は解任
							if( 0 < targetCrewIds.Length && !targetCrewIds.Any(id => id == beforeCrewIds[i]) && beforeCrewIds[i] != 0 ){		
								// A previous id is unassigned when it is non-zero and absent from
								// the response; e.g. before [3, 5, 0] and response [5, 8] clears
								// crew 3. If the response holds no non-zero id, nothing is cleared
								// here.
								GameModel.Instance.CrewModelList[beforeCrewIds[i]].ShipId = 0;	//即座に解任
							}
						}

						//解任対象
						var targetPartsIds = (shipData.PartsIds ?? new long[0]).Where(id => id != 0).ToArray();

						for( int i = 0; i < beforePartsIds.Length; i++ )
						{
							// Same rule for parts, using the parts list in GameModel.
							if( 0 < targetPartsIds.Length && !targetPartsIds.Any(id => id == beforePartsIds[i]) && beforePartsIds[i] != 0 ){		
								GameModel.Instance.PartsModelList[beforePartsIds[i]].ShipId = 0;	//即座に解任
							}
						}

						onSuccess();
					},
					ex =>
					{
						NetworkException networkException = (NetworkException)ex;
						// Non-Others errors resend the same ids and callbacks; without a server
						// connection nothing runs and neither callback is called.
						if(networkException.ErrorLevel != ErrorLevel.Others) {
							//リトライ
							ShipRecommendedApply(crewIds, partsIds, onSuccess, onReload);
							return;
						}
						//エラー
						PopupWindowManager.NetworkError(networkException.Message, () => {
							onReload();
						});
					});
			}else{
			}
		}

		/// <summary>天候的にこの船は航空機が攻撃できない状況ならtrue</summary>
		public bool CannotAircraftAttackMark(StageWeatherType weatherType, StageTimeType timeType)
		{
			// A ship with no aircraft never gets the mark, whatever the weather or time.
			if(Aircraft <= 0){
				// 航空機積んでない
				return false;
			}

			// Night alone is enough; e.g. Aircraft 50 at night in clear weather returns true.
			if(timeType == StageTimeType.Night){
				// 夜
				return true;
			}

			// Rain or snow blocks it at any time of day; other weather in daytime returns false.
			if(weatherType == StageWeatherType.Rain || weatherType == StageWeatherType.Snow){
				//雨か雪
				return true;
			}

			return false;
		}
    }

	/// <summary>
	/// 制限解除マスターデータ
	/// </summary>
    public class ShipOverlimitMasterModel
	{
		/// <summary>
		/// Counter shared by instances made with the parameterless constructor.
		/// </summary>
		private static int debugId = 0;

		public ShipOverlimitMasterModel()
		{
			// The second such instance gets Id 2, MaxOverlimit 20, OverlimitCurrency 2000 and
			// OverlimitExp 2000.
			debugId++;
			Id = debugId;
			MaxOverlimit = debugId * 10;
			OverlimitCurrency = debugId * 1000;
			OverlimitExp = debugId * 1000;
		}

		/// <summary> サーバーのデータから生成 </summary>
		public ShipOverlimitMasterModel(VELBEVEX.Network.Common.MasterData.ShipOverlimitData data)
		{
			Id = data.Id;
			MaxOverlimit = data.MaxOverlimit;
			OverlimitCurrency = data.OverlimitCurrency;
			OverlimitExp = data.OverlimitExp;
		}

		/// <summary> ID </summary>
		public int Id { get; private set; }

		/// <summary> 制限解除最大値 </summary>
		public int MaxOverlimit { get; private set; }

		/// <summary> 制限解除に必要な通貨 </summary>
		public int OverlimitCurrency { get; private set; }

		/// <summary> 制限解除に使用するキットの経験値 </summary>
		public int OverlimitExp { get; private set; }
	}

	/// <summary>
	/// レアリティマスターデータ
	/// </summary>
    public class ShipRarityMasterModel
	{
		private static int debugId = 0;

		public ShipRarityMasterModel()
		{
			// The third such instance gets Id 3, LimitLevel 30, SellCurrency 3000 and
			// SellExchangePoint 300.
			debugId++;
			Id = debugId;
			LimitLevel = debugId * 10;
			SellCurrency = debugId * 1000;
			SellExchangePoint = debugId * 100;
		}

		/// <summary> サーバーのデータから生成 </summary>
		public ShipRarityMasterModel(VELBEVEX.Network.Common.MasterData.ShipRarityData data)
		{
			Id = data.Id;
			LimitLevel = data.LimitLevel;
			SellCurrency = data.SellCurrency;
			SellExchangePoint = data.SellExchangePoint;
		}

		/// <summary> ID </summary>
		public int Id { get; private set; }

		/// <summary> 強化上限値 </summary>
		public int LimitLevel { get; private set; }

		/// <summary> 売却通貨 </summary>
		public int SellCurrency { get; private set; }

		/// <summary> 売却エキスチェンジポイント </summary>
		public int SellExchangePoint { get; private set; }
	}

	/// <summary>
	/// 船型マスター
	/// </summary>
	public class ShipTypeMasterModel
	{
		private static int debugId = 0;

		public ShipTypeMasterModel()
		{
			debugId++;
			Id = debugId;
			Name = "デバッグ" + Id + "型";
			EquipPartsType = new int[3];
			for (int i = 0; i < EquipPartsType.Length; i++)
			{
				// All three entries get the same value; debugId 12 gives (12%10)+1 = 3 for each,
				// with the name built as "デバッグ12型".
				EquipPartsType[i] = ((debugId % 10) + 1);
			}
		}

		/// <summary> サーバーのデータから生成 </summary>
		public ShipTypeMasterModel(VELBEVEX.Network.Common.MasterData.ShipTypeData data)
		{
			Id = data.Id;
			Name = data.Name;
			// The server array is kept as is, not copied.
			EquipPartsType = data.EquipPartsType;
		}

		/// <summary> ID </summary>
		public int Id { get; private set; }

		/// <summary> 名称 </summary>
		public string Name { get; private set; }

		/// <summary> 装備可能なパーツタイプ </summary>
		public int[] EquipPartsType { get; private set; }
	}
}
