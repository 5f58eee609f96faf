namespace Marine.Battle.CameraWork
{
    /// <summary>
    /// カメラの注視点を定義する列挙型
    /// </summary>
    public enum CameraFocusMode
    {
        /// <summary>
        /// Main modes centre on the player's or enemy's main carrier group, and the plural modes on
        /// the whole side.
        /// </summary>
        PlayerMain, //プレイヤー本航空母艦配下の中心
        Players, //プレイヤー正面中心
        EnemyMain, //エネミー本航空母艦配下の中心
        Enemies, //エネミー正面中心
        Center //画面中心
    }
    /// <summary>
    /// カメラの動きを定義する列挙型
    /// </summary>
    public enum CameraMoveMode
    {
		FollowPlayerMain, //プレイヤー本陣子分追従
		FollowPlayers, //プレイヤー全体追従
		FollowEnemyMain, //エネミー本陣子分追従
		FollowEnemies, //エネミー全体追従
		DontFollow, //追従しない
		/// <summary>
		/// Both combined modes follow every unit; the order in the name says which side takes
		/// priority.
		/// </summary>
		FollowPlayersEnemies, //プレイヤー優先であらゆる敵追従
		FollowEnemiesPlayers //敵優先であらゆる敵追従
    }

	/// <summary>
	/// カメラが移動するときのイージング処理モード
	/// </summary>
	public enum CameraMoveEaseMode
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

	/// <summary>
	/// カメラを移動させる座標を注視点に追従して決めるめモード
	/// </summary>
	public enum CameraFocusModeTo
	{
		/// <summary>
		/// Adds None on top of CameraFocusMode, so the same names carry values one higher than in
		/// that enum.
		/// </summary>
		None,
		PlayerMain, //プレイヤー本航空母艦
		Players, //プレイヤー全体
		EnemyMain, //エネミー本航空母艦
		Enemies, //エネミー全体
		Center //画面中央
	}
}
