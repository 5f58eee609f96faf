/*
 * Names the classes of server error IDs. A member's position is its number, so adding or
 * reordering members shifts every mapping; for example, 512345 divided by 100000 gives 5, which is
 * Maintenance.
 */
namespace VELBEVEX.Network
{
	/// <summary>
	/// エラーの種類.
	/// サーバーのエラーIDを100000で割った値がそのままレベルになる（例: 300102 は Others）.
	/// </summary>
	public enum ErrorLevel
	{
		None,	//0xxxxx: 不明（Criticalとして扱う）
		Warning,	//1xxxxx: 警告（リトライ対象）
		Critical,	//2xxxxx: 致命的なエラー（ログアウト）
		Others,	//3xxxxx: その他（各機能のリザルトコード）
		ClientUpdate,	//4xxxxx: クライアントアップデートが必要
		Maintenance,	//5xxxxx: メンテナンス中
		Ban,	//6xxxxx: BAN
		Inquiry,	//7xxxxx: 問い合わせ
		BreakSharedKey,	//8xxxxx: 共通鍵の不整合
		AccountNotFound,	//9xxxxx: アカウントが見つからない
	}
}
