/*
 * Ship model for an enemy fleet, built from ShipData by passing false to the ShipModel
 * constructor. Its Refresh override resolves CrewIds and PartsIds against GameModel's crew and
 * parts dictionaries and keeps their slot positions. Each resolved item's status is added into
 * CrewStatus or PartsStatus, then SumStatus and TotalCapability are computed. Finally it reloads
 * the category, ship type master, country and rarity resources and calls RefreshAssign.
 */
using System;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;

namespace Marine
{
    /// <summary>
    /// 敵艦船モデル。
    /// </summary>
    public class EnemyShipModel : ShipModel
    {
        /// <summary>
        /// 艦船データでこのクラスを作成するコンストラクタ。（プレイヤーの艦船としても使用）
        /// </summary>
        /// <param name="data">艦船データ。</param>
        public EnemyShipModel(ShipData data)
            : base(data, false)
        {
        }

        /// <summary>
        /// 艦船のデータをモデルに登録する。
        /// </summary>
        /// <param name="isTemporarily">一時的に読み込むか。</param>
        public override void Refresh(bool isTemporarily = false)
        {
            // クルーの設定。
            CrewList = new CrewModel[CrewIds.Length];
            // A new accumulator on every call keeps a repeated Refresh from adding onto the
            // previous totals; PartsStatus is handled the same way below.
            CrewStatus = new StatusModel();
            for (int i = 0; i < CrewList.Length; ++i)
            {
                // クルーのIDがあればモデルを登録する。
                if (CrewIds[i] > 0 &&
                    SingletonClass<GameModel>.Instance.CrewModelList.ContainsKey(CrewIds[i]))
                {
                    CrewModel crew = SingletonClass<GameModel>.Instance.CrewModelList[CrewIds[i]];
                    CrewList[i] = crew;
                    CrewStatus.AddShipCapability(Status, crew.Status);
                }
                else
                {
                    CrewList[i] = null;
                }
            }

            // 装備の設定。
            PartsList = new PartsModel[PartsIds.Length];
            PartsStatus = new StatusModel();
            for (int i = 0; i < PartsList.Length; ++i)
            {
                // 装備のIDがあればモデルを登録する。
                if (PartsIds[i] > 0 && SingletonClass<GameModel>.Instance.PartsModelList.ContainsKey(PartsIds[i]))
                {
                    PartsModel parts = SingletonClass<GameModel>.Instance.PartsModelList[PartsIds[i]];
                    PartsList[i] = parts;
                    PartsStatus.AddShipCapability(Status, parts.Status);
                }
                else
                {
                    PartsList[i] = null;
                }
            }

            // ステータスの計算
            SumStatus = CalcSumStatus();

            // 艦隊に編成することで決まるデータを設定。
            TotalCapability = SumStatus.Capability;

			// Resource lookups come after the status work and before RefreshAssign, so
			// RefreshAssign sees them already refreshed.
			categoryResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetCategory(Category);
			shipTypeMaster = SingletonClass<GameModel>.Instance.MasterModel.ShipTypeMasterModelList[Type];
            countryResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetCountryResource(CountryId);
            RarityResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetRarity(Rarity);
            RefreshAssign();
        }
    }
}
