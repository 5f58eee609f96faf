/*
 * Holds the client-side state of one port or town facility: its level, its expansion (rebuild)
 * progress, the resources it produces and the contents its expansions unlock. A Setup overload
 * fills the model from one of three server response shapes. OnRebuildStart and OnRebuildCompleted
 * then apply the matching server replies, and a completion also pushes each released content into
 * player-wide and town-wide singletons through ApplyReleasedContent. Time checks compare stored
 * completion times against the current time from the TimeManager singleton. Resource collection
 * goes through a network request whose reply updates the ItemManager, the ProductionData and the
 * CompleteTimeKeeper, while query methods such as IsExpansionEnable and HasMaterialsToExpand only
 * read this state.
 */
using VELBEVEX.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Marine.Menu.Home.Port
{
	/// <summary>
	/// The nested RebuildData and ProductionData instances are created once in the constructor and
	/// then updated in place, so references to Rebuild and Production stay valid across Setup
	/// calls. NextReleaseContentList, by contrast, is replaced with a new list on every Setup and
	/// every completion.
	/// </summary>
	public class FacilityModel
	{
        /// <summary>
        /// The values are facility ids. The Type property casts Id to this enum without checking
        /// it, so an id outside 1 to 11 yields an unnamed value.
        /// </summary>
        public enum FacilityType
        {
            /// <summary>ドッグ</summary>
            Dock            = 1,
            /// <summary>アカデミー</summary>
            Academy         = 2,
            /// <summary>武器工場</summary>
            Arsenal         = 3,
            /// <summary>技術研究室</summary>
            TechnologyLab   = 4,
            /// <summary>製鉄所</summary>
            Ironworks       = 5,
            /// <summary>糧食研究室</summary>
            RationLab       = 6,
            /// <summary>ゴム工場</summary>
            RubberIndustry  = 7,
            /// <summary>人材センター</summary>
            JobCenter       = 8,
            /// <summary>軍港</summary>
            NavalPort       = 9,
            UKSymbol        = 10,
            JPSymbol        = 11
        }

        /// <summary>
        /// 施設状態
        /// </summary>
        public enum FacilityState
        {
            /// <summary>通常</summary>
            Normal      = 1,
            /// <summary>拡張中</summary>
            Expanding   = 2,
            /// <summary>拡張完了</summary>
            Expanded    = 3
        }

        /// <summary>
        /// 解放対象コンテンツの種類
        /// </summary>
        public enum ReleaseContentType
        {
            /// <summary> 引き上げ </summary>
            RaiseLimit  = 1,
            /// <summary> アンロック </summary>
            Unlock,
            /// <summary> オープン </summary>
            Open,
            /// <summary> スピードアップ </summary>
            SpeedUp,
            /// <summary> アイテム </summary>
            Item
        }

        /// <summary>
        /// Numbering starts at 1 and increments, except that Formation is pinned to 12. So no
        /// member has 11, and everything after it shifts: FleetCountLimit is 13, IronProductivity
        /// 15, Expedition 21 and GetParts 34. ApplyReleasedContent casts ReleaseContent.Id to this
        /// enum, so these numbers are what incoming content ids are matched against.
        /// </summary>
        public enum ReleaseContentId
        {
            ShipLevelLimit = 1,		        		// 艦レベル上限増加.
            ShipCountLimit,		        	        // 所持可能な艦数の上限増加.
            ShipBuildSlotLimit,		        	    // 建造可能枠数の増加.
            CrewCountLimit,		        	        // 所持可能なクルー数の上限増加.
            CrewBoardLimit,							// クルー配置数上限増加.
            PartsCountLimit,		        	    // 所持可能なパーツ数の上限増加.
            PartsAssignSlotLimit,		        	// 配置可能なパーツ数の増加.
            PartsBuildSlot,							// パーツ建造可能回数増加.
            ShipOverLimit,							// 艦オーバーリミットの実装.
            ShipEvolution,							// 艦の進化素材アイテム解放.
            Formation = 12,							// 編成画面の実装.
            FleetCountLimit,						// 出撃可能な艦隊数の上限増加.
            FleetAssignSlotLimit,					// 1艦隊に配置できる艦数の上限増加.
            IronProductivity,						// 資源「鉄」生産量の増加.
            RationProductivity,						// 資源「糧食」生産量の増加.
            RubberProductivity,						// 資源「ゴム」生産量の増加.
            IronStorageLimit,						// 資源「鉄」保管量の増加.
            RationStorageLimit,		        		// 資源「糧食」保管量の増加.
            RubberStorageLimit,		        		// 資源「ゴム」保管量の増加.
            Expedition,								// 遠征の実装.
            ExpeditionFleetCountLimit,				// 遠征可能艦隊数の増加.
            ExpeditionArea,							// 遠征可能海域の増加.
            CrewListUpdateTime,						// クルー一覧更新時間の増加.
            CrewListCountLimit,						// クルー一覧表示数の増加.
            CrewShowUpRarity,						// 高レアリティクルー出現率の増加.
            Recipe,									// レシピの追加.
            PvP,									// PvPの開放.
            Coop,									// 協力戦の開放.
            Guild,									// ギルドの実装.
            GvG,									// GvGの開放.
            GetShip,								// 艦獲得処理.
            GetCrew,								// クルー獲得処理.
            GetParts								// パーツ獲得処理.
        }

		/// <summary>
		/// 再建ショートカット状態
		/// </summary>
		public enum RebuildShortcutState
		{
			/// <summary> 未使用 </summary>
			Normal	= 0,
			/// <summary> チケット使用 </summary>
			UseTicket,
			/// <summary> 礎石使用 </summary>
			UseIngot,
			/// <summary> 確認なしでチケット使用 </summary>
			NoConfirm,
			/// <summary> 確認なしで礎石使用 </summary>
			NoConfirmIngot
		}

        /// <summary>
        /// 再建報酬情報
        /// </summary>
        public class ReleaseContent
		{
			/// <summary>
			/// Used for contents released by a completed rebuild so that their message can be kept.
			/// It runs the one-argument constructor first and then sets the message.
			/// </summary>
			public ReleaseContent( VELBEVEX.Network.CommonTown.ContentData data, string completedMessage = "" )
				: this( data )
			{
				CompletedMessage	= completedMessage;
			}

			/// <summary>
			/// Copies the server record field by field, and Type is cast from an int without
			/// validation. This overload leaves CompletedMessage null, which is the case for every
			/// entry built by RebuildData.Update.
			/// </summary>
			public ReleaseContent( VELBEVEX.Network.CommonTown.ContentData data )
			{
				Id			= data.Id;
				Type		= ( ReleaseContentType )data.Type;
				CurrentPoint= data.CurrentPoint;
				AfterPoint	= data.AfterPoint;
				Name		= data.Name;
                IsVip       = data.IsVipBonus;
            }

			public int Id { get; private set; }
			
			public ReleaseContentType Type { get; private set; }
			
			/// <summary>
			/// ApplyReleasedContent uses only AfterPoint as the new value; this class reads
			/// CurrentPoint nowhere.
			/// </summary>
			public int CurrentPoint { get; private set; }
			
			public int AfterPoint { get; private set; }
			
			public string Name { get; private set; }
            
			public bool IsVip { get; private set; }

			public string CompletedMessage { get; private set; }
        }

		/// <summary>
		/// 次回解放予定報酬情報
		/// </summary>
		public class NextReleaseContent
		{
			/// <summary>
			/// Maps the server fields one to one, with the server's ContentName becoming Name.
			/// </summary>
			public NextReleaseContent( VELBEVEX.Network.CommonTown.NextContentData data )
			{
				Id			= data.Id;
				Type		= ( ReleaseContentType )data.Type;
				NextLevel	= data.NextLevel;
				ContentId	= data.ContentId;
				Name		= data.ContentName;
			}

			public int Id { get; private set; }
			
			public ReleaseContentType Type { get; private set; }
			
			public int NextLevel { get; private set; }
			
			public int ContentId { get; private set; }
			
			public string Name { get; private set; }
		}

        /// <summary>
        /// 再建情報
        /// </summary>
        public class RebuildData
		{
			/// <summary>
			/// 再建時間
			/// </summary>
			public int CompleteSeconds { get; private set; }

			/// <summary>
			/// 完了時間
			/// </summary>
			public long CompleteTime { get; private set; }

			/// <summary>
			/// 短縮に必要な礎石数
			/// </summary>
			public int ShortcutIngot { get; private set; }

			/// <summary>
			/// 短縮に必要な開発チケット
			/// </summary>
			public ItemModel ShortcutTicket { get; private set; }

			/// <summary>
			/// 必要素材リスト
			/// </summary>
			public List<ItemModel> PrimaryMaterialList { get; private set; }

			/// <summary>
			/// コンテンツ解放予定リスト
			/// </summary>
			public List<ReleaseContent> ReleaseContentList { get; private set; }

			/// <summary>
			/// Both lists are created here and afterwards only cleared and refilled, so a caller
			/// holding a reference to either list sees each update.
			/// </summary>
			public RebuildData()
			{
				PrimaryMaterialList = new List<ItemModel>();
				ReleaseContentList = new List<ReleaseContent>();
			}

			/// <summary>
			/// Changes only the completion time. CompleteSeconds keeps the value from the last
			/// Update, and GetSecondsFromRebuildStarted uses that value to work out the start.
			/// </summary>
			public void UpdateCompleteTime( long completeTime )
			{
				CompleteTime			= completeTime;
			}

			/// <summary>
			/// Overwrites every field from the server record and rebuilds both lists from scratch,
			/// so entries missing from the new data are dropped. The ticket is wrapped in a new
			/// ItemModel on each call.
			/// </summary>
			public void Update( VELBEVEX.Network.CommonTown.RebuildData data )
			{
				CompleteSeconds			= data.CompleteSeconds;
				CompleteTime			= data.CompleteTime;
				ShortcutIngot			= data.ShortcutIngot;
				ShortcutTicket			= new ItemModel( data.ShortcutTicket );

				PrimaryMaterialList.Clear();
				foreach( var item in data.PrimaryMaterialList )
				{
					PrimaryMaterialList.Add( new ItemModel( item ) );
				}

				ReleaseContentList.Clear();
				foreach( var item in data.ReleaseContentList )
				{
					ReleaseContentList.Add( new ReleaseContent( item ) );
				}
			}

			/// <summary>
			/// 再建時間の残りのTimeSpanを返す
			/// </summary>
			public TimeSpan GetCompleteTimeSpan()
			{
				// The result comes entirely from TimeManager. Callers in this class treat a span
				// at or below TimeSpan.Zero as finished.
				return SingletonClass<TimeManager>.Instance.GetTimeToTargetTime( CompleteTime );
			}

			/// <summary>
			/// 建造開始から経過した時間（秒）
			/// </summary>
			public long GetSecondsFromRebuildStarted()
			{
				// The start is recovered as completion minus duration, which treats CompleteTime,
				// CompleteSeconds and the current time as one unit, seconds. For example,
				// CompleteTime 1000 and CompleteSeconds 300 give a start of 700, and at current
				// time 850 the method returns 150. Before the start the result is negative.
				var completeTime = CompleteTime - CompleteSeconds;
				var currentTime = SingletonClass<TimeManager>.Instance.GetCurrentTime();
				return currentTime - completeTime;
			}
		}

        /// <summary>
        /// 資源生産データ
        /// </summary>
        public class ProductionData
        {
            /// <summary>
            /// The fields keep their defaults (a null item, zero quantities and a zero
            /// CompleteTime) until Initialize runs, which in this class happens only in the town
            /// Setup overload.
            /// </summary>
            public ProductionData()
            {

            }

            /// <summary>
            /// 生産上限アイテムクラス
            /// </summary>
            public ItemModel Item { get; private set; }

            /// <summary>
            /// 生産サイクル（秒）
            /// ※定時間ごとに生産
            /// </summary>
            public int ProductionSeconds { get { return 60; } }

            /// <summary>
            /// 生産数
            /// </summary>
            public int ProductionQuantity { get; set; }

            /// <summary>
            /// 現在の数量（獲得可能数）
            /// </summary>
            public int CurrentQuantity { get; private set; }

            /// <summary>
            /// 最大の数量
            /// </summary>
            public int MaxQuantity { get; set; }

            /// <summary>
            /// 生産上昇中
            /// </summary>
            public bool IsVipQuantityUp { get; private set; }

            /// <summary>
            /// 完了時間
            /// </summary>
            public long CompleteTime { get; private set; }

            /// <summary>
            /// 生産が完了しているか
            /// </summary>
            public bool IsCompleted
            {
                get
                {
                    // A CompleteTime of 0 means no production end is recorded, so the property
                    // reports false instead of comparing times.
                    if ( CompleteTime == 0 ) return false;
                    return ( SingletonClass<TimeManager>.Instance.GetCurrentTime() >= CompleteTime );
                }
            }

            /// <summary>
            /// MaxQuantity is taken from the item's Quantity, so the ItemModel passed in carries
            /// the storage cap rather than an amount held. A null item gives a cap of 0.
            /// </summary>
            public void Initialize( ItemModel item, VELBEVEX.Network.Town.ResponseBody.BasicData.FacilityData.ProductionData data )
            {
                Item = item;
                ProductionQuantity = data.ProductionQuantity;
                CurrentQuantity = data.CurrentQuantity;
                MaxQuantity = ( Item != null ) ? Item.Quantity : 0;
                IsVipQuantityUp = data.IsVipQuantityup;
                CompleteTime = data.CompleteTime;
            }

            /// <summary>
            /// 資源保管数が0か
            /// </summary>
            /// <returns></returns>
            public bool IsEmpty()
            {
                return CurrentQuantity == 0;
            }

            /// <summary>
            /// 生産
            /// </summary>
            public void Produce()
            {
                // Adds one cycle's output and clamps the result to the cap. For example, 950 held
                // with ProductionQuantity 100 and MaxQuantity 1000 gives 1050, which is clamped to
                // 1000. If the cap has been lowered below the amount held, the next call also
                // pulls the amount down.
                CurrentQuantity += ProductionQuantity;
                if ( CurrentQuantity > MaxQuantity )
                {
                    CurrentQuantity = MaxQuantity;
                }
            }

            /// <summary>
            /// 獲得
            /// </summary>
            /// <param name="collectedMaterial"></param>
            /// <param name="completeTime"></param>
            public void Collect( int collectedMaterial, long completeTime )
            {
                // Subtracts the amount the server reports as acquired and floors the result at
                // zero, so 300 held and 500 collected leaves 0.
                CurrentQuantity -= collectedMaterial;
                if ( CurrentQuantity < 0 )
                {
                    CurrentQuantity = 0;
                }
                // 生産完了時間を更新する
                CompleteTime = completeTime;
            }

            /// <summary>
            /// 生産が完了していれば資源の数量を上限値にする
            /// </summary>
            public void CheckCompleteTime()
            {
                // Unlike IsCompleted, there is no zero check here, so a CompleteTime of 0 fills
                // storage whenever the current time is not negative. Reaching the completion time
                // sets the amount straight to MaxQuantity instead of adding cycles.
                if ( SingletonClass<TimeManager>.Instance.GetCurrentTime() >= CompleteTime )
                {
                    CurrentQuantity = MaxQuantity;
                }
            }
        }

        /// <summary>
        /// Relies on facility ids lining up with the FacilityType values.
        /// </summary>
        public FacilityType Type { get { return ( FacilityType )Id; } }

        public int Id { get; private set; }

        public int ImageId { get; private set; }

        public string Name { get; private set; }

        public int Level { get; private set; }

        public int MaxLevel { get; private set; }

        /// <summary>
        /// Set by the town Setup and by a CrewListUpdateTime release; the other two Setup overloads
        /// leave it unchanged.
        /// </summary>
        public long InfoUpdateTime { get; private set; }

        public FacilityState State { get; private set; }

        public RebuildData Rebuild { get; private set; }

        public ProductionData Production { get; private set; }

        /// <summary>
        /// Filled only by OnRebuildCompleted, and cleared at the start of each such call, so it
        /// holds just the latest completion's releases.
        /// </summary>
        public List<ReleaseContent> RebuildReleasedContentList { get; private set; }

        public List<NextReleaseContent> NextReleaseContentList { get; private set; }

        public int TownId { get; private set; }

        //MHPかどうか
        public bool IsHomeport { get { return TownId == TownType.HomePort.GetHashCode(); } }

        public FacilityModel()
        {
            Rebuild = new RebuildData();
            Production = new ProductionData();
            RebuildReleasedContentList = new List<ReleaseContent>();
            NextReleaseContentList = new List<NextReleaseContent>();
        }

        /// <summary>
        /// Home-port variant. It does not touch InfoUpdateTime or Production and does not register
        /// with the CompleteTimeKeeper, so a facility set up this way reports IsProductionFacility
        /// as false unless a productivity release later sets ProductionQuantity.
        /// </summary>
        public void Setup( int townId, VELBEVEX.Network.Homeport.ResponseBody.BasicData.FacilityData data )
        {
            TownId = townId;
            Id = data.Id;
            Name = data.Name;
            ImageId = data.ImageId;
            Level = data.Level;
            MaxLevel = data.MaxLevel;
            State = ( FacilityState )data.State;

            Rebuild.Update( data.Rebuild );
            NextReleaseContentList = data.NextContentList.
                Select( x => new NextReleaseContent( x ) ).ToList();
        }

        /// <summary>
        /// Town variant, and the only Setup that initializes Production. The ItemModel is built
        /// from the production record itself and handed to Initialize together with that same
        /// record, and Initialize reads the storage cap from the item. Registration with the
        /// CompleteTimeKeeper comes last, after TownId, Id and Production are all set.
        /// </summary>
        public void Setup( int townId, VELBEVEX.Network.Town.ResponseBody.BasicData.FacilityData data )
        {
            TownId = townId;
            Id = data.Id;
            Name = data.Name;
            ImageId = data.ImageId;
            Level = data.Level;
            MaxLevel = data.MaxLevel;
            State = ( FacilityState )data.State;
            InfoUpdateTime = data.InfoUpdateTime;

            Rebuild.Update( data.Rebuild );
            NextReleaseContentList = data.NextContentList.
                Select( x => new NextReleaseContent( x ) ).ToList();

            var item = new ItemModel( data.Production );
            Production.Initialize( item, data.Production );
            // This registers the facility with TownId as the key, as the collect callback does.
            // Both calls use the same method.
            SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdateTownProcution( TownId, this );
        }

        /// <summary>
        /// Tutorial variant that sets the same fields as the home-port overload, again leaving
        /// Production and InfoUpdateTime alone.
        /// </summary>
        public void Setup( int townId, VELBEVEX.Network.TutorialHomeport.ResponseBody.BasicData.FacilityData data )
        {
            TownId = townId;
            Id = data.Id;
            Name = data.Name;
            ImageId = data.ImageId;
            Level = data.Level;
            MaxLevel = data.MaxLevel;
            State = ( FacilityState )data.State;

            Rebuild.Update( data.Rebuild );
            NextReleaseContentList = data.NextContentList.
                Select( x => new NextReleaseContent( x ) ).ToList();
        }

        /// <summary>
        /// 拡張開始時
        /// </summary>
        /// <param name="data"></param>
        public void OnRebuildStart( VELBEVEX.Network.HomeportRebuildStart.ResponseBody.BasicData.FacilityData data )
        {
            // Only the state and the completion time change; materials, duration and release lists
            // stay as the last full update left them.
            State = ( FacilityState )data.State;
            Rebuild.UpdateCompleteTime( data.CompleteTime );
        }

        /// <summary>
        /// Same two steps as the home-port overload, applied to the town response.
        /// </summary>
        public void OnRebuildStart( VELBEVEX.Network.TownRebuildStart.ResponseBody.BasicData.FacilityData data )
        {
            State = ( FacilityState )data.State;
            Rebuild.UpdateCompleteTime( data.CompleteTime );
        }

        /// <summary>
        /// Same two steps again, applied to the tutorial response.
        /// </summary>
        public void OnRebuildStart( VELBEVEX.Network.TutorialHomeportRebuildStart.ResponseBody.BasicData.FacilityData data )
        {
            State = ( FacilityState )data.State;
            Rebuild.UpdateCompleteTime( data.CompleteTime );
        }

        /// <summary>
        /// 拡張完了時
        /// </summary>
        /// <param name="data"></param>
        public void OnRebuildCompleted( VELBEVEX.Network.HomeportRebuildCompleted.ResponseBody.BasicData.UpdateFacilityData data, VELBEVEX.Network.HomeportRebuildCompleted.ResponseBody.BasicData.RebuildReleasedContentData[] releasedContentArray )
        {
            // Id, Name and TownId are kept. Everything else that depends on the new level is
            // replaced from the reply.
            ImageId = data.ImageId;
            Level = data.Level;
            MaxLevel = data.MaxLevel;
            State = ( FacilityState )data.State;
            // Rebuild.Update and the replacement of NextReleaseContentList both run before the
            // released contents are applied below.
            Rebuild.Update( data.Rebuild );
            NextReleaseContentList = data.NextContentList.
                Select( x => new NextReleaseContent( x ) ).ToList();

            // Each released content is stored with its completion message and applied immediately,
            // in array order, so if two entries set the same value the later one wins. An empty
            // array only clears the list.
            RebuildReleasedContentList.Clear();
            foreach( var item in releasedContentArray )
            {
                var content = new ReleaseContent( item, item.CompletedMessage );
                RebuildReleasedContentList.Add( content );
                ApplyReleasedContent( content );
            }
        }

        /// <summary>
        /// Same steps as the home-port overload, using the town response types.
        /// </summary>
        public void OnRebuildCompleted( VELBEVEX.Network.TownRebuildCompleted.ResponseBody.BasicData.UpdateFacilityData data, VELBEVEX.Network.TownRebuildCompleted.ResponseBody.BasicData.RebuildReleasedContentData[] releasedContentArray )
        {
            ImageId = data.ImageId;
            Level = data.Level;
            MaxLevel = data.MaxLevel;
            State = ( FacilityState )data.State;
            Rebuild.Update( data.Rebuild );
            NextReleaseContentList = data.NextContentList.
                Select( x => new NextReleaseContent( x ) ).ToList();

            RebuildReleasedContentList.Clear();
            foreach( var item in releasedContentArray )
            {
                var content = new ReleaseContent( item , item.CompletedMessage);
                RebuildReleasedContentList.Add( content );
                ApplyReleasedContent( content );
            }
        }

        /// <summary>
        /// Same steps as the home-port overload, using the tutorial response types.
        /// </summary>
        public void OnRebuildCompleted( VELBEVEX.Network.TutorialHomeportRebuildCompleted.ResponseBody.BasicData.UpdateFacilityData data, VELBEVEX.Network.TutorialHomeportRebuildCompleted.ResponseBody.BasicData.RebuildReleasedContentData[] releasedContentArray )
        {
            ImageId = data.ImageId;
            Level = data.Level;
            MaxLevel = data.MaxLevel;
            State = ( FacilityState )data.State;
            Rebuild.Update( data.Rebuild );
            NextReleaseContentList = data.NextContentList.
                Select( x => new NextReleaseContent( x ) ).ToList();

            RebuildReleasedContentList.Clear();
            foreach( var item in releasedContentArray )
            {
                var content = new ReleaseContent( item , item.CompletedMessage);
                RebuildReleasedContentList.Add( content );
                ApplyReleasedContent( content );
            }
        }

        /// <summary>
        /// 最大レベルか
        /// </summary>
        /// <returns></returns>
        public bool IsMaxLv()
        {
            // Uses >=, so a level above MaxLevel also counts as the maximum.
            return ( Level >= MaxLevel );
        }

        /// <summary>
        /// 施設の拡張が可能か
        /// </summary>
        /// <returns></returns>
        public bool IsExpansionEnable()
        {
            // For example, Level 3 with MaxLevel 5 in state Normal gives true. The same levels
            // while Expanding or Expanded give false, and so does Level 5 in Normal.
            return ( State == FacilityState.Normal && Level < MaxLevel );
        }

        /// <summary>
        /// 施設の拡張が中か
        /// </summary>
        /// <returns></returns>
        public bool IsOnExpansion()
        {
            // True only while time remains. An Expanding facility whose time has run out is
            // reported by IsExpansionCompleted instead, so the two methods never both return true.
            return ( State == FacilityState.Expanding && Rebuild.GetCompleteTimeSpan() > TimeSpan.Zero );
        }

        /// <summary>
        /// 施設の拡張が完了しているか
        /// </summary>
        /// <returns></returns>
        public bool IsExpansionCompleted()
        {
            // An Expanding facility counts as done once the remaining span reaches zero, even
            // before the server has sent the completion. Expanded counts as done regardless of
            // time, and Normal never does.
            if ( State == FacilityState.Expanding )
            {
                return ( Rebuild.GetCompleteTimeSpan() <= TimeSpan.Zero );
            }
            return ( State == FacilityState.Expanded );
        }

        /// <summary>
        /// 生産施設か
        /// </summary>
        /// <returns></returns>
        public bool IsProductionFacility()
        {
            // A facility counts as productive exactly when its per-cycle output is positive. For a
            // facility set up without town data, that output stays 0.
            return ( Production.ProductionQuantity > 0 );
        }

        /// <summary>
        /// 生産が有効か
        /// </summary>
        /// <returns></returns>
        public bool IsProductionEnabled()
        {
            // For the three defined states this leaves only Normal; an undefined state value cast
            // from the server also passes.
            if ( IsProductionFacility() == false ) return false;
            if ( State == FacilityState.Expanding ) return false;
            if ( State == FacilityState.Expanded ) return false;
            return true;
        }

        /// <summary>
        /// 資源生産を実行する
        /// </summary>
        public void ProduceMaterial()
        {
            // This is the only path in this class that calls Produce. Output is therefore skipped
            // while the facility is expanding or waiting for its completion, and each call adds
            // exactly one cycle.
            if ( IsProductionEnabled() == false ) return;
            Production.Produce();
        }

        /// <summary>
        /// タウン資源獲得リクエスト送信
        /// （母港、街両対応）
        /// </summary>
        /// <param name="completedEvent"></param>
        public void SendTownMaterialCollectRequest( Action<VELBEVEX.Network.TownMaterialCollect.ResponseBody.BasicData> completedEvent, Action<NetworkException> onError )
        {
            // Sends the town id and the facility id, and the same request type serves both the
            // home port and towns.
            var request = new TownMaterialCollect( TownId, Id );
            // The success handler runs in a fixed order. It updates the item store first, then
            // reduces local stock and sets the new completion time, then updates the keeper, and
            // only then calls completedEvent, so the callback already sees the updated state.
            request.OnRequestAsObservable().Subscribe(
                responce =>
                {
                    var data = responce.ResponseData;
                    {
                        SingletonClass<ItemManager>.Instance.SetData( data.UpdateItem );
                        Production.Collect( data.UpdateItem.AcquiredQuantity, data.CompleteTime );

                        SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdateTownProcution( TownId, this );
                    }
                    completedEvent( data );
                },
                ( ex ) =>
                {
                    // The error is cast directly, so onError is reached only when the observable
                    // fails with a NetworkException. Any other exception type makes the cast
                    // itself throw inside this handler.
                    var networkException = ( NetworkException )ex;
                    onError( networkException );
                }
            );
        }

        /// <summary>
        /// リリース報酬を反映する
        /// </summary>
        public void ApplyReleasedContent( ReleaseContent content )
        {
            // The player model is read once and used by the limit and lock cases. The other cases
            // write to the TownModel singleton, to the GameModel, or to this facility's own
            // Production.
            PlayerModel pm = SingletonClass<GameModel>.Instance.PlayerModel;

            // The switch keys on the content Id, not its Type, and the new value is always
            // AfterPoint. Ids with no matching case, such as 11, and the no-op cases at the end
            // change nothing here.
            switch( ( ReleaseContentId )content.Id )
            {
                case ReleaseContentId.ShipLevelLimit:
                    pm.ContentsLimit.SetShipLevel( content.AfterPoint );
                    break;

                case ReleaseContentId.ShipCountLimit:
                    pm.ContentsLimit.SetShipCount( content.AfterPoint );
                    break;

                case ReleaseContentId.ShipBuildSlotLimit:
                    pm.ContentsLimit.SetLimitShipFactoryCount( content.AfterPoint );
                    break;

                case ReleaseContentId.CrewCountLimit:
                    pm.ContentsLimit.SetCrewCount( content.AfterPoint );
                    break;

                case ReleaseContentId.CrewBoardLimit:
                    pm.ContentsLimit.SetAssignCrewCap( content.AfterPoint );
                    break;

                case ReleaseContentId.PartsCountLimit:
                    pm.ContentsLimit.SetPartsCount( content.AfterPoint );
                    break;

                case ReleaseContentId.PartsAssignSlotLimit:
                    pm.ContentsLimit.SetAssignPartsCap( content.AfterPoint );
                    break;

                case ReleaseContentId.PartsBuildSlot:
                    pm.ContentsLimit.SetLimitPartsFactoryCount( content.AfterPoint );
                    break;

                case ReleaseContentId.ShipOverLimit:
                    pm.ContentsLock.SetShipOverlimitAvailable();
                    break;
                case ReleaseContentId.ShipEvolution:
                    pm.ContentsLock.SetShipEvolutionAvailable();
                    break;

                case ReleaseContentId.Formation:
                    SingletonClass<GameModel>.Instance.AddFormation( content.AfterPoint );
                    break;

                case ReleaseContentId.FleetCountLimit:
                    pm.ContentsLimit.SetFleetCount( content.AfterPoint );
                    break;

                case ReleaseContentId.FleetAssignSlotLimit:
                    pm.ContentsLimit.SetAssignShipCap( content.AfterPoint );
                    break;

                // All three productivity ids write the same field of this facility's Production,
                // so which resource is raised depends on which facility received the release.
                case ReleaseContentId.IronProductivity:
                    this.Production.ProductionQuantity = content.AfterPoint;
                    break;

                case ReleaseContentId.RationProductivity:
                    this.Production.ProductionQuantity = content.AfterPoint;
                    break;

                case ReleaseContentId.RubberProductivity:
                    this.Production.ProductionQuantity = content.AfterPoint;
                    break;

                // Raising the cap adds no stock. A lower cap takes effect on the next Produce
                // call, which clamps the amount to it.
                case ReleaseContentId.IronStorageLimit:
                    this.Production.MaxQuantity = content.AfterPoint;
                    break;

                case ReleaseContentId.RationStorageLimit:
                    this.Production.MaxQuantity = content.AfterPoint;
                    break;

                case ReleaseContentId.RubberStorageLimit:
                    this.Production.MaxQuantity = content.AfterPoint;
                    break;

                case ReleaseContentId.Expedition:
                    break;

                case ReleaseContentId.ExpeditionFleetCountLimit:
                    SingletonClass<TownModel>.Instance.ExpeditionFleetCount = content.AfterPoint;
                    break;

                case ReleaseContentId.ExpeditionArea:
                    SingletonClass<TownModel>.Instance.ExpeditionAreaCount = content.AfterPoint;
                    break;

                case ReleaseContentId.CrewListUpdateTime:
                    // The value is written both to this facility's InfoUpdateTime and to the
                    // town-wide crew list setting.
                    this.InfoUpdateTime = content.AfterPoint;
                    SingletonClass<TownModel>.Instance.CrewListUpdateTime = content.AfterPoint;
                    break;

                case ReleaseContentId.CrewListCountLimit:
                    SingletonClass<TownModel>.Instance.CrewListCount = content.AfterPoint;
                    break;

                case ReleaseContentId.CrewShowUpRarity:
                    SingletonClass<TownModel>.Instance.CrewRarity = content.AfterPoint;
                    break;

                // These releases are recognized, but this method makes no local change for them.
                case ReleaseContentId.Recipe:
                case ReleaseContentId.PvP:
                case ReleaseContentId.Coop:
                case ReleaseContentId.Guild:
                case ReleaseContentId.GvG:
                case ReleaseContentId.GetShip:
                case ReleaseContentId.GetCrew:
                case ReleaseContentId.GetParts:
                    break;
            }
        }

        /// <summary>
        /// 拡張条件を満たしているかのチェック
        /// </summary>
        /// <returns></returns>
        public bool HasMaterialsToExpand()
        {
            // Checks each required material against the player's stock and stops at the first
            // shortfall. An entry missing from the ItemManager counts as a shortfall, and an empty
            // material list gives true.
            foreach( var material in Rebuild.PrimaryMaterialList )
            {
                var itemModel = SingletonClass<ItemManager>.Instance.GetItemModel( material.Type, material.Id );
                if( itemModel == null || itemModel.Quantity < material.Quantity )
                {
                    return false;
                }
            }

            return true;
        }

		/// <summary>
		/// 不足しているリソースのリストを返す
		/// </summary>
		public List<ItemModel> GetLackMaterialList()
		{
			// Applies the same test as HasMaterialsToExpand but collects every failing entry. The
			// returned items are the requirement entries themselves, so their Quantity is the
			// amount needed, not the amount missing.
			var list = new List<ItemModel>();
            foreach( var material in Rebuild.PrimaryMaterialList )
            {
                var itemModel = SingletonClass<ItemManager>.Instance.GetItemModel( material.Type, material.Id );
                if( itemModel == null || itemModel.Quantity < material.Quantity )
                {
                    list.Add( material );
                }
            }

			return list;
		}

        /// <summary>
        /// 短縮に使用するチケットの所持数チェック
        /// </summary>
        /// <returns></returns>
        public bool HasShortcutTicket()
        {
            // Compares stock against the ticket count required by the last Rebuild.Update.
            var ticket = Rebuild.ShortcutTicket;
            var itemModel = SingletonClass<ItemManager>.Instance.GetItemModel( ticket.Type, ticket.Id );
            return ( itemModel != null && itemModel.Quantity >= ticket.Quantity );
        }

        /// <summary>
        /// 短縮に使用する礎石の所持数チェック
        /// </summary>
        /// <returns></returns>
        public bool HasShortcutIngot()
        {
            // Ingots are looked up through the ImportantItem.IngotTotal entry instead of by type
            // and id.
            int ingot = Rebuild.ShortcutIngot;
            var itemModel = SingletonClass<ItemManager>.Instance.GetItemModel( ImportantItem.IngotTotal );
            return ( itemModel != null && itemModel.Quantity >= ingot );
        }

        /// <summary>
        /// Hours come from TotalHours truncated to an int, so they are not capped at 24. A span of
        /// 1 day, 2 hours, 3 minutes and 4 seconds gives "26:03:04", and 100 hours gives
        /// "100:00:00".
        /// </summary>
        public static string GetExpantionTime( TimeSpan timer )
        {
            return string.Format( "{0:00}:{1:00}:{2:00}", ( int )timer.TotalHours, timer.Minutes, timer.Seconds );
        }
	}
}
