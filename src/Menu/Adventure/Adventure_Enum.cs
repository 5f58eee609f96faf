namespace Marine.Menu.Adventure
{
    public enum ScriptCommandType
    {
        None = 0,
        Opening, // オープニング演出
        Talk, // 会話
        CharacterSet, // キャラクター画像の表示
        CharacterUnSet, // キャラクター画像の非表示
        SpecialEffect, // 通信
        PlayBGM, // BGM再生
        PlaySE,  // SE再生
        /// <summary>
        /// End finishes the script or moves on to further choices.
        /// </summary>
        End, // 終了（or 追加の選択肢へ遷移）
    }

    public enum NextTransitionType
    {
        TreeStage, // ツリーステージ画面に遷移
        Tree, // ツリー画面に遷移
    }
}
