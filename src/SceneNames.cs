namespace Marine
{
	/// <summary>
	/// Scene names used to load and switch screens; each value has to match a scene name in the
	/// build exactly. Most values equal the constant name, but BattleProtoMenu maps to "Menu" and
	/// AnimeShipAwakening maps to "AnimeAwakening", so renaming a constant does not rename its
	/// scene. Home and HomePort carry the same description yet name two different scenes.
	/// </summary>
	public class SceneNames
	{
		/// <summary>
		/// 戦闘画面シーン
		/// </summary>
		public const string Battle = "Battle";

		/// <summary>
		/// 戦闘演出のシーン
		/// </summary>
		public const string BattleUI = "BattleUI";

		/// <summary>
		/// 戦闘結果シーン
		/// </summary>
		public const string BattleResult = "BattleResult";

		/// <summary>
		/// 戦闘ページ（プロトサーバ板）
		/// </summary>
		public const string BattleProtoMenu = "Menu";

		/// <summary>
		/// パフォーマンステスト
		/// </summary>
		public const string PerformanceTest = "PerformanceTest";

		/// <summary>
		/// パフォーマンステストセッティング
		/// </summary>
		public const string PerformanceTestSettings = "PerformanceTestSettings";
		
		/// <summary>
		/// 戦闘ムービー用のシーン
		/// </summary>
		public const string BattleCutScene = "BattleCutScene";

		/// <summary>
		/// アプリ起動
		/// </summary>
		public const string Boot = "Boot";

		/// <summary>
		/// 共通メニュー
		/// </summary>
		public const string MenuCommon = "MenuCommon";

		/// <summary>
		/// 母港トップ
		/// </summary>
		public const string Top = "Top";

		/// <summary>
		/// 母港メニュー
		/// </summary>
		public const string Home = "Home";

		/// <summary>
		/// 母港メニュー
		/// </summary>
		public const string HomePort = "HomePort";

		/// <summary>
		/// フレンド
		/// </summary>
		public const string Friend = "Friend";

		/// <summary>
		/// ガチャ
		/// </summary>
		public const string Gacha = "Gacha";

		/// <summary>
		/// プレゼント箱
		/// </summary>
		public const string PresentBox = "PresentBox";

		/// <summary>
		/// アイテム箱
		/// </summary>
		public const string ItemBox = "ItemBox";

		/// <summary>
		/// サブメニュー
		/// </summary>
		public const string SubMenu = "SubMenu";

		/// <summary>
		/// プロフィール
		/// </summary>
		public const string UserProfile = "UserProfile";

		/// <summary>
		/// プロフィール・アイコン変更
		/// </summary>
		public const string UserProfileIconChange = "UserProfileIconChange";

		/// <summary>
		/// ログインボーナス
		/// </summary>
		public const string LoginBonus = "LoginBonus";

		/// <summary>
		/// ログインボーナスメニュー
		/// </summary>
		public const string LoginBonusMenu = "LoginBonusMenu";

		/// <summary>
		/// ショップ
		/// </summary>
		public const string Shop = "Shop";

		/// <summary>
		/// 達成度ボーナス
		/// </summary>
		public const string Achievement = "Achievement";

		/// <summary>
		/// VIP
		/// </summary>
		public const string Vip = "Vip";

		/// <summary>
		/// 15日毎アイテム、プレミアム購入(旧モンスターパス)
		/// </summary>
		public const string PurchasePass = "PurchasePass";

		/// <summary>
		/// 軽改装選択
		/// </summary>
		public const string EnhanceShipSelect = "EnhanceShipSelect";

		/// <summary>
		/// 軽改装パラメーターアップ
		/// </summary>
		public const string EnhanceShipLevelUp = "EnhanceShipLevelUp";

		/// <summary>
		/// 軽改装限界突破
		/// </summary>
		public const string EnhanceShipOverLimit = "EnhanceShipOverLimit";

		/// <summary>
		/// 軽改装進化
		/// </summary>
		public const string EnhanceShipEvolution = "EnhanceShipEvolution";

		/// <summary>
		/// 軽改装スキルレベルアップ
		/// </summary>
		public const string EnhanceShipSkill = "EnhanceShipSkill";

		/// <summary>
		/// 素材艦船選択
		/// </summary>
		public const string EnhanceSelectMaterialShip = "EnhanceSelectMaterialShip";

		/// <summary>
		/// 艦船ドック
		/// </summary>
		public const string FactoryDockShip = "FactoryDockShip";

		/// <summary>
		/// 装備ドック
		/// </summary>
		public const string FactoryDockParts = "FactoryDockParts";

		/// <summary>
		/// 建造艦船
		/// </summary>
		public const string FactoryShip = "FactoryShip";

		/// <summary>
		/// 建造装備
		/// </summary>
		public const string FactoryParts = "FactoryParts";

		/// <summary>
		/// アドベンチャー(地図)
		/// </summary>
		public const string Adventure = "Adventure";

		/// <summary>
		/// ガチャ演出
		/// </summary>
		public const string AnimeGacha = "AnimeGacha";

		/// <summary>
		/// 改装演出
		/// </summary>
		public const string AnimeRemodeling = "AnimeRemodeling";

		/// <summary>
		/// 限界突破演出
		/// </summary>
		public const string AnimeShipOverlimit = "AnimeShipOverlimit";

		/// <summary>
		/// 覚醒演出
		/// </summary>
		public const string AnimeShipAwakening = "AnimeAwakening";

		/// <summary>
		/// 艦隊整備つじ占いオープニング
		/// </summary>
		public const string Expedition = "Expedition";

		/// <summary>
		/// 艦隊整備
		/// </summary>
		public const string ExpeditionFleet = "ExpeditionFleet";

		/// <summary>
		/// 艦隊編成_オート編成・艦隊
		/// </summary>
		public const string FleetAutoFleet = "FleetAutoFleet";

		/// <summary>
		/// 艦隊編成_オート編成・艦船
		/// </summary>
		public const string FleetAutoShip = "FleetAutoShip";

		/// <summary>
		/// 艦隊編成_カード振分
		/// </summary>
		public const string FleetCrewAssign = "FleetCrewAssign";

		/// <summary>
		/// 艦隊編成_カード一覧
		/// </summary>
		public const string FleetCrewList = "FleetCrewList";

		/// <summary>
		/// 艦隊編成_カード選択
		/// </summary>
		public const string FleetCrewSelect = "FleetCrewSelect";

		/// <summary>
		/// 艦隊編成_カード解体
		/// </summary>
		public const string FleetCrewSell = "FleetCrewSell";

		/// <summary>
		/// 艦隊編成_編成
		/// </summary>
		public const string FleetEdit = "FleetEdit";

		/// <summary>
		/// 艦隊編成_陣形
		/// </summary>
		public const string FleetFormation = "FleetFormation";

		/// <summary>
		/// 艦隊編成_装備振分
		/// </summary>
		public const string FleetPartsAssign = "FleetPartsAssign";

		/// <summary>
		/// 艦隊編成_装備一覧
		/// </summary>
		public const string FleetPartsList = "FleetPartsList";

		/// <summary>
		/// 艦隊編成_装備選択
		/// </summary>
		public const string FleetPartsSelect = "FleetPartsSelect";

		/// <summary>
		/// 艦隊編成_装備解体
		/// </summary>
		public const string FleetPartsSell = "FleetPartsSell";

		/// <summary>
		/// 艦隊編成_艦船振分
		/// </summary>
		public const string FleetShipAssign = "FleetShipAssign";

		/// <summary>
		/// 艦隊編成_艦船編成
		/// </summary>
		public const string FleetShipEdit = "FleetShipEdit";

		/// <summary>
		/// 艦隊編成_艦船一覧
		/// </summary>
		public const string FleetShipList = "FleetShipList";

		/// <summary>
		/// 艦隊編成_艦船選択
		/// </summary>
		public const string FleetShipSelect = "FleetShipSelect";

		/// <summary>
		/// 艦隊編成_艦船解体
		/// </summary>
		public const string FleetShipSell = "FleetShipSell";

		/// <summary>
		/// 艦隊編成_トップ
		/// </summary>
		public const string FleetTop = "FleetTop";

		/// <summary>
		/// 演習_アシスト
		/// </summary>
		public const string PvPAssist = "PvPAssist";

		/// <summary>
		/// 演習_マッチング確定
		/// </summary>
		public const string PvPConfirm = "PvPConfirm";

		/// <summary>
		/// 演習_フォーメーション
		/// </summary>
		public const string PvPFormation = "PvPFormation";

		/// <summary>
		/// 演習_ランキング
		/// </summary>
		public const string PvPRanking = "PvPRanking";

		/// <summary>
		/// 演習_補給
		/// </summary>
		public const string PvPRation = "PvPRation";

		/// <summary>
		/// 演習_報酬
		/// </summary>
		public const string PvPReward = "PvPReward";

		/// <summary>
		/// 演習_トップ
		/// </summary>
		public const string PvPTop = "PvPTop";

		/// <summary>
		/// 出撃_アシスト
		/// </summary>
		public const string SallyAssist = "SallyAssist";

		/// <summary>
		/// 出撃_艦隊
		/// </summary>
		public const string SallyFleet = "SallyFleet";

		/// <summary>
		/// 出撃_フォーメーション
		/// </summary>
		public const string SallyFormation = "SallyFormation";

		/// <summary>
		/// 出撃_フレンド
		/// </summary>
		public const string SallyFriend = "SallyFriend";

		/// <summary>
		/// 出撃_補給
		/// </summary>
		public const string SallyRation = "SallyRation";

		/// <summary>
		/// 出撃_出撃決定
		/// </summary>
		public const string SallyConfirm = "SallyConfirm";

		/// <summary>
		/// 出撃_トップ
		/// </summary>
		public const string SallyTop = "SallyTop";

		/// <summary>
		/// イベント海域選択
		/// </summary>
		public const string EventSelect = "EventSelect";

		/// <summary>
		/// 日替わり海域選択
		/// </summary>
		public const string DailyStageSelect = "DailyStageSelect";

		/// <summary>
		/// 遠征_トップ
		/// </summary>
		public const string CompetitionTop = "CompetitionTop";

		/// <summary>
		/// 遠征_選択
		/// </summary>
		public const string CompetitionStageSelect = "CompetitionStageSelect";

		/// <summary>
		/// 戦場
		/// </summary>
		public const string StageArea = "StageArea";

		/// <summary>
		/// 海域
		/// </summary>
		public const string StageSea = "StageSea";

		/// <summary>
		/// 海域選択
		/// </summary>
		public const string StageTreeSelect = "StageTreeSelect";

		/// <summary>
		/// 世界
		/// </summary>
		public const string StageWorld = "StageWorld";

		/// <summary>
		/// 科学研究(ツリー)
		/// </summary>
		public const string Tree = "Tree";

		/// <summary>
		/// 海
		/// </summary>
		public const string TreeStage = "TreeStage";

		/// <summary>
		/// 町
		/// </summary>
		public const string Town = "Town";

		/// <summary>
		/// 転職
		/// </summary>
		public const string TownEmployment = "TownEmployment";

		/// <summary>
		/// 拡張
		/// </summary>
		public const string TownExpansion = "TownExpansion";

		/// <summary>
		/// 図鑑(艦船一覧)
		/// </summary>
		public const string CollectionShipList = "CollectionShipList";

		/// <summary>
		/// 図鑑(艦船詳細)
		/// </summary>
		public const string CollectionShipDetail = "CollectionShipDetail";

		/// <summary>
		/// 図鑑(カード一覧)
		/// </summary>
		public const string CollectionCrewList = "CollectionCrewList";

		/// <summary>
		/// 図鑑(カード詳細)
		/// </summary>
		public const string CollectionCrewDetail = "CollectionCrewDetail";

		/// <summary>
		/// 図鑑_ストーリー
		/// </summary>
		public const string CollectionStoryList = "CollectionStoryList";

		/// <summary>
		/// 図鑑_歴史年表
		/// </summary>
		public const string CollectionChronology = "CollectionChronology";

		/// <summary>
		/// ローディング画面
		/// </summary>
		public const string Loading = "Loading";
	}
}
