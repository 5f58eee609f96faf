namespace VELBEVEX.Text
{
	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Achievement
	{
		/// <summary>
		/// The numbering starts at 0 here and continues without a break through every text enum in
		/// this file, ending at 829 in Stage. Each enum picks up one above the last value of the
		/// enum before it.
		/// </summary>
		AllReceiveButton = 0,	//一括取得ボタンのテキスト
		AchievementList = 1,	//実績一覧のタイトル
		AchievementTab = 2,	//実績タブのタイトル
		TaskTab = 3,	//任務タブのタイトル
		SpecialTaskTab = 4,	//特別任務タブのタイトル
		TaskList = 5,	//任務一覧のタイトル
		SpecialTaskList = 6,	//特別任務一覧のタイトル
		TaskDetail = 7,	//任務詳細テキスト
		TaskProgress = 8,	//任務の進行度
		RewardContents = 9,	//報酬詳細テキスト
		/// <summary>
		/// ReceiveAllErrorTitle and ReceiveAllErrorMessage are a title and body pair, at 10 and 11.
		/// </summary>
		ReceiveAllErrorTitle = 10,	//取得報酬未所持エラータイトル
		ReceiveAllErrorMessage = 11,	//取得報酬未所持エラーテキスト
		LevelupTitle = 12,	//レベルアップ報酬タイトルのテキスト
		LevelupText = 13,	//キャラレベルアップの報酬説明
		FleetCostMaxLabel = 14,	//部隊編成コスト上限増加ラベル
		StoryStaminaMaxLabel = 15,	//ストーリースタミナ上限増加ラベル
		LevelupInfo = 16,	//キャラレベルアップ報酬
		NoAchievementList = 17,	//現在取得可能報酬なし
		NoTaskList = 18,	//現在進行中の任務なし
		NoSpecialTaskList = 19,	//現在開催中の特別任務なし
		RemainTimeLabel = 20,	//クエストの残り時間
		/// <summary>
		/// ProgressLabel, 21, is the last Achievement value, so Battle begins at 22.
		/// </summary>
		ProgressLabel = 21,	//クエストの進行度
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Battle
	{
		/// <summary>
		/// Battle starts at 22, one past Achievement's last value. Adding a member to Achievement
		/// would collide with this value unless every later value is moved up as well.
		/// </summary>
		StartGame = 22,	//出撃ボタンテキスト
		/// <summary>
		/// Quota1 to Quota5 are consecutive, 23 to 27. Code can therefore reach the key for n
		/// bonuses as Quota1 + (n - 1); for example, 3 bonuses gives 23 + 2 = 25, which is Quota3.
		/// </summary>
		Quota1 = 23,	//戦果ボーナス数：1つ
		Quota2 = 24,	//戦果ボーナス数：2つ
		Quota3 = 25,	//戦果ボーナス数：3つ
		Quota4 = 26,	//戦果ボーナス数：4つ
		Quota5 = 27,	//戦果ボーナス数：5つ
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Collection
	{
		/// <summary>
		/// Collection continues from 28, following Battle's last value of 27.
		/// </summary>
		CollectionCompleted = 28,	//図鑑完成状況
		TopCollection = 29,	//図鑑メニュータイトル
		TopShip = 30,	//艦船図鑑タイトル
		TopCrew = 31,	//士官図鑑タイトル
		TopStory = 32,	//シナリオ鑑賞室タイトル
		TopChronology = 33,	//年代記タイトル
		PlayStory = 34,	//シナリオ鑑賞
		Description = 35,	//食料補充履歴説明テキスト
		Opening = 36,	//シナリオオープニング
		MoviePath = 37,	//動画再生バー
		StatusButton = 38,	//性能情報ボタン
		NoCrewList = 39,	//図鑑内なし
		NoShipList = 40,	//図鑑内なし
		MovieTitle = 41,	//動画再生タイトル
		NoRelease = 42,	//再生不可能表示
		NoMovieList = 43,	//図鑑内なし
		CrewDeployNum = 44,	//スキル枠数
		PartsDeployNum = 45,	//装備コスト
		MaxStatus = 46,	//最大レベル時
		InitialStatus = 47,	//初期レベル時
		/// <summary>
		/// FlagShipSkill appears again in Common as 73, in Enhance as 192 and in Factory as 242.
		/// Each of these is a separate key with its own number, so the name alone does not identify
		/// the text.
		/// </summary>
		FlagShipSkill = 48,	//旗艦スキル
		NormalShipSkill = 49,	//艦船スキル
		SkillEmpty = 50,	//スキル枠空欄の表示
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Common
	{
		/// <summary>
		/// Common begins at 51, following Collection's last value of 50.
		/// </summary>
		BackButtonText = 51,	//「指令室へ戻る」ボタンテキスト
		TopButtonText = 52,	//「指令室トップへ戻る」ボタンテキスト
		CloseButtonText = 53,	//「閉じる」ボタンテキスト
		Yes = 54,	//「はい」ボタンテキスト
		No = 55,	//「いいえ」ボタンテキスト
		Decide = 56,	//「決定」ボタンテキスト
		Ingot = 57,	//灯恋
		Currency = 58,	//錨の色
		ExChange = 59,	//交換ポイント
		FriendPoint = 60,	//フレンドポイント
		RetryTicket = 61,	//リトライチケット
		SkillNone = 62,	//スキルなし
		FlagShipSkillNone = 63,	//旗艦スキルなし
		BelongFleet = 64,	//所属艦隊
		BelongFlagShip = 65,	//所属艦隊旗艦
		BelongNumber = 66,	//所属艦隊番号
		BelongCrew = 67,	//所属艦隊での士官
		BelongParts = 68,	//所属艦隊での装備
		/// <summary>
		/// TimeDays to TimeSeconds run consecutively from 69 to 72, ordered from the largest unit
		/// to the smallest.
		/// </summary>
		TimeDays = 69,	//日
		TimeHours = 70,	//時間
		TimeMinutes = 71,	//分
		TimeSeconds = 72,	//秒
		FlagShipSkill = 73,	//旗艦スキル
		ShipSKill = 74,	//艦船スキル
		CrewSkill = 75,	//士官スキル
		PartsSkill = 76,	//装備スキル
		HalfRecoverOil = 77,	//半分チャージテキスト
		AllRecoverOil = 78,	//完全チャージテキスト
		/// <summary>
		/// The weekday keys run from Sunday, 79, to Saturday, 85. This order matches
		/// System.DayOfWeek, so Sunday + (int)day reaches the right key. For example, Wednesday is
		/// DayOfWeek 3, and 79 + 3 = 82.
		/// </summary>
		Sunday = 79,	//日曜日
		Monday = 80,	//月曜日
		Tuesday = 81,	//火曜日
		Wednesday = 82,	//水曜日
		Thursday = 83,	//木曜日
		Friday = 84,	//金曜日
		Saturday = 85,	//土曜日
		ManualPopupTitle = 86,	//操作説明見出し
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Competition
	{
		/// <summary>
		/// Competition begins at 87, following Common's last value of 86.
		/// </summary>
		CompetitionResult = 87,	//合同作戦結果
		CompetitionDuration = 88,	//終了まで
		SumPoint = 89,	//合計ポイント
		RankingIs = 90,	//現在の自分の順位
		MyReward = 91,	//獲得報酬
		ResourceReward = 92,	//交換資材数
		SuccessReward = 93,	//撃沈報酬
		RestTime = 94,	//残り時間
		RestHp = 95,	//残りHP
		ContributionPoint = 96,	//貢献ポイント
		ForecastPoint = 97,	//予測ポイント
		BossReward = 98,	//ボス撃沈報酬
		SelectStage = 99,	//ステージ選択
		RestTimeIs = 100,	//残り時間
		Report = 101,	//報告書
		MaxContributionPoint = 102,	//最大貢献ポイント
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Enhance
	{
		/// <summary>
		/// Enhance begins at 103 and is the largest block, running to 212.
		/// </summary>
		TopShip = 103,	//船選択時のタイトル
		LevelUp = 104,	//レベルアップ
		OverLimit = 105,	//レベル限界突破
		Evolution = 106,	//改装
		SkillEnhance = 107,	//スキル増設
		SelectTitle = 108,	//母港素材選択見出し
		Ship = 109,	//艦船の名称
		LevelCap = 110,	//レベル上限
		LevelCapPopupText = 111,	//撃沈報酬
		ShortLevel = 112,	//レベル不足
		ShortMaterial = 113,	//素材不足
		NowExpedition = 114,	//出撃中の船
		SelectedShip = 115,	//強化選択艦
		DispTargetStatus = 116,	//表示対象ステータス
		Rarity = 117,	//レア度
		ShipType = 118,	//艦種
		Cost = 119,	//作戦コスト
		CostResource = 120,	//コスト（リソース）
		SkillBookList = 121,	//スキル書リスト
		MaterialIconNeed = 122,	//アイテムリスト不足アイコン（消利点）
		MaterialIconShort = 123,	//アイテムリスト不足(4.5ivm作戦)
		Ratio = 124,	//現在の改装割合
		BulkLevelUp = 125,	//一括強化
		BlukLevelUpDescription = 126,	//一括強化説明文
		NotSelected = 127,	//なし
		OverLimitCount = 128,	//限界突破回数
		OverlimitCapability = 129,	//限界突破による増加値
		OverlimitExpNext = 130,	//限界突破必要経験値
		OverlimitExpNextMaterial = 131,	//強化素材経験値
		OverlimitUpCount = 132,	//限界突破数値
		OverlimitDescription = 133,	//限界突破説明文
		SelectMaterial = 134,	//素材選択見出し
		SelectNum = 135,	//選択中艦数
		GetOverlimitExp = 136,	//限界突破に必要な経験値
		MaterialSelectReset = 137,	//素材選択リセット
		AddSkillSlot = 138,	//スキル枠増設見出し
		AddSkill = 139,	//スキル覚醒見出し
		EnhanceSkill = 140,	//スキル強化見出し
		/// <summary>
		/// FlagShipSkill2, 141, and FlagShipSkill, 192, are both members of Enhance with different
		/// values. They are distinct keys, not aliases of one another.
		/// </summary>
		FlagShipSkill2 = 141,	//旗艦スキル
		SkillSlot = 142,	//スキル枠
		Unique = 143,	//固有艦
		NotUnique = 144,	//非固有艦
		AddSkillEnable = 145,	//習得可能状況
		SkillMastery = 146,	//スキル理解
		SkillLvMax = 147,	//スキルレベル最大
		SkillLearnRatio = 148,	//スキル書使用時の習得割合
		NotHaveSkillBook = 149,	//スキル書未所持
		ConfirmOverLimit = 150,	//限界突破確認
		ConfirmEvolution = 151,	//改装確認
		ConfirmSkillLevelUp = 152,	//習得不可
		ConfirmSkillMastery = 153,	//スキル理解確認
		ConfirmSkillRemove = 154,	//スキル消却確認
		ConfirmTop = 155,	//上の表の確認見出し
		ConfirmWarningShip = 156,	//確認書見出し内の警告
		ConfirmWarningLevelReset = 157,	//確認書見出し内の警告レベルリセットバージョン
		ConfirmOverLimitDo = 158,	//限界突破の強化を行う場合
		ConfirmOverlimitPoint = 159,	//限界突破ポイント
		ConfirmEvolutionDo = 160,	//改装の強化を行う場合
		ConfirmSkillLeveluUpDo = 161,	//育成効率が上がるスキルの覚醒を行う場合
		ConfirmSkillMasteryDo = 162,	//スキル理解の強化を行う場合
		ConfirmSkillRemoveDo = 163,	//スキル消却の強化を行う場合
		ConfirmSkillMasteryRatio = 164,	//スキル理解であがる習得率
		SuccessOverLimit = 165,	//成功演出見出し
		SuccessEvolution = 166,	//成功演出見出し
		FailedSkill = 167,	//失敗時見出し
		FailedText = 168,	//失敗時お文言
		FailedRetry = 169,	//失敗時リトライボタン文言
		FailedRatio = 170,	//失敗時の習得割合
		SkillLevelUpDo = 171,	//スキル確認内「スキルレベルを+1にします」文言
		SkillMasterySelectTop = 172,	//スキル理解選択見出し
		SkillMasterySelect = 173,	//スキル理解選択見出し内文言
		SkillMasteryResultTop = 174,	//スキル理解結果見出し
		SkillMasteryResult = 175,	//スキル理解見出し内文言
		SkillRemoveWarning = 176,	//スキル消却見出し内文言
		SkillRemoveEffect = 177,	//スキル消却後効果文言
		SkillRelease = 178,	//スキル解放文言
		MaterialRatio = 179,	//素材配点
		Level = 180,	//Lv見出し
		Capability = 181,	//戦闘力見出し
		HP = 182,	//HP見出し
		FirePower = 183,	//火力見出し
		Torpedo = 184,	//雷撃見出し
		Armor = 185,	//装甲見出し
		Speed = 186,	//速力見出し
		Accuracy = 187,	//命中見出し
		MaxLevel = 188,	//最大レベル見出し
		FinalCapability = 189,	//最終戦闘力見出し
		CrewSlot = 190,	//士官枠
		PartsSlot = 191,	//装備枠
		FlagShipSkill = 192,	//旗艦スキル見出し
		ShipSkill = 193,	//艦船スキル見出し
		MaterialSelectTitleOverLimit = 194,	//素材選択 限界突破素材選択
		LevelUpTitle = 195,	//素材選択 レベルアップ素材から
		OverLimitTitle = 196,	//素材選択 限界突破素材から
		EvolutionTitle = 197,	//素材選択 改装素材から
		RemodelingTitle = 198,	//素材選択 改造素材から
		SkillTitle = 199,	//素材選択 スキル素材から
		ToEnhanceTop = 200,	//戻る文言「母港」に戻る
		ListNotLevelup = 201,	//素材選択テキスト
		ListNotOverlimit = 202,	//素材選択テキスト
		ListNotEvolution = 203,	//素材選択テキスト
		ListNotSkill = 204,	//素材選択テキスト
		ListNotMaterial = 205,	//素材選択テキスト
		WarningShortLevel = 206,	//警告 レベル不足
		WarningLevelLimit = 207,	//警告 素材選択
		WarningMaterialNoSelect = 208,	//警告 レベル上限
		WarningExpedition = 209,	//警告 遠征参加中
		WarningShortSkillBook = 210,	//警告 理解書不足
		WarningShortMaterialCannotBuy = 211,	//警告 理解書婚約
		EvolutionDescription = 212,	//改装説明
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Error
	{
		/// <summary>
		/// Error begins at 213. These keys are for the text of locally detected failures. They are
		/// not the same as the server's NetworkResultCode values.
		/// </summary>
		NetworkErrorTitle = 213,	//ネットワーク通信エラータイトルテキスト
		AssetLoadErrorTitle = 214,	//情報ファイル読み込みエラータイトルテキスト
		AssetLoadErrorMessage = 215,	//情報ファイル読み込みエラーテキスト
		AssetLoadCriticalErrorMessage = 216,	//情報ファイル読み込み致命的エラーテキスト
		AssetLoadErrorNotFound = 217,	//情報ファイル読み込みエラー詳細(キャッシュ)
		AssetLoadErrorTimeout = 218,	//情報ファイル読み込みエラー詳細(キャッシュ)
		AssetLoadErrorNull = 219,	//情報ファイル読み込みエラー詳細(データ化)
		MismatchDataError = 220,	//情報ファイル読み込みエラー詳細(年月日情報取得不可の場合)
		WarningTitle = 221,	//「WARNING」の表記
		ErrorTitle = 222,	//「ERROR」の表記
		NotExistPreviousMenu = 223,	//戻る画面が存在しなかった時のエラー
		ClientUpdateTitle = 224,	//クライアント更新時の文言 見出し
		ClientUpdateButtonLabel = 225,	//ストアへ遷移するボタン
		MaintenanceTitle = 226,	//メンテナンス再考見出し文言
		AssetLoadErrorNotConnected = 227,	//情報ファイル読み込みエラー
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum EventSelect
	{
		/// <summary>
		/// EventSelect begins at 228, following Error's last value of 227.
		/// </summary>
		CompetitionDuration = 228,	//合同作戦期間
		/// <summary>
		/// RemainingDay, RemainingHour and RemainingMinute are consecutive, 229 to 231, ordered
		/// from the largest unit to the smallest.
		/// </summary>
		RemainingDay = 229,	//日単位の残り時間
		RemainingHour = 230,	//時間単位の残り時間
		RemainingMinute = 231,	//分単位の残り時間
		EndTime = 232,	//終了時
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Factory
	{
		FactoryTimeShip = 233,	//期間艦開発期間
		FactoryTimeParts = 234,	//極秘兵器開発期間
		StatusHeaderShip = 235,	//艦船タブ見出し
		StatusHeaderShipEmpty = 236,	//艦船タブ見出し
		StatusHeaderParts = 237,	//装備タブ見出し
		StatusCapability = 238,	//性能
		ReadyShip = 239,	//艦船タブ準備完了見出し
		ReadyParts = 240,	//装備タブ準備完了見出し
		Touch = 241,	//画面タップ
		FlagShipSkill = 242,	//旗艦スキル見出し
		ShipSkill = 243,	//艦船スキル見出し
		FactoryShipHeader = 244,	//艦船見出し
		FactoryShipSelected = 245,	//艦船選択時の見出し
		FactoryShipTime = 246,	//艦船開発完了時間テキスト
		FactoryShip = 247,	//艦船名
		FactoryPartsHeader = 248,	//装備見出し
		FactoryPartsSelected = 249,	//装備選択時の見出し
		PartsSkill = 250,	//装備スキル
		PartsSkill2 = 251,	//装備スキル見出し
		FactoryPartsTime = 252,	//装備開発完了時間テキスト
		FactoryParts = 253,	//装備名
		ConfirmPopupTitleShip = 254,	//開発確認ポップアップ見出し
		ConfirmPopupTitleParts = 255,	//開発確認ポップアップ見出し
		ConfirmTextShip = 256,	//開発確認ポップアップ確認文言
		ConfirmTextParts = 257,	//開発確認ポップアップ確認文言
		ConfirmWarning = 258,	//開発確認ポップアップ警告見出し
		ShortcutItemTypeTicket = 259,	//ショートカットアイテム種別チケット
		ShortcutItemTypeIngot = 260,	//ショートカットアイテム種別灯恋
		ResultPopupTitleShip = 261,	//開発完了ポップアップ見出し
		ResultPopupTitleParts = 262,	//開発完了ポップアップ見出し
		ResultTextShip = 263,	//艦船開発結果テキスト
		ResultTextParts = 264,	//装備開発結果テキスト
		ReadyHeaderShip = 265,	//艦船開発準備完了ポップアップ見出し
		ReadyHeaderParts = 266,	//装備開発準備完了ポップアップ見出し
		ReadyTextShip = 267,	//艦船開発準備完了ポップアップテキスト
		ReadyTextParts = 268,	//装備開発準備完了ポップアップテキスト
		ReadyWarning = 269,	//開発準備完了ポップアップ警告見出し
		ErrorHeader = 270,	//ネットワークエラー見出し
		ErrorText = 271,	//ネットワークエラーテキスト
		AlreadyFactoryShip = 272,	//艦船開発中テキスト
		AlreadyFactoryParts = 273,	//装備開発中テキスト
		DockNameShip = 274,	//艦船の開発場名
		DockNameParts = 275,	//装備の開発場名
		/// <summary>
		/// DockNumber1 to DockNumber4 run from 276 to 279, so the key for dock n is DockNumber1 +
		/// (n - 1). For example, dock 3 gives 278.
		/// </summary>
		DockNumber1 = 276,	//開発場番号1
		DockNumber2 = 277,	//開発場番号2
		DockNumber3 = 278,	//開発場番号3
		DockNumber4 = 279,	//開発場番号4
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Fleet
	{
		/// <summary>
		/// The member Fleet has the same name as its enum. References to it are written as
		/// Fleet.Fleet, which is 280.
		/// </summary>
		Fleet = 280,	//艦隊のタイトル
		List = 281,	//編成のタイトル
		Sell = 282,	//売却のタイトル
		Sally = 283,	//出撃のタイトル
		Dismiss = 284,	//解体ボタンの文言
		Sort = 285,	//ソートボタンの文言
		ShipAutoFleet = 286,	//自動編成の文言
		AllCancel = 287,	//すべて外すボタンの文言
		ChangeFormation = 288,	//編成を切り替えるボタンの文言
		FleetMemory = 289,	//艦隊記憶の文言
		Dissolution = 290,	//艦隊解散の文言
		AutoFleet = 291,	//自動編成の文言
		ShipName = 292,	//艦船の名称
		Rarelity = 293,	//レア度
		ShipType = 294,	//艦種
		Crew = 295,	//士官
		Parts = 296,	//装備
		BelongingCountry = 297,	//所属国
		FirePower = 298,	//火力
		Torpedo = 299,	//雷撃
		AntiAircraft = 300,	//対空
		AntiSubmarine = 301,	//対潜
		Armor = 302,	//装甲
		Power = 303,	//戦闘力
		FleetPower = 304,	//艦隊総戦闘力
		Belonging = 305,	//所属艦隊
		AfterChange = 306,	//変更後
		FlagshipSkill = 307,	//旗艦スキル
		ShipSkill = 308,	//艦船スキル
		FormationCorrection = 309,	//基準陣形補正
		Formation = 310,	//隊形名
		ShipValue = 311,	//艦船戦闘力に対する基準陣形補正
		ResearchResultValue = 312,	//研究成果に対する基準陣形補正
		SumValue = 313,	//基準陣形補正合計
		CrewCapabilityValueSum = 314,	//士官能力値合計
		PartsCapabilityValueSum = 315,	//装備能力値合計
		Speed = 316,	//速力
		Scout = 317,	//偵察力
		Accuracy = 318,	//命中
		FormationResultValue = 319,	//陣形補正後の艦船戦闘力
		ShipValueSum = 320,	//艦船戦闘力総合
		CrewCapabilityValue = 321,	//士官能力値
		PartsCapabilityValue = 322,	//装備能力値
		Max = 323,	//MAXボタン
		RequairedResource = 324,	//必要資材の文言
		Assign = 325,	//割り当てる文言
		Change = 326,	//変更する文言
		SelectShip = 327,	//船を選択する文言
		SelectCrew = 328,	//士官を選択する文言
		SelectCParts = 329,	//装備を選択する文言
		ConfirmDismissal = 330,	//解体の文言
		AreYouSureToDismiss = 331,	//解体してもよろしいですか
		AreYouSureToRemove = 332,	//外しますか？
		ConfirmRelease = 333,	//解雇の文言
		AreYouSureToRelease = 334,	//解雇してもよろしいですか？
		TheShipIsInOtherTeam = 335,	//この船は他の艦隊に割り当てられています
		AssignmentEachOther = 336,	//船や士官・装備を相互に割り当てることはできません
		AreYouSure = 337,	//よろしいですか
		TheShipIsInTeam = 338,	//この船はすでに編成されています
		Rocked = 339,	//保護中の船が含まれています
		ContainsRareShip = 340,	//レアリティが一番高い船が含まれています
		ContainsHighLevelShip = 341,	//レベルが高い船が含まれています
		ThisIsInOtherTeam = 342,	//他の艦隊に割り当てられているものが含まれています
		TheSameShip = 343,	//同じ船を複数割り当てることはできません
		TheSameCrew = 344,	//同じ士官を複数割り当てることはできません
		NotEquipable = 345,	//割り当て不可な船が含まれています
		NoValidShips = 346,	//割り当て可能な船がありません
		NoValidObject = 347,	//割り当て可能な船・士官・装備がありません
		OwnMoney = 348,	//所持灯恋
		OwnExchangePoint = 349,	//交換ポイント
		OwnFireWorker = 350,	//所持士官枠
		OwnScrew = 351,	//所持装備枠
		IsSelecting = 352,	//選定中
		NoItem = 353,	//アイテムなし
		Ship = 354,	//船
		InOtherFleet = 355,	//艦隊に割り当つけます
		InOtherShip = 356,	//船に割り当てます
		InSameFleet = 357,	//艦隊を空にします
		InSameShip = 358,	//船を外します
		SameType = 359,	//同名の船に割り当てます
		IsBelongingShip = 360,	//その艦船は編成中の艦船です
		IsBelonging = 361,	//その%s艦隊に配属されています
		IsLocked = 362,	//ロック中の艦船は%sすることができません
		AllRelease = 363,	//すべて外す
		Release = 364,	//外す
		Enhance = 365,	//強化
		ShipLock = 366,	//艦船をロック
		FlagShipInMainFleet = 367,	//大艦隊には最低1隻の艦船を編成する必要があります
		Description = 368,	//説明文
		NoValidTargetShip = 369,	//＊はありません
		NoValidTarget = 370,	//割り当てられる＊
		CrewLock = 371,	//士官をロック
		PartsLock = 372,	//装備をロック
		FleetLock = 373,	//艦隊をロック
		NoValidTargetOption = 374,	//割り当てられる対象はありません
		IsExpedition = 375,	//その艦船は遠征中の艦船です
		NoOneSelected = 376,	//1件も選択されていません
		Contains = 377,	//割り当てられている＊が含まれています
		ReasonForNotDo = 378,	//その艦船は編成中、改装中、演習中、入院中のため＊できません
		CostOver = 379,	//コスト制限を超えました
		MaxLevel = 380,	//表示レベルは MAX LVに達しました
		/// <summary>
		/// FormationText1 to FormationText9 run consecutively from 381 to 389. The key for
		/// formation n is FormationText1 + (n - 1); for example, formation 5 gives 385.
		/// </summary>
		FormationText1 = 381,	//単縦陣 ： 敵先制雷撃の回避率 減
		FormationText2 = 382,	//複縦陣 ： 対潜攻撃能力 増
		FormationText3 = 383,	//輪形陣 ： 航空、対空能力 増
		FormationText4 = 384,	//梯形陣 ： 火力、雷撃 増
		FormationText5 = 385,	//単横陣 ： 砲雷撃戦能力 増
		FormationText6 = 386,	//警戒陣 ： 小破以下の船の被弾率 減
		FormationText7 = 387,	//第一警戒航行序列 ： 偵察能力 増
		FormationText8 = 388,	//第二警戒航行序列 ： 交戦時の被弾率低減 減
		FormationText9 = 389,	//第三警戒航行序列 ： 対潜攻撃能力、対空能力、低速速度、命中 増
		IsCostOver = 390,	//編成していない場合は艦隊戦闘力を算出することはできません
		Deployment = 391,	//割り当てられる船はありません
		AreYouSureToChangeShip = 392,	//この船と入れ替えますか
		AreYouSureToChange = 393,	//入れ替えますか
		Warning = 394,	//注意
		HaveCrewSkill = 395,	//士官スキルを保有
		HavePartsSkill = 396,	//装備スキルを保有
		CrewSkill = 397,	//士官スキル
		PartsSkill = 398,	//装備スキル
		Retire = 399,	//解雇する
		Dismantling = 400,	//解体する
		OverCurrency = 401,	//灯恋所持数を超えるので解体できません
		Done = 402,	//＊しました
		DoneResult = 403,	//この艦船は＊されました
		NotDeployment = 404,	//割り当てられていない
		NotSelected = 405,	//未選択
		Remove = 406,	//割当を外す
		AreYouSureToDo = 407,	//＊してもよろしいですか？
		NameEditWarning = 408,	//名前編集の警告
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Friend
	{
		/// <summary>
		/// Friend begins at 409, following Fleet's last value of 408.
		/// </summary>
		Friend = 409,	//フレンドページのタイトル
		/// <summary>
		/// Tab1 to Tab4 run from 410 to 413. Each tab has its own name in the comments, so their
		/// order is fixed.
		/// </summary>
		Tab1 = 410,	//フレンドタブ名
		Tab2 = 411,	//承認タブ名
		Tab3 = 412,	//申請タブ名
		Tab4 = 413,	//検索タブ名
		FriendList0 = 414,	//フレンド一覧なしテキスト
		RequestList0 = 415,	//申請一覧なしテキスト
		ApprovalList0 = 416,	//承認一覧なしテキスト
		SearchDescription = 417,	//検索タブ説明テキスト
		SearchId = 418,	//検索タブID入力
		SearchTap = 419,	//検索タブタップ
		Search = 420,	//検索タブ検索
		Invitation = 421,	//検索タブ招待
		LoginDays = 422,	//フレンドタブログイン 日
		LoginHours = 423,	//フレンドタブログイン 時間
		LoginMinutes = 424,	//フレンドタブログイン 分
		FriendNotSelect = 425,	//フレンドタブ未選択（ボタン未表示時
		RequestRemove = 426,	//フレンドタブ申請解除
		FriendListFull = 427,	//フレンドリスト限界到達時のポップアップ文言
		RequestRemoveConfirm = 428,	//申請解除ポップアップ時の確認文言
		RequestRemoveResult = 429,	//解除完了ポップアップの完了文言
		FriendRemove = 430,	//フレンド解除
		FriendRemoveConfirm = 431,	//フレンド解除ポップアップ時の確認文言
		FriendRemoveResult = 432,	//フレンド解除完了ポップアップ文言
		ApprovalButton = 433,	//承認ボタン
		RejectButton = 434,	//拒否ボタン
		Approval = 435,	//承認ボタンタブ文言
		ApprovalConfirm = 436,	//承認ボタタブン文言ポップアップ時の確認文言
		ApprovalResult = 437,	//承認ボタンタブン文言完了ポップアップ時の確認文言
		Reject = 438,	//お断りボタン
		RejectConfirm = 439,	//お断りポップアップ時の確認文言
		RejectResult = 440,	//お断り完了ポップアップ時の確認文言
		FriendSearch = 441,	//検索タブ
		CodeIsMine = 442,	//検索タブ自分のIDを入力したとき
		CodeIsAlreadyFriend = 443,	//検索タブ入力したIDがすでにフレンドのとき
		FriendNotFound = 444,	//検索タブ入力したIDが見つからないとき
		CodeIsError = 445,	//検索タブ無効な文字列を入力したとき
		NotSearch = 446,	//検索タブ文字列を何も入れていないとき
		AlreadyFriend = 447,	//検索タブ検索結果表示のフレンド済み文言
		AlreadyRequest = 448,	//検索タブ検索結果表示の申請中文言
		FriendRequest = 449,	//検索結果からの申請ボタン
		FriendRequestConfirm = 450,	//申請ボタン押したときの確認文言
		FriendRequestResult = 451,	//申請処理完了ポップアップ時の確認文言
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Gacha
	{
		ResultHeader = 452,	//ガチャ結果見出し
		ResultDetail = 453,	//ガチャ結果説明
		ResultWarning = 454,	//ガチャ結果警告
		DetailButton = 455,	//詳細画面
		StatusLabel = 456,	//開催説明
		TimLimitLabel = 457,	//残り時間
		TimeLimitDay = 458,	//残り時間 日
		TimeLilmitHour = 459,	//残り時間 時間
		TimeLimitMinute = 460,	//残り時間 分
		MaxCapability = 461,	//最終戦闘力
		Skill1 = 462,	//艦船スキル1見出し
		Skill2 = 463,	//艦船スキル2見出し
		ShipName = 464,	//艦船名
		ShipRarity = 465,	//レアリティ
		ShipCost = 466,	//艦船コスト
		ShipCategory = 467,	//艦種
		ShipCapability = 468,	//最終戦闘力
		ShipSkill1 = 469,	//艦船スキル１
		ShipSkill2 = 470,	//艦船スキル２
		GachaDaily = 471,	//キャンプボタン
		Gacha1 = 472,	//ガチャ1回ボタン
		Gacha10 = 473,	//ガチャ10回ボタン
		ShortFriend = 474,	//フレンドコイン不足
		ShortTicket = 475,	//アイテム不足。無料の時は除外。
		TimeBadge = 476,
		GachaTimeLimit = 477,
		/// <summary>
		/// ButtonBadge1 to ButtonBadge6 run consecutively from 478 to 483.
		/// </summary>
		ButtonBadge1 = 478,	//演習1牛首
		ButtonBadge2 = 479,	//演習2牛首
		ButtonBadge3 = 480,	//演習3牛首
		ButtonBadge4 = 481,	//演習4牛首
		ButtonBadge5 = 482,	//演習5牛首
		ButtonBadge6 = 483,	//演習6牛首
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum HeaderTitle
	{
		/// <summary>
		/// HeaderTitle begins at 484. Several of its names are reused in other enums with different
		/// values; Fleet, for example, is 507 here but 280 in Fleet.
		/// </summary>
		Home = 484,	//ヘッダ見出し「指令室」
		HomePort = 485,	//ヘッダ見出し「母港」
		TownExpansin = 486,	//ヘッダ見出し「母港拡張」
		TownEmployment = 487,	//ヘッダ見出し「コルベット艦雇用」
		Expedition = 488,	//ヘッダ見出し「遠征」
		StageWorld = 489,	//ステージ見出し「世界地図」
		StageSea = 490,	//ステージ見出し「海域地図」
		StageArea = 491,	//ステージ見出し「戦場地図」
		StageTree = 492,	//ステージ見出し「文様地図」
		Tree = 493,	//ステージ見出し「文様地図」
		TreeStage = 494,	//ステージ見出し「文様ステージ」
		SallyTop = 495,	//ヘッダ見出し出撃トップ
		SallyFriend = 496,	//ヘッダ見出し「フレンドから借りる」
		SallyConfirm = 497,	//ヘッダ見出し「出撃確認」
		SallyRation = 498,	//ヘッダ見出し「ラムネ選択」
		SallyFormation = 499,	//ヘッダ見出し「陣形選択」
		EnhanceTop = 500,	//ヘッダ見出し「強化トップ」
		EnhanceLevelup = 501,	//ヘッダ見出し「強化種目レベル上げ」
		EnhanceEvolution = 502,	//ヘッダ見出し「改装」
		EnhanceOverlimit = 503,	//ヘッダ見出し「レベル上限解放」
		EnhanceRemodeling = 504,	//ヘッダ見出し「改造」
		EnhanceSkill = 505,	//ヘッダ見出し「スキル解放・増幅」
		EnhanceSelectStuff = 506,	//ヘッダ見出し「素材選択」
		Fleet = 507,	//ヘッダ見出し「艦隊」
		FleetEdit = 508,	//ヘッダ見出し「艦隊編成」
		FleetShipEdit = 509,	//ヘッダ見出し「艦船編成」
		FleetShipList = 510,	//ヘッダ見出し「艦船一覧」
		FleetCrewList = 511,	//ヘッダ見出し「士官一覧」
		FleetPartsList = 512,	//ヘッダ見出し「装備一覧」
		FleetShipSell = 513,	//ヘッダ見出し「売却艦船選択」
		FleetCrewSell = 514,	//ヘッダ見出し「売却士官選択」
		FleetPartsSell = 515,	//ヘッダ見出し「売却装備選択」
		FleetFormation = 516,	//ヘッダ見出し「陣形編成」
		LocalWar = 517,	//ヘッダ見出し「海戦」
		SelectEnemyFleet = 518,	//ヘッダ見出し「敵艦隊選択」
		SelectSallyFleet = 519,	//ヘッダ見出し「出撃艦隊選択」
		BattleConfirm = 520,	//ヘッダ見出し「出撃確認」
		LocalWarRanking = 521,	//ヘッダ見出し「演習結果」
		RewardList = 522,	//ヘッダ見出し「報酬一覧」
		FactoryTop = 523,	//ヘッダ見出し「工廠トップ」
		FactoryDockShip = 524,	//ヘッダ見出し「艦船建設」
		FactoryDockParts = 525,	//ヘッダ見出し「装備開発」
		FactoryShip = 526,	//ヘッダ見出し「艦船開発」
		FactoryParts = 527,	//ヘッダ見出し「装備開発」
		ItemBox = 528,	//ヘッダ見出し「アイテム所持数」
		PresentBox = 529,	//ヘッダ見出し「贈り物BOX」
		Gacha = 530,	//ヘッダ見出し「欧λ務」
		UserProfile = 531,	//ヘッダ見出し「指令官プロフィール」
		LoginBonus = 532,	//ヘッダ見出し「ログインボーナス」
		EventSelect = 533,	//ヘッダ見出し「前期作戦・後期作戦」
		SelectStage = 534,	//ヘッダ見出し「前期作戦」
		CompetitionEvent = 535,	//ヘッダ見出し「合同作戦」
		SubMenu = 536,	//ヘッダ見出し「黙鐐iサブメニュー）」
		CollectionShip = 537,	//ヘッダ見出し「艦船図鑑」
		CollectionCrew = 538,	//ヘッダ見出し「士官図鑑」
		CollectionStory = 539,	//ヘッダ見出し「シナリオ鑑賞」
		CollectionChronology = 540,	//ヘッダ見出し「年代記」
		ShopTop = 541,	//ヘッダ見出し「資材特売所」
		Achievement = 542,	//ヘッダ見出し「実績」
		VipList = 543,	//ヘッダ見出し「VIP特典」
		VipPurchase = 544,	//ヘッダ見出し「VIP購入」
		Friend = 545,	//ヘッダ見出し「フレンド」
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Home
	{
		/// <summary>
		/// Home holds only two keys, 546 and 547.
		/// </summary>
		FriendCoinGetTitle = 546,	//フレンドチケット獲得演出：見出し
		FriendCoinGetText = 547,	//フレンドチケット獲得演出：テキスト
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum IconFilter
	{
		/// <summary>
		/// IconFilter begins at 548.
		/// </summary>
		Rarity = 548,	//レアリティ値を出力
		Level = 549,	//レベルを出力
		Cost = 550,	//作戦コストを出力
		GetTime = 551,	//取得順を出力
		Power = 552,	//戦闘力を出力
		ID = 553,	//図鑑読み込み順で出力
		OverLimit = 554,	//強化値を出力
		ShipCategory = 555,	//艦種名を出力
		CrewPosition = 556,	//士官スキル「年期枠」「誌面枠」
		PartsType = 557,	//装備の種類
		Belong = 558,	//艦隊名を出力
		/// <summary>
		/// Ascending and Descending are adjacent at 559 and 560. Note that the second is spelled
		/// "Decending" as written.
		/// </summary>
		Ascending = 559,	//昇順
		Decending = 560,	//降順
		Reset = 561,	//リセット
		Title = 562,	//「並べ替えとふるい分け」
		Filter = 563,	//「絞り込む」
		Sort = 564,	//「並び替える」
		Button = 565,	//「完了」
		FilterShip = 566,	//艦船絞り込みで出力
		FilterCrew = 567,	//士官絞り込みで出力
		FilterParts = 568,	//装備絞り込みで出力
		FilterRarity = 569,	//話題絞り込みで出力
		FilterNation = 570,	//国絞り込みで出力
		All = 571,	//「すべて」
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum ItemBox
	{
		TimeLimit = 572,	//有効期限
		TimeLimitDay = 573,	//残り日数
		TimeLimitHour = 574,	//残り時間
		TimeLimitMinute = 575,	//残り分
		/// <summary>
		/// Tab1 to Tab5 run from 576 to 580. These are ItemBox's own tab keys and are distinct from
		/// Friend.Tab1 to Tab4 and PresentBox.Tab1 and Tab2.
		/// </summary>
		Tab1 = 576,	//指令書種目
		Tab2 = 577,	//契約書種目
		Tab3 = 578,	//嘆願書種目
		Tab4 = 579,	//強化材種目
		Tab5 = 580,	//その他種目
		Description = 581,	//アイテム名下説明文
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum LocalNotification
	{
		/// <summary>
		/// LocalNotification holds the text for device-local notifications, with values 582 to 587.
		/// </summary>
		Stamina = 582,	//スタミナ完了
		TownRebuild = 583,	//にとりは大工工事中です
		Facility = 584,	//施設を建設しました
		FactoryShip = 585,	//艦船が就役しました
		FactoryParts = 586,	//装備が実践配備されました
		Expedition = 587,	//艦隊が帰投しました
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum LoginBonus
	{
		TotalLogin = 588,	//ログイン見出し
		NextBonusDay = 589,	//次回のボーナスデイ
		Days = 590,	//日数単位
		BonusNum = 591,	//ボーナス個数
		EventLogin = 592,	//イベントログイン見出し
		EventLimit = 593,	//イベント日付
		EventBonusItem = 594,	//イベントのアイテム
		EventProgress = 595,	//イベント進行中のため日付無し
		SerifMonthly = 596,	//月間ログーボセリフ
		SerifNext = 597,	//ログーボダイアログ次月セリフ
		SerifNextMonth = 598,	//ログーボダイアログ次歴ダイアログ
		NextRank = 599,	//次回のランク
		VIPBonusButton = 600,	//VIP上乗せボーナス
		VIPLoginbonusList = 601,	//VIPログインボーナスMAX時リスト表示文言
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum NetworkError
	{
		/// <summary>
		/// NetworkError begins at 602. These keys cover client-side transport failures such as
		/// timeout, hash, compression, encryption and parse errors, each with its own message key.
		/// </summary>
		Timeout = 602,	//通信タイムアウト
		NotFound = 603,	//NotFound
		WWW = 604,	//WWWの応答が不正
		FailedEncrypt = 605,	//暗号化が失敗
		FailedCompress = 606,	//圧縮が失敗
		CreateHash = 607,	//ハッシュの生成が失敗
		InvalidResponseHeader = 608,	//レスポンスのヘッダが不正
		InvalidResponseHash = 609,	//レスポンスのハッシュが不正
		FailedDecompress = 610,	//レスポンスの解凍が失敗
		FailedDecrypt = 611,	//レスポンスの復号化が失敗
		FailedParse = 612,	//レスポンスのパースが失敗
		Unknown = 613,	//主な内容不明な場合
		AccountDeleteMessage = 614,	//アカウントが消えてしまった場合の文言
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum PresentBox
	{
		/// <summary>
		/// PresentBox begins at 615. TimeLimit to TimeLimitNone, 617 to 621, share one comment but
		/// are five separate keys.
		/// </summary>
		TimeLimitLabel = 615,	//下の注意文が所持少なくなる場合
		PresentGetTimeLabel = 616,	//一個のプレゼントの残り時間文字を指定と説明
		TimeLimit = 617,	//一個のプレゼントの残り時間文字を指定と説明
		TimeLimitDay = 618,	//一個のプレゼントの残り時間文字を指定と説明
		TimeLimitHour = 619,	//一個のプレゼントの残り時間文字を指定と説明
		TimeLimitMinute = 620,	//一個のプレゼントの残り時間文字を指定と説明
		TimeLimitNone = 621,	//一個のプレゼントの残り時間文字を指定と説明
		HeaderText = 622,	//「全て受け取る」見出し上
		Warning1 = 623,	//「全て受け取る」見出し上、取得項目が所持枠満タンによって少なくなる場合
		Warning2 = 624,	//期限切れが残る場合
		GetAll = 625,	//「全て受け取る」ボタン
		GetButtonWarningTitle = 626,	//ボタン押したときの確認ダイアログで警告する場合見出し
		GetButtonWarningText = 627,	//ボタン押したときの確認ダイアログで警告する場合文言（各種警告が全満になることなども入る）
		GetPopupTitle = 628,	//ボタン押したときの確認ダイアログの見出し
		GetPopupTextGet = 629,	//全て受け取る文言
		GetPopupTextFailed = 630,	//全て受け取る文言
		PageNum = 631,	//所持ページ数
		PresentIsNothing = 632,	//プレゼントなしメッセージ
		HistoryIsNothing = 633,	//贈り物履歴なしメッセージ
		Tab1 = 634,	//タブ名
		Tab2 = 635,	//タブ名
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Purchase
	{
		/// <summary>
		/// Purchase begins at 636. PurchasingUnavailable, 642, and Unknown, 643, share the same
		/// comment but remain separate keys.
		/// </summary>
		PurchaseCompleted = 636,	//購入復元処理完了
		PurchaseCompletedMessage = 637,	//購入復元処理完了テキスト
		ResumeStoreTransactionTitle = 638,	//アプリ側で購入完了するまで一時的にストア側で購入を中断するモードの場合（繰り返しダイアログが表示される事案の場合もあり）
		ResumeStoreTransaction = 639,	//アプリ側で購入完了するまで一時的にストア側で購入を中断するモードの場合（繰り返しダイアログが表示される事案の場合もあり）
		UserCancelled = 640,	//課金ダイアログ処理のキャンセル
		NoProductsAvailable = 641,	//存在しない商品IDを指定してストアに確認を行った
		PurchasingUnavailable = 642,	//未知のエラー
		Unknown = 643,	//未知のエラー
		PurchaseDisabledTitle = 644,	//課金メニューから購入操作をしようとしてストアが利用不可な状態（端末本体の課金アイテムの返金モードの可能性）
		PurchaseLimitedMessage = 645,	//課金メニューから購入操作をしようとしてストアが利用不可な状態（端末本体の課金アイテムの返金モードの可能性）
		RestLimitFormat = 646,	//プレゼントの期限残り時間で使う文字列指定
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum PurchasePass
	{
		/// <summary>
		/// PurchasePass begins at 647.
		/// </summary>
		RemainReceiveCount = 647,	//返却可能数
		RemainDay = 648,	//有効残
		ReceivePassRewardLabel = 649,	//リワード取得確認ラベル
		LastReceiveRegularPassReward = 650,	//取りこぼしがあった場合の注意文言
		LastReceiveGoldPassReward = 651,	//取りこぼしがあった場合の注意文言
		RemainReceiveCountLabel = 652,	//　取得回数：
		RemainDayLabel = 653,	//残り
		PurchasePassResultLabel = 654,	//購入時の結果表示リワード
		PurchasePassResultInfo = 655,	//購入時の結果表示リワード
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum PvP
	{
		/// <summary>
		/// PvP begins at 656 and runs to 732.
		/// </summary>
		NextPointReward = 656,	//次ポイント報酬
		IsLeft = 657,	//あと
		RankingPoint = 658,	//ランキングPOINT
		RewardList = 659,	//報酬一覧
		YourRank = 660,	//キミの位
		BattleTimes = 661,	//対戦回数
		VictoryTimes = 662,	//勝利数
		LoseTimes = 663,	//敗北数
		ConsecutiveVictoriesTimes = 664,	//連続勝利数
		VictoryRatio = 665,	//勝率
		Ranking = 666,	//順位
		OurFleetPower = 667,	//自艦隊戦闘力
		EnemyFleetPower = 668,	//敵艦隊戦闘力
		Challenger = 669,	//生存者
		SallyFleet = 670,	//出撃艦隊
		PleaseSelect = 671,	//選択してください
		EnemyFleetSelect = 672,	//敵艦隊選択中
		SallyFleetSelect = 673,	//敵艦隊選択中
		FormationSelect = 674,	//陣形選択
		RationSelect = 675,	//補給艦
		No1toNo100 = 676,	//現在順位1位～100位の相手と対戦できます
		SimilarRank = 677,	//現在自分より順位の高い相手と対戦できます
		FriendRequest = 678,	//フレンド申請を受け付けました
		NextPointRewardLeft = 679,	//次ポイント報酬
		LocalBattleRank = 680,	//演習ランク
		FleetPower = 681,	//基本戦闘力
		Grade = 682,	//到達boguso残り到達
		Unit = 683,	//点
		RecoverWithTicket = 684,	//回復チケットのsetumei
		RecoverWithIngot = 685,	//灯恋のsetumei
		ConsumeTicket = 686,	//で消費チケット
		ConsumeIngot = 687,	//灯恋を消費
		RecoverStamina = 688,	//スタミナを回復
		RecoverNote = 689,	//スタミナ回復説明
		Win = 690,	//勝利
		Wins = 691,	//連勝
		WinPoint = 692,	//獲得ポイント説明
		OverTicket = 693,	//で回復チケットの制限を超えました
		SupplyTicket = 694,	//回復チケットを
		DoneReloadList = 695,	//演習相手の更新に成功しました
		ReloadList = 696,	//演習相手を更新してください
		GetPointReward = 697,	//獲得系の説明
		GetPointAndFollowingReward = 698,	//獲得系の説明
		NoTicket = 699,	//残チケット０演習できない場合
		NextGradeCondition = 700,	//時説明文
		PrevGradeCondition = 701,	//時説明文
		OpenPeriod = 702,	//演習の残り説明
		CurrentGrade = 703,	//階級到達
		NextRewardCondition = 704,	//報酬表示条件
		CurrentRanking = 705,	//現在の演習順位
		ArchivementReward = 706,	//階級到達
		RankingBandWidth = 707,	//上下X位まで対戦できます
		GetRewardText = 708,	//獲得できる報酬テキスト
		NotOpenNow = 709,	//演習非公開
		PvP = 710,	//一覧の見出し
		PointReward = 711,	//獲得ポイント振り分け説明
		RankingReward = 712,	//一覧の見出し
		GradeIs = 713,	//獲得階級
		GradeInTabIs = 714,	//獲得階級
		HomeResultTop = 715,	//直前の演習結果見出し上
		HomeResultNext = 716,	//直前の演習結果到達階級到達説明
		PvPDuration = 717,	//演習期間
		PvPResultRank = 718,	//演習順位表記
		RecoverPvPStamina = 719,	//スタミナ回復説明
		LackStaminaDescription = 720,	//アイテムあり
		LackStaminaQuestion = 721,	//アイテムあり
		LackStaminaCaution = 722,	//アイテムあり
		LackStaminaQuestionWithItem = 723,	//1となっている量
		RankingIs = 724,	//演習ランキング
		NextRankingPoint = 725,	//次の順位までの必要ポイント
		PvPDetailDuration = 726,	//演習詳細で期間
		PvPTopRankIs = 727,	//演習トップの順位
		IsNotReady = 728,	//敵が未選択
		RankingUpdateIntervalLabel = 729,	//ランキング更新の間隔時間
		RankUpdateIntervalLabel = 730,	//ランク更新の間隔時間
		RankingErrorPopupTitle = 731,	//エラーダイアログのタイトル
		EmptyRanking = 732,	//中央がすかすかの場合
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Sally
	{
		/// <summary>
		/// Sally begins at 733.
		/// </summary>
		RecomendedLevel = 733,	//クエスト選択画面の推定艦隊戦闘力
		EnemyFleet = 734,	//クエスト一覧画面の敵艦隊
		Booty = 735,	//クエスト一覧画面の戦利品
		Sally = 736,	//クエスト一覧画面の挑戦回数
		Cosume = 737,	//クエスト一覧画面の消費量
		FleetPower = 738,	//出撃プラン画面の艦隊戦闘力
		Time = 739,	//時刻
		Weather = 740,	//天気
		ChangeFormation = 741,	//陣形変更
		FleetOrganization = 742,	//艦隊編成
		RationSetting = 743,	//ラムネ設定
		FriendSetting = 744,	//フレンド設定
		ReleaseAllRations = 745,	//この区間のラムネを解除
		Decision = 746,	//擬約操作を確定
		AcquisitionFP = 747,	//FP獲得数
		SallyRepeat = 748,	//出撃反復ボタン
		Times = 749,	//回
		ClearReward = 750,	//ステージ達成報酬
		ReleaseSetting = 751,	//設定を外す
		EvaluationReward = 752,	//撃破評価報酬
		FleetSelect = 753,	//艦隊選択
		MyFleet = 754,	//艦隊名
		Empty = 755,	//入っている船はありません
		FriendFleet = 756,	//フレンドの艦隊
		FleetChange = 757,	//艦隊変更
		FormationChange = 758,	//陣形変更
		RationFriendSelect = 759,	//補給艦お友達選択
		Number = 760,	//艦隊の番号
		Fleet = 761,	//艦隊のタイトル
		UnAssigned = 762,	//未割り当て
		NoShip = 763,	//船がなしです
		Ration = 764,	//その艦が持っているラムネを選択する前
		SupplyOil = 765,	//燃料を補充する
		OverOil = 766,	//燃料の上限を超えます
		PurchaseFood = 767,	//食料を購入する文言
		PurchaseFoodDescription = 768,	//食料購入説明文
		ExpeditionDescription = 769,	//出撃可能説明
		FleetInExpedition = 770,	//銀麦中説明
		NoItemSelected = 771,	//アイテムを未選択
		FriendPointDescription = 772,	//フレンドポイントのアイテム説明文
		ReleaseFriend = 773,	//設定を外す
		ReleaseRation = 774,	//設定を外す
		RewardConditionText = 775,	//撃沈報酬条件説明文
		SallyRepeatDescription = 776,	//出撃反復説明文
		ConsecutiveWarning = 777,	//連続クエスト警告
		LackVip = 778,	//燃料回復アイテム不足
		RecoverStamina = 779,	//また挑戦するにはスタミナが足りません
		LackStaminaDescription = 780,	//説明文先頭
		LackStaminaQuestion = 781,	//クエ開始時、ハードクエ
		LackStaminaCaution = 782,	//設定画面の注意文言
		LackStaminaDescriptionSimple = 783,	//回復アイテム説明不要
		ChooseItem = 784,	//回復アイテム選択前
		LackLv = 785,	//母港のレベルが不足
		TownName = 786,	//母港の名称
		NoFlagShipSkill = 787,	//旗艦スキル無し
		NoFriendShipSkill = 788,	//フレンドの旗艦スキル無し
		IsExpedition = 789,	//遠征中
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Shop
	{
		/// <summary>
		/// Shop begins at 790.
		/// </summary>
		SpecifiedCommercialTransactionButton = 790,	//特定商取引法に基づく表記ボタン
		PurchaseResultLabel = 791,	//購入結果
		ConfirmAnnounce = 792,	//確認文の前ぶれ
		ConfirmShortageAnnounce = 793,	//灯恋が不足時の確認文の前ぶれ
		PurchaseShortageCost = 794,	//失材ダイアログの内訳
		NoItem = 795,	//アイテムの未選択
		ChargeType = 796,	//購入商品扱い区分ラベル
		FreeType = 797,	//購入商品扱い区分ラベル
		PurchaseLimit = 798,	//購入制限説明
		RemainTime = 799,	//残り時間
		TimeLimit = 800,	//残り時間
		SoldOut = 801,	//価格制限後買い占めした場合そしてアイテムなしダイアログ
		PurchaseComplete = 802,	//購入完了ダイアログ
		PurchaseCompleteToPresent = 803,	//購入完了ダイアログ
		AgeConfirmation = 804,	//年齢確認ダイアログ
		AgeConfirmationTopMessage = 805,	//年齢確認ダイアログ
		AgeConfirmationSample = 806,	//年齢確認ダイアログ
		AgeConfirmationWarning = 807,	//年齢確認ダイアログ
		AgeConfirmationLimitDescription = 808,	//年齢確認ダイアログ
		/// <summary>
		/// The three age bands run from 809 to 811 in ascending order of age.
		/// </summary>
		AgeConfirmationLimitUnder16 = 809,	//年齢確認ダイアログ
		AgeConfirmationLimitUnder20 = 810,	//年齢確認ダイアログ
		AgeConfirmationLimitOver20 = 811,	//年齢確認ダイアログ
		DateOfBirth = 812,	//誕生年月日
		SpecifiedCommercialTransactionTitle = 813,	//特定商取引に基づく表記のタイトル
		CantPurchaseLabel = 814,	//ボタンの見出し
		ShopSpecifiedButton = 815,	//日本向けの特定商取引ボタン
		ShopPaymentButton = 816,	//日本向けの支払方でのストア別文言差し替え
		ShopIngotName = 817,	//灯恋の名前
		ShopIngotPrice = 818,	//灯恋のラベル
		ShopItemPrice = 819,	//アイテムのラベル
	}

	/// <summary>
	/// ErrorText:errortext.csv
	/// </summary>
	public enum Stage
	{
		/// <summary>
		/// Stage begins at 820. Normal, Hard and VeryHard run from 820 to 822 in ascending order of
		/// difficulty.
		/// </summary>
		Normal = 820,	//通常
		Hard = 821,	//強襲
		VeryHard = 822,	//精鋭
		Story = 823,	//ストーリー
		WorldMap = 824,	//世界地図
		ShipTree = 825,	//文様地図
		Decision = 826,	//決定ボタン
		SeaMap = 827,	//海域地図
		DifficultyLimitDescription = 828,	//時間限定の難易度に挑戦中ではない場合表示されるダイアログ文言
		/// <summary>
		/// ReleaseDifficultyMessage, 829, is the highest value in the shared numbering. A new text
		/// enum added after Stage would start at 830.
		/// </summary>
		ReleaseDifficultyMessage = 829,	//強襲・精鋭海域が解放されたテキスト
	}

}
