/*
 * Holds the over-limit state for one target ship and derives the preview shown before a request.
 * Server responses fill it through the SetData overloads. The info overload rebuilds the material
 * dictionary and the current exp. The play overload applies the spent money and exp and drops the
 * used ships. CalcOverlimitParam turns a list of selected ids into the next level, capability, exp
 * remainder, gauge rate and cost. Level fields such as OverLimit and NeedExp have protected
 * setters; neither response overload assigns them, only the parameterless SetData does.
 */
using VELBEVEX.Network;
using System.Collections.Generic;
using System.Linq;

namespace Marine.Menu.Enhance
{
    public abstract class EnhanceOverLimitModelBase
    {
        /// <summary>
        /// Read from ItemManager on every access, so it reflects the latest RegistItemQuantity.
        /// </summary>
        public int Currency { get { return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyMoney).Quantity; } }

        public int OverlimitExp { get; protected set; }
        public int AddCapability { get; private set; }
        public Dictionary<long, OverlimitMaterialModel> MaterialList { get; private set; }

        public int OverLimit { get; protected set; }
        public int Capability { get; protected set; }
        public int MaxOverlimit { get; protected set; }
        public int NeedExp { get; protected set; }
        public int NeedCurrency { get; protected set; }

        public int NextOverlimit { get; private set; }
        public int NextCapability { get; private set; }
        public int NextExp { get; private set; }
        public int NextCurrency { get; private set; }
        public float NextExpRate { get; private set; }

        public bool IsCapExp { get; private set; }
        public int GetExp { get; private set; }
        public int PlusCapability { get; private set; }

        public int AnimeOverlimitExp { get; set; }
        public int AnimeOverlimitBefore { get; set; }
        public int AnimeOverlimitAfter { get; set; }

        public StatusModel StatusBefore { get; protected set; }
        public StatusModel StatusAfter { get; protected set; }

        public abstract void LoadInfo(ConnectCompletedDelegate completedEvent, System.Action errorEvent);
        public abstract void LoadPlay(long[] materialIds, ConnectCompletedDelegate completedEvent, System.Action<NetworkResultCode> errorEvent);

        /// <summary>
        /// Sets every field to fixed values and registers 10000 money. The fifteen materials get
        /// ids 1 to 15, each adding 200 exp.
        /// </summary>
        public void SetData()
        {
            SingletonClass<EnhanceModel>.Instance.SetTargetIdDummy();

            // 各数値設定
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, 10000);

            OverlimitExp = 100;
            AddCapability = 1111;
            MaterialList = new Dictionary<long, OverlimitMaterialModel>();
            for (int i = 0; i < 15; i++)
            {
                MaterialList.Add(i + 1, new OverlimitMaterialModel(i + 1));
            }

            OverLimit = 13;
            Capability = 1000;
            MaxOverlimit = 15;
            NeedExp = 300;
            NeedCurrency = 1;

            NextOverlimit = 15;
            NextCapability = 500;
            NextExp = 1500;
            NextCurrency = 100;
            NextExpRate = 0.2f;

            IsCapExp = false;
            GetExp = 900;
            PlusCapability = 500;
            StatusAfter = new StatusModel(1050);
            StatusBefore = new StatusModel(1000);
        }

        public virtual void SetData(ShipOverlimitInfo.ResponseBody.BasicData data)
        {
            // The shared selection is cleared first because its ids refer to the dictionary being
            // replaced. Add throws if the response repeats a ShipId.
            SingletonClass<EnhanceModel>.Instance.MaterialList.Clear();

            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, data.Player.Currency);

            OverlimitExp = data.OverlimitExp;
            AddCapability = data.AddCapability;
            MaterialList = new Dictionary<long, OverlimitMaterialModel>();
            for (int i = 0; i < data.MaterialShipList.Length; i++)
            {
                var material = data.MaterialShipList[i];
                MaterialList.Add(material.ShipId, new OverlimitMaterialModel(material));
            }
        }

        public virtual void SetData(ShipOverlimitPlay.ResponseBody.BasicData data)
        {
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, data.UpdateCurrency);

            OverlimitExp = data.UpdateOverlimitExp;
            // Removing an id that is not in the dictionary does nothing.
            foreach (var shipId in data.UseShipIds)
            {
                MaterialList.Remove(shipId);
            }
        }

        public void CalcOverlimitParam(List<long> materials)
        {
            // Every id must be a key of MaterialList, or the lookup throws; a repeated id counts
            // twice. NeedExp must be nonzero. NextOverlimit is an absolute level taken from total
            // exp, not an increment. Example: OverlimitExp 100, NeedExp 300 and two materials at
            // 200 give 500 total, NextOverlimit 1, NextExp 300 - 200 = 100 and NextExpRate about
            // 0.67.
            int getExp = materials.Select(id => MaterialList[id].AddOverlimitExp).Sum();
            int materialTotalExp = OverlimitExp + getExp;
            GetExp = getExp;
            NextOverlimit = materialTotalExp / NeedExp;
            NextOverlimit = UnityEngine.Mathf.Clamp(NextOverlimit, 0, MaxOverlimit);
            // Negative when the computed level is below the current OverLimit.
            PlusCapability = (NextOverlimit - OverLimit) * AddCapability;
            NextCapability = Capability + PlusCapability;
            NextExp = NeedExp - (materialTotalExp % NeedExp);
            NextExpRate = 1.0f - ((float)NextExp / (float)NeedExp);
            NextCurrency = materials.Count * NeedCurrency;
            IsCapExp = (NextOverlimit == MaxOverlimit);

            // At the cap, the gauge shows full and no further exp is needed.
            if (IsCapExp)
            {
                NextExpRate = 1;
                NextExp = 0;
            }
        }

        /// <summary>
        /// Same gauge math as CalcOverlimitParam, for any total, without changing state. At the cap
        /// the rate is 1, and the level still comes back through nextOverlimit.
        /// </summary>
        public float CalcOverlimitGauge(int totalExp, out int nextOverlimit)
        {
            nextOverlimit = totalExp / NeedExp;
            nextOverlimit = UnityEngine.Mathf.Clamp(nextOverlimit, 0, MaxOverlimit);
            int nextExp = NeedExp - (totalExp % NeedExp);
            float expRate = 1.0f - ((float)nextExp / (float)NeedExp);
            bool isCapExp = (nextOverlimit == MaxOverlimit);

            if (isCapExp)
            {
                expRate = 1;
            }

            return expRate;
        }
    }

    /// <summary>
    /// One selectable material ship and the over-limit exp it adds.
    /// </summary>
    public class OverlimitMaterialModel
    {
        public long Id { get; private set; }
        public int AddOverlimitExp { get; private set; }
        public int BonusOverlimitExp { get; private set; }

        public OverlimitMaterialModel(int id)
        {
            Id = id;
            AddOverlimitExp = 200;
            BonusOverlimitExp = 10;
        }

        public OverlimitMaterialModel(ShipOverlimitInfo.ResponseBody.BasicData.MaterialShipData data)
        {
            Id = data.ShipId;
            AddOverlimitExp = data.AddOverlimitExp;
            BonusOverlimitExp = data.BonusOverlimitExp;
        }
    }
}
