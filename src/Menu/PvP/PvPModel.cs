/*
 * Builds the client-side view of the current PvP season from one server response. The constructor
 * copies the season fields, wraps each enemy entry in PvPSimpleEnemyModel and each rank entry in
 * RankModel, and also pushes the player's ingot, stamina and ticket values into the shared
 * ItemManager and GameModel singletons. After construction no property can be changed from
 * outside, except an enemy's Code, which is filled later through SetCode. The rank list stays
 * private and is exposed only as its lowest and highest rank IDs.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Marine.Menu.PvP
{
    public class PvPModel
    {
        /// <summary>
        /// Reads everything from data.Pvp and data.Player, so both must be non-null, and so must
        /// EnemyList and RankList, whose lengths size the two arrays built below.
        /// </summary>
        public PvPModel(VELBEVEX.Network.Pvp.ResponseBody.BasicData data)
        {
            var pvpData = data.Pvp;
            Id = pvpData.Id;
            Banner = new BannerModel(pvpData.Banner);
            // The server sends weather and time as integers, and the casts keep any value,
            // including one that has no matching enum member.
            WeatherType = (Stage.Area.StageWeatherType) pvpData.WeatherType;
            TimeType = (Stage.Area.StageTimeType) pvpData.TimeType;
            StartTime = pvpData.StartTime;
            Endtime = pvpData.EndTime;
            RankId = pvpData.RankId;
            RankName = pvpData.RankName;
            NextRankId = pvpData.NextRankId;
            NextRankName = pvpData.NextRankName;
            Ranking = pvpData.Ranking;
            RankingPoint = pvpData.RankingPoint;
            NextRankingPoint = pvpData.NextRankingPoint;
            ConsecutiveWinCount = pvpData.ConsecutiveWinCount;
            // Both arrays keep the server's order, so EnemyList[i] corresponds to
            // pvpData.EnemyList[i]; an empty server list gives an empty array, not null.
            EnemyList = new PvPSimpleEnemyModel[pvpData.EnemyList.Length];
            for (int i = 0; i < pvpData.EnemyList.Length; i++)
            {
                EnemyList[i] = new PvPSimpleEnemyModel(pvpData.EnemyList[i]);
            }
            rankList = new RankModel[pvpData.RankList.Length];
            for (int i = 0; i < pvpData.RankList.Length; i++)
            {
                rankList[i] = new RankModel(pvpData.RankList[i]);
            }
            ListUpdateTime = pvpData.ListUpdateTime;
            ListUpdateIngot = pvpData.ListUpdateIngot;

            // Global side effects: building a PvPModel refreshes the held-ingot total, the
            // player's stamina and the ticket data, so constructing one does more than copy data.
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Player.Ingot);
            SingletonClass<GameModel>.Instance.PlayerModel.Update(data.Player.Stamina);
            SingletonClass<ItemManager>.Instance.SetData(data.Player.Ticket);
        }
        
        public int Id { get; private set; }
        public BannerModel Banner { get; private set; }
        public Stage.Area.StageTimeType TimeType { get; private set; }
        public Stage.Area.StageWeatherType WeatherType { get; private set; }
        public long StartTime { get; private set; }
        public long Endtime { get; private set; }
        public int RankId { get; private set; }
        public string RankName { get; private set; }
        public int NextRankId { get; private set; }
        public string NextRankName { get; private set; }
        public int Ranking { get; private set; }
        public int RankingPoint { get; private set; }
        public int NextRankingPoint { get; private set; }
        public int ConsecutiveWinCount { get; private set; }
        public PvPSimpleEnemyModel[] EnemyList { get; private set; }
        /// <summary>
        /// Read only by MinRank and MaxRank, which project each RankModel to its Id and call LINQ
        /// Min and Max; those throw InvalidOperationException if the server sent no ranks. With
        /// rank IDs 1, 2 and 3, MinRank is 1 and MaxRank is 3.
        /// </summary>
        private RankModel[] rankList { get; set; }
        public long ListUpdateTime { get; private set; }
        public int ListUpdateIngot { get; private set; }
        
        /// <summary>
        /// ランク最低値
        /// </summary>
        public int MinRank => rankList.Select(rank => rank.Id).Min();
        
        /// <summary>
        /// ランク最大値
        /// </summary>
        public int MaxRank => rankList.Select(rank => rank.Id).Max();

        /// <summary>
        /// onComplete is invoked from inside BannerModel's load callback, so it runs when that load
        /// finishes and receives the loaded texture unchanged.
        /// </summary>
        public void LoadBanner(System.Action<Texture> onComplete)
        {
            Banner.LoadTexture(tex =>
            {
                onComplete(tex);
            });
        }
        
        /// <summary>
        /// One opponent entry in the selectable list; its constructor copies every field except
        /// Code, which stays null until SetCode is called.
        /// </summary>
        public class PvPSimpleEnemyModel
        {
            public PvPSimpleEnemyModel(VELBEVEX.Network.Pvp.ResponseBody.BasicData.PvpData.EnemyData data)
            {
                EnemyId = data.EnemyId;
                Name = data.Name;
                IconId = data.IconId;
                GetRankingPoint = data.GetRankingPoint;
                Grade = data.Grade;
                Capability = data.Capability;
                Ranking = data.Ranking;
            }

            public string Code { get; private set; }
            public int EnemyId { get; private set; }
            public string Name { get; private set; }
            public int IconId { get; private set; }
            public int GetRankingPoint { get; private set; }
            public int Grade { get; private set; }
            public int Capability { get; private set; }
            public int Ranking { get; private set; }

            public void SetCode(string code)
            {
                Code = code;
            }

            /// <summary>
            /// The icon is resolved from IconId alone; obj and the completion callback are handed
            /// through to IconLoader as given.
            /// </summary>
            public void LoadIcon(GameObject obj, Action<Sprite> onCompleted)
            {
                IconLoader.LoadProfileIcon(obj, IconId, onCompleted);
            }
        }

        public class RankModel
        {
            public RankModel(VELBEVEX.Network.Pvp.ResponseBody.BasicData.PvpData.RankData data)
            {
                Id = data.Id;
                Name = data.Name;
            }

            public int Id { get; private set; }
            public string Name { get; private set; }
        }
    }
}
