namespace Marine.Tutorial
{
	/// <summary>
	/// チュートリアルのイベント種別 (EventData.type)
	/// </summary>
	public enum TutorialType
	{
		None,
		Wait,           // 特定のボタンしか使えない状況で待つ
		ChangeScene,    // シーン遷移
		CharaAction,    // キャラクターの表示切替
		Message,        // メッセージ表示
		Focus,          // オブジェクトの強調
		Button,         // ボタン押下待ち
		End,            // シナリオ終了
		ChangeDisp,     // 表示切替
		TutorialEnd,    // チュートリアル終了
		ButtonDisable,  // ボタン無効化
	}
}
