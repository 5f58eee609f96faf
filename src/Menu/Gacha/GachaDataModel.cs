/*
 * Holds one gacha's display data for the menu: id, name, type, end time, pickup ships, purchase
 * packages and banner. It is built from either a zero-based index with generated values or a
 * GachaData record. After construction, only UpdatePackage changes it, by rewriting one package in
 * place. Pickup ships are kept twice, as master records and as ShipModel objects, in the same
 * order, so one page number indexes both lists.
 */
using static VELBEVEX.Network.CommonGacha;
using System;
using System.Linq;
using UnityEngine;

namespace Marine.Menu.Gacha
{
    public class GachaDataModel
    {
        /// <summary>
        /// Generated values: index 0 gives Id 1, Type (GachaType)1 and three packages; index 1
        /// gives Id 2 and four packages, as 3 + index % 2 alternates between 3 and 4.
        /// </summary>
        public GachaDataModel(int index)
        {
            Id = index + 1;
            Name = "ガチャ名";
            Type = (GachaType)Id;
            EndTime = SingletonClass<TimeManager>.Instance.GetCurrentTime() + 1000;
            PickupShipList = new ShipModel[3];
            PickupShipList = PickupShipList.Select(x => new ShipModel()).ToArray();
            PickupShipMasterList = PickupShipList.Select(x => new GachaShipMasterModel()).ToArray();
            PackageList = new GachaPackageModel[3 + index % 2];
            PackageList = PackageList.Select((x, i) => new GachaPackageModel(i)).ToArray();
            Banner = new BannerModel();
        }

        public GachaDataModel(GachaData data)
        {
            Id = data.Id;
            Name = data.Name;
            Type = (GachaType)data.Type;
            EndTime = data.EndTime;
            PickupShipMasterList = data.PickupShipList.Select(x => new GachaShipMasterModel(x)).ToArray();
            // Each ShipModel is made from the master record at the same position, which keeps the
            // two pickup arrays aligned.
            PickupShipList = PickupShipMasterList.Select(x => new ShipModel(x)).ToArray();
            PackageList = data.PackageList.Select(x => new GachaPackageModel(x)).ToArray();
            Banner = new BannerModel(data.Banner);
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public GachaType Type { get; private set; }
        public long EndTime { get; private set; } // Unixtime
        public ShipModel[] PickupShipList { get; private set; }
        public GachaShipMasterModel[] PickupShipMasterList { get; private set; }
        public GachaPackageModel[] PackageList { get; private set; }
        public BannerModel Banner { get; private set; }

        public int PageCount { get { return PickupShipList.Length; } }

        public bool IsShip(int page)
        {
            return page < PickupShipList.Length;
        }

        public GachaShipMasterModel GetShipMaster(int page)
        {
            return PickupShipMasterList[page];
        }
        public ShipModel GetShipModel(int page)
        {
            return PickupShipList[page];
        }

        /// <summary>
        /// 対象Packageを書き換える 
        /// </summary>
        /// <param name="data"></param>
        public void UpdatePackage(PackageData data)
        {
            // First throws InvalidOperationException when no package has the given Id.
            PackageList.First(x => x.Id == data.Id).SetData(data);
        }

        /// <summary>
        /// バナー画像を事前DL
        /// </summary>
        /// <param name="obj"></param>
        public void LoadBannerImage(GameObject obj)
        {
            Banner.PreloadImage(obj);
        }
    }
}
