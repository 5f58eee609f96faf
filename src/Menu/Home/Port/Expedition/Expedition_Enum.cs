namespace Marine.Menu.Home.Port.Expedition
{
	/// <summary>
	/// 遠征ボタン押下時の処理
	/// </summary>
	public delegate void ExpeditionButtonAct(int expeditionId);

	/// <summary>
	/// 遠征ステータス状態
	/// </summary>
	public enum ExpeditionState
	{
		/// <summary>
		/// Starts at 1; Finished is 3.
		/// </summary>
		Expeditable = 1,	// 遠征可能
		Expediting,      //	遠征中
		Finished       //   遠征完了
	}

	/// <summary>
	/// 艦隊選択時の処理
	/// </summary>
	public delegate void ExpeditionFleetAct(FleetModel model);

	/// <summary>
	/// 遠征短縮処理の状態
	/// </summary>
	public enum ExpeditionShortcutState
	{
		/// <summary>
		/// Normal is 0 and asks for neither a ticket nor ingots.
		/// </summary>
		Normal = 0,     // どちらも要求しない
		UseTicket,      // 時間短縮アイテムを要求する
		UseIngot,       // インゴットを要求する
		Expedition,     // 遠征中の艦隊に時間短縮アイテムを使う
		Ingot,          // 遠征中の艦隊にインゴットを使う
	}

}

namespace Marine.Menu.Home.Port.Expedition.Reward
{
	/// <summary>
	/// 遠征完了の種別
	/// </summary>
	public enum ExpeditionResultType
	{
		/// <summary>
		/// Ordered from worst to best outcome.
		/// </summary>
		Failure = 1,
		Normal = 2,
		Success = 3
	}
}
