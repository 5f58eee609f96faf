namespace Marine.Menu.Tree
{
	public enum TreeState
	{
		/// <summary>
		/// Starts at 1; Locked is 3.
		/// </summary>
		NotCleared = 1,	// 未クリア
		Cleared, 		// クリア済
		Locked    		// 解放なし
	}

    public delegate void SelectStageDelegate(); // ステージ選択デリゲート
    public delegate void SelectMovieDelegate(); // ムービー選択デリゲート
}
