using VELBEVEX.Text;

namespace VELBEVEX.Network
{
	/// <summary>
	/// Networkタイプ
	/// </summary>
	public enum NetworkType
	{
		/// <summary>
		/// The members have no explicit values, so they number 0 to 4 in declaration order.
		/// Inserting or reordering a member shifts the numbers of every member after it, which
		/// matters wherever the numeric value is stored or compared.
		/// </summary>
		VM,         //ローカル検証環境
		Dev,		//開発環境
		Staging,	//移行前テスト環境
		QualityAssurance,	//検証環境
		Production,	//本番環境
	}

	/// <summary>
	/// プラットフォームタイプ
	/// </summary>
	public enum PlatformType
	{
		/// <summary>
		/// Others is pinned to -1 so that Unknown stays at 0, which is also the default value of a
		/// PlatformType field. As a result, IOS is 1, Android is 2 and Kindle is 3.
		/// </summary>
		Others = -1,
		
		Unknown,    //不明

		IOS,		//AppStore
		Android,	//GoogleStore

		/// <summary>
		/// Kindle takes 3 because it follows Android. Adding a platform between the two would
		/// renumber Kindle.
		/// </summary>
		Kindle,		//AmazonStore
	}

	/// <summary>
	/// プロトコルタイプ
	/// </summary>
	public enum ProtocolType
	{
		/// <summary>
		/// These are implicit values, so Http is 0, which is also the default for an uninitialised
		/// field, and Https is 1.
		/// </summary>
		Http,	//HTTP
		Https,	//HTTPS
	}

	/// <summary>
	/// Every member except None carries an explicit six-digit value. This lets a numeric result can
	/// be cast straight to a member. A number with no matching member still casts, but it yields an
	/// unnamed value, so checks against these names must allow for that.
	/// </summary>
	public enum NetworkResultCode
	{
		/// <summary>
		/// None is 0 and so is the default for an unset field. No other member uses 0.
		/// </summary>
		None = 0,
		/// <summary>
		/// The values appear grouped by feature, with each group sharing its leading four digits:
		/// 3001xx for town, 3002xx for ship, 3005xx for fleet, 3006xx for item, 3008xx for factory,
		/// and so on. A new code belongs in the block of its feature.
		/// </summary>
		TownFacilityLevelLimited = 300102,	// 設備のレベル制限可能以上（レベル1に戻す必要がUIで発生します）
		TownInvalidFacilityLevel = 300103,	// 設備のレベル不正
		TownShortMaterial = 300104,	// 資源不足
		TownInvalidFacilityState = 300105,	// 設備の状態不正
		/// <summary>
		/// TownShortTicket and ItemShortTicket share the same comment but are distinct values,
		/// 300106 and 300602. Matching must be done by the full number.
		/// </summary>
		TownShortTicket = 300106,	// チケット不足 (未実装につき、父船が完成するまで結果が通知されない）
		TownShortIngot = 300107,	// 灯恋不足
		TownExistTicket = 300108,	// チケット所持(消費不要、使った後でアイテム付与不能となる）
		TownNotExistMaterial = 300109,	// 父船の資材不足
		/// <summary>
		/// The ship block skips 300202, 300209, 300210, 300215, 300219, 300220, 300222 and 300223.
		/// Because every value is explicit, these gaps never shift the members that follow.
		/// </summary>
		ShipNotHave = 300201,	// 艦船所持なし
		ShipInvalidLevel = 300203,	// レベル不正値
		ShipMaterialShort = 300204,	// 素材不足
		ShipInvalidPartsType = 300205,	// 装備不可艦船タイプ
		ShipInvalidEvolution = 300206,	// 改装不正（フラグシップ、未知の艦など）
		ShipCurrencyShort = 300207,	// 所持通貨不足
		ShipEvolutionLevelShort = 300208,	// 改造レベル不足
		ShipSkillAlreadyLearn = 300211,	// スキル覚醒済み
		ShipSkillIngotShort = 300212,	// スキル覚醒灯恋不足
		ShipSkillLevelLimited = 300213,	// スキルレベル上限超過
		/// <summary>
		/// ShipSkillInvalidLevel has no comment. Its value, 300214, places it within the ship skill
		/// run that covers 300211 to 300214.
		/// </summary>
		ShipSkillInvalidLevel = 300214,
		ShipOverlimitInvalidLock = 300216,	// 素材ロック状態（クライアント側で考慮済みのため通常は発生しない）
		ShipOverlimitLevel = 300217,	// レベル上限突破不可能
		ShipOverlimitInvalidMaterial = 300218,   // 素材レベル不足
		ShipNgword = 300221,
		ShipTownLevelShort = 300224,	// 改造時の町レベル不足
		ShipLockBulkLevelup = 300225,	// 一括強化素材はロックできない
		ShipSkillShortTicket = 300226,  // スキル消却書不足
		ShipSkillExistTicket = 300227,	//チケット所持(消費不要、使った後でアイテム付与不能となる）
		/// <summary>
		/// The fleet block holds only 300502, and the item block starts at 300601.
		/// </summary>
		FleetExpeditionFleet = 300502,	// 編成中の部隊が遠征中
		ItemStaminaLimited = 300601,	// スタミナ上限超過
		ItemShortTicket = 300602,	// チケット不足 (未実装につき、父船が完成するまで結果が通知されない）
		ItemExistTicket = 300603,	// アイテム所持
		ItemPvpTicketLimited = 300604,	// PvPチケット所持数超過
		ItemCoopTicketLimited = 300605,	// 共同作戦チケット所持数超過
		ItemGvgTicketLimited = 300606,	// GVGチケット所持数超過
		ItemInvalidTicket = 300607,	//指定のチケットと異なる指定
		FactoryInvalidState = 300802,	// 工廠の状態不正
		FactoryShortMaterial = 300803,	// 資源不足
		FactoryShortTicket = 300804,	// チケット不足
		FactoryShortIngot = 300805,	// 灯恋不足
		FactoryExistTicket = 300806,	// チケット所持(消費不要、使った後でアイテム付与不能となる）
		FactoryShipQuantityLimited = 300807,	// 艦船所持数超過
		FactoryPartsQuantityLimited = 300808,	// 装備所持数超過
		/// <summary>
		/// The battle block runs from 300901 to 300917 with gaps. BattleExpeditionFleet, 300909, is
		/// a separate value from FleetExpeditionFleet, 300502, even though both concern a fleet
		/// that is on an expedition.
		/// </summary>
		BattleShortStamina = 300901,	// スタミナ上限超過
		BattleStageIdLocked = 300902,	// ロック状態
		BattleInvalidFriendId = 300904,	// フレンド無し(update script validationでFK定義のためreject)
		BattleTreePlayLimit = 300907,	// 規定プレイ回数超過
		BattlePvpShortStamina = 300908,	// 対人演習スタミナ不足
		BattleExpeditionFleet = 300909,	// 遠征中の艦隊
		BattleShortFood = 300910,	// 食料不足
		BattlePvpNotOpen = 300911,      // PVP非公開
		BattlePvpShortResetIngot = 300916,	//演習更新灯恋不足
		BattleContinuousPlayLimited = 300917,   //向こう３０日以上クエリアップデートのコンティニュー回数上限超過
		/// <summary>
		/// The friend codes run without gaps from 301001 to 301010.
		/// </summary>
		FriendStatusInvalid = 301001,	// ステータス不正
		FriendMax = 301002,	// フレンド数超過（自分）
		FriendMaxOther = 301003,	// フレンド数超過（相手）
		FriendRequestMax = 301004,	// 申請上限超過
		FriendApprovalMax = 301005,	// 承認上限超過
		FriendIsRequest = 301006,	// 申請中
		FriendIsApproval = 301007,	// 承認中
		FriendIsFriend = 301008,	// 既にフレンド済み
		FriendIsApprovalCancel = 301009,	// 承認状態が解除された
		FriendRequestInvalid = 301010,	// 申請状態が解除された
		GachaTimeLimited = 301101,	// 時間制限
		GachaCountLimited = 301102,	// 回数制限
		GachaShortTicket = 301103,	// チケット不足
		GachaShortIngot = 301104,	// 灯恋不足
		GachaShortFriendPoint = 301105,	// フレンドポイント不足
		/// <summary>
		/// PlayerCodeLength stands alone in the 3012xx block.
		/// </summary>
		PlayerCodeLength = 301201,	// プレイヤーコード長さ不正
		JobUpdateTimeLimited = 301602,	// 仕事の更新時間制限
		JobShortResetTicket = 301603,	// リセットチケット不足
		JobShortResetIngot = 301604,	// リセット灯恋不足
		JobExistResetTicket = 301605,	// 更新リセットチケット所持(消費不要、使った後でアイテム付与不能となる）
		JobCrewQuantityLimited = 301606,	// 士官所持数超過
		JobCrewInvalidState = 301607,	// 士官状態不正（艦隊編成＆遠征中、解雇済み、入院中）
		JobShortCurrency = 301608,	// 通貨不足
		JobUpdateCompleted = 301609,	// 更新完了済み
		JobShortMaterial = 301610,	// 素材不足
		/// <summary>
		/// The expedition block runs from 301702 to 301709, and 301701 is not used.
		/// </summary>
		ExpeditionInvalidState = 301702,	// 遠征の状態不正
		ExpeditionFleetLimited = 301703,	// 遠征可能艦隊数超過
		ExpeditionTimeLimited = 301704,	// 遠征時間制限
		ExpeditionInvalidFleet = 301705,	// 艦隊不正（自分の艦を選択していない、割り当て待機状態の艦が存在する、遠征中の艦を選択している等）
		ExpeditionShortTicket = 301706,	// チケット不足
		ExpeditionShortIngot = 301707,	// 灯恋不足
		ExpeditionExistShortTicket = 301708,    //チケット超過（大型遠征のみ消費するのに、大型遠征チケットを超過して持ってる）
		ExpeditionLockConsecutive = 301709,	// 連続遠征時のロック数超過
		EventNotOpen = 301801,	// イベント非公開
		ProfileNameNgCheck = 301901,	// NGワード
		ProfileIntroductionNgCheck = 301902,	// NGワード
		ProfileIconPossession = 301903,	// 所持している
		ProfileIconNotPossession = 301904,	// 所持していない
		ProfileIconNotRelease = 301905,	// 開放されていない
		ProfileIconShortIngot = 301906,	// 灯恋不足
		/// <summary>
		/// CompetitionNotOpen, 302001, and EventNotOpen, 301801, share the same comment but are
		/// different codes.
		/// </summary>
		CompetitionNotOpen = 302001,	// イベント非公開
		CompetitionBossDefeate = 302002,	// ボス撃沈済み
		/// <summary>
		/// ShopShortIngot, 302101, is one of several "short ingot" codes, each tied to a different
		/// feature. The others are 300107, 300212, 300805, 301104, 301604, 301707 and 301906.
		/// </summary>
		ShopShortIngot = 302101,	// 灯恋不足
		ShopShortExchangePoint = 302102,	// 交換ポイント不足（共同ポイント、資材改修ポイント）
		ShopPresentMax = 302103,	// 贈り物過多
		ShopPurchaseMax = 302104,	// 購入上限
		ShopNotSold = 302105,	// 購入失敗（復旧砲・ティアメダル・交換失敗。理由を知ると購入者に損をさせるような購入防止、購入ブラックリスト機能を用意する場合も越する）
		ShopNotOpen = 302106,	// ショップ非公開
		AchievementAlreadyReward = 302202,	// 報酬受取済み（クライアントの表示が遅延して、発生する可能性もあり）
		/// <summary>
		/// The purchase block runs from 302301 to 302303, and the invite block from 302401 to
		/// 302406.
		/// </summary>
		PurchaseNoneInvalid = 302301,	// 現在は非課金機能の利用の停止中
		PurchaseCompletedInvalid = 302302,	// 購入完了状態以外でリクエストしている
		PurchaseProductNotfound = 302303,	// 存在しない商品IDを指定している
		InviteCompleted = 302401,	// 既に招待者入力済み
		InviteNotOpen = 302402,	// 招待機能非公開
		InviteSelfId = 302403,	// 自分のIDを指定している
		InviteInvitePlayerNotExists = 302404,	// 招待機能が指定しているプレイヤーが存在しない
		InviteTutorialNotcompleted = 302405,	// チュートリアルが未クリア
		InviteInvalidId = 302406,	// 入力した値が下記の場合（プレイヤーコード、招待者コードどちらも）
	}

	/// <summary>
	/// This delegate receives the server time as a long. The unit of that value is not fixed by
	/// these definitions.
	/// </summary>
	public delegate void TimeDelegate(long serverTime);
	/// <summary>
	/// This delegate takes no arguments and returns nothing. It is only a signal that an action
	/// succeeded.
	/// </summary>
	public delegate void SucceededDelegate();
}
