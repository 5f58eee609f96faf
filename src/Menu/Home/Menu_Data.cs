using UnityEngine;

namespace Marine.Menu.Home
{
	/// <summary>
	/// フッターボタンタイプ
	/// </summary>
	public enum FooterButtonType
	{
		Guild,  // ギルド画面へ
		/// <summary>
		/// Base leads to the port, town and factory.
		/// </summary>
		Base,   // 基地へ(母港,まち,工廠)
		Salvage,// 作戦へ
		Fleet,   // 艦隊へ
		PVP, // PVPへ	
	}



	/// <summary>
	/// プレゼントボックスパネル表示遷移先
	/// </summary>

	public enum TopMenuType
	{
		Present, // プレゼントボックス表示
		Friend, // 友達機能
		News, // お知らせ
		Achievement, // 任務データ
		Shop,   // ショップ(建造リソース交換所)
		SubMenu, // サブメニュー
		ItemBox, // アイテムボックス
	}

	/// <summary>
	/// 上部オプション部デリゲートで使用する設定データ構造体
	/// </summary>
	[System.Serializable]
    public struct TopMenuData
    {
        // IDなどで判定できるように
        public TopMenuType    topMenuType;
    }
}
