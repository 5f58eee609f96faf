/*
 * Represents one equipment piece the player owns or is shown: master and instance ids, attributes,
 * lock state, status and skills. Constructors fill it from a static counter, from server parts
 * data or from a PartsMasterModel, and each path that fills it ends with Refresh, which caches the
 * country and rarity resources read by the country and rarity properties. Lock changes go through
 * UpdateLock, to the server or locally, and ShipId links the piece to a ship in the game model.
 */
using UnityEngine;
using System.Linq;
using UniRx;

using VELBEVEX.Text;
using VELBEVEX.Network;

namespace Marine
{
    /// <summary>
    /// 装備のモデルクラス.
    /// </summary>
    public class PartsModel
    {
        /// <summary>
        /// 空の装備ID
        /// </summary>
        public const long EmptyPartsId = 0;

        /// <summary>
        /// Cached by Refresh from CountryId; the country name and flag properties read it, so they
        /// depend on Refresh having run.
        /// </summary>
        private CountryResource countryResource;
        private static int debugId = 0;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PartsModel()
        {
            debugId++;
            // Cycle lengths are the asset counts minus one, so generated types and countries run
            // from 1 to count minus one.
            int partsTypeNum = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Parts.TypeNum - 1;
            int countryNum = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.CountryCount - 1;
            MasterId = Random.Range(0, 100);
            ImageId = debugId;
            Id = debugId;
            Name = "Parts" + debugId.ToString();
            Category = debugId % 5 + 1;
            Type = debugId % partsTypeNum + 1; 
            // Rarity changes every four instances and wraps after six: debugId 1 to 3 give 1, 4 to
            // 7 give 2, and 24 gives 1 again.
            Rarity = (debugId / 4) % 6 + 1;
            CountryId = (debugId) % countryNum + 1;
            IsLock = true;
            Status = new StatusModel(1000);
            GetTime = debugId;
            SkillModels = new SkillModel[] { new SkillModel(1001) };
            // IsMine is not set here and stays false.
            Refresh();
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PartsModel(VELBEVEX.Network.Common.PartsData data, bool isMine = true)
        {
            MasterId = data.MasterId;
            ImageId = data.ImageId;
            Id = data.Id;
            Name = data.Name;
            Category = data.Category;
            Type = data.Type;
            Rarity = data.Rarity;
            CountryId = data.CountryId;
            IsLock = data.IsLock;
            GetTime = data.GetTime;
            Status = new StatusModel(data.Status);
            // Skill models are built fresh from the response ids; isMine defaults to true on this
            // path.
            SkillModels = data.SkillIds.Select(x => new SkillModel(x)).ToArray();
            IsMine = isMine;
            Refresh();
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PartsModel(PartsMasterModel data)
        {
            // An empty master leaves this model at defaults and skips Refresh, so no country or
            // rarity resource is cached.
            if (data.MasterId == 0) { return; }
            Name = data.Name;
            MasterId = data.MasterId;
            ImageId = data.ImageId;
            Category = data.Category;
            Type = data.Type;
            Rarity = data.Rarity;
            CountryId = data.CountryId;
            IsLock = false;
            GetTime = 0;
            // Status and SkillModels are the master's own objects, shared rather than copied; Id
            // stays 0 because a master has no instance id.
            Status = data.Status;
            SkillModels = data.SkillModels;
            IsMine = false;
            Refresh();
        }

        /// <summary>
        /// マスタID.
        /// </summary>
        public int MasterId { get; private set; }

        /// <summary>
        /// 画像ID.
        /// </summary>
        public int ImageId { get; private set; }

        /// <summary>
        /// ID.
        /// </summary>
        public long Id { get; private set; }

        /// <summary>
        /// 名前.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// カテゴリ.
        /// </summary>
        public int Category { get; private set; }

        /// <summary>
        /// タイプ.
        /// </summary>
        public int Type { get; private set; }

        /// <summary>
        /// レアリティ.
        /// </summary>
        public int Rarity { get; private set; }

        /// <summary>
        /// 国.
        /// </summary>
        public int CountryId { get; private set; }

        /// <summary>
        /// 鍵が付いているか. 
        /// </summary>
        public bool IsLock { get; private set; }

        /// <summary>
        /// 取得した日付.
        /// </summary>
        public long GetTime { get; private set; }

        /// <summary>
        /// ステータス.
        /// </summary>
        public StatusModel Status { get; private set; }

        /// <summary>
        /// スキルモデル.
        /// </summary>
        public SkillModel[] SkillModels { get; private set; }

        /// <summary>
        /// 国の名前.
        /// </summary>
        public string CountryName { get { return countryResource.Name; } }

        /// <summary>
        /// 国の国旗画像(中).
        /// </summary>
        public Sprite CountryFlagM { get { return countryResource.CrewPartsFlag.Middle; } }

        /// <summary>
        /// 国の国旗画像(大).
        /// </summary>
        public Sprite CountryFlagL { get { return countryResource.CrewPartsFlag.Large; } }

        /// <summary>
        /// 国旗帯.
        /// </summary>
        public Sprite CountryFlagDetail { get { return countryResource.DetailFlag; } }

        /// <summary>
        /// カテゴリ名.
        /// </summary>
        public string CategoryName { get { return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Parts.GetCategory(Category).Name; } }

        /// <summary>
        /// カテゴリアイコン.
        /// </summary>
        public Sprite CategoryIcon { get { return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Parts.GetCategory(Category).Icon; } }

        /// <summary>
        /// 種類名.
        /// </summary>
        public string TypeName { get { return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Parts.GetType(Type).Name; } }

        /// <summary>
        /// 戦力.
        /// </summary>
        public int Capability { get { return Status.Capability; } }

        /// <summary>
        /// レアリティリソース.
        /// </summary>
        public PartsResource.Rarity RarityResource { get; private set; }

        /// <summary>
        /// 配属先船ID. 
        /// </summary>
        public long ShipId { get; set; }

        /// <summary>
        /// 配属状態か. 
        /// </summary>
        public bool IsBelong { get { return ShipId != EmptyPartsId; } }

        /// <summary>
        /// 艦載機(爆撃)か. 
        /// </summary>
        public bool IsAircraftBomber { get { return Type == PartsType.AircraftBomber.GetHashCode(); } }

        /// <summary>
        /// 艦載機(戦闘)か. 
        /// </summary>
        public bool IsAircraftFighter { get { return Type == PartsType.AircraftFighter.GetHashCode(); } }

        /// <summary>
        /// True only when built from server parts data with isMine left true; master-based and
        /// counter-generated pieces are false.
        /// </summary>
        public bool IsMine { get; private set; }

        /// <summary>
        /// データを更新する.
        /// </summary>
        public void Refresh()
        {
            // Looks up both resources by the current CountryId and Rarity; the constructors call
            // this last, after those values are set.
            countryResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetCountryResource(CountryId);
            RarityResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Parts.GetRarity(Rarity);
        }

        /// <summary>
        /// アイコン読み込み（小）.
        /// </summary>
        public void LoadIconSmall(GameObject obj, System.Action<Sprite> onCompleted)
        {
            IconLoader.LoadPartsIconSmall(obj, ImageId, onCompleted);
        }

        /// <summary>
        /// アイコン読み込み（中）.
        /// </summary>
        public void LoadIconMiddle(GameObject obj, System.Action<Sprite> onCompleted)
        {
            IconLoader.LoadPartsIconMiddle(obj, ImageId, onCompleted);
        }

        /// <summary>
        /// アイコン読み込み（大）.
        /// </summary>
        public void LoadIconLarge(GameObject obj, System.Action<Sprite> onCompleted)
        {
            IconLoader.LoadPartsIconLarge(obj, ImageId, onCompleted);
        }

        /// <summary>
        /// 装備を所持している艦船の名前文字列を取得する.
        /// </summary>
        /// <returns>艦船の名前.</returns>
        public string GetAssignShipName()
        {
            // A ShipId missing from the game's ship list leaves shipModel null, and the text
            // TextManager returns for Fleet.NotDeployment is used instead of a name.
            ShipModel shipModel;
            SingletonClass<GameModel>.Instance.ShipModelList.TryGetValue(ShipId, out shipModel);
            return shipModel == null ? TextManager.Get(Fleet.NotDeployment) : shipModel.Name;
        }

        /// <summary>
        /// 鍵を更新する.
        /// </summary>
        public void UpdateLock(ConnectCompletedDelegate onCompleted)
        {
            if (NetworkManager.Config.IsConnectServer == true) {
                // Sends the opposite of the current state: 1 to lock an unlocked piece, 0 to
                // unlock a locked one.
                int locked = IsLock == false ? 1 : 0;
                var request = new VELBEVEX.Network.PartsLockUpdate(Id, locked);
                request.OnRequestAsObservable<VELBEVEX.Network.PartsLockUpdate>().Subscribe((data) => {

                    // プレイヤーの情報を更新する.
                    IsLock = data.ResponseData.IsLock;

                    // IsLock comes from the server response rather than a local toggle, and
                    // onCompleted runs only after it is set.
                    onCompleted();
                },
                (System.Exception ex) => {
                    VELBEVEX.Network.NetworkException _ex = (VELBEVEX.Network.NetworkException)ex;
                    // On failure onCompleted is never called; only errors at the Others level show
                    // a network error popup.
                    if (_ex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others) {
                        PopupWindowManager.NetworkError(_ex.Message);
                    }
                });
            } else {
                // Offline, the lock flips locally and onCompleted runs before UpdateLock returns.
                IsLock = IsLock == false ? true : false;
                onCompleted();
            }
        }

        /// <summary>
        /// 搭載船モデルを取得する.
        /// </summary>
        /// <returns>搭載船モデル.</returns>
        public ShipModel GetBelongShip()
        {
            // Uses the indexer rather than TryGetValue, so a nonzero ShipId is expected to be a
            // key in the ship list; an unassigned piece returns null.
            if (IsBelong) {
                return SingletonClass<GameModel>.Instance.ShipModelList[ShipId];
            }
            return null;
        }
    }
}
