/*
 * Declares sea clear states, area difficulty and the sea screen's button callbacks.
 */
using UnityEngine;

namespace Marine.Menu.Stage.Sea
{
    /// <summary>
    /// ステータス状態
    /// </summary>
    public enum SeaState
    {
        NotCleared = 1,     // 未クリア
        Cleared,            // クリア済
    }

    /// <summary>
    /// 斜め海域
    /// </summary>
    public enum AreaDifficulty
    {
        /// <summary>
        /// None is 0 and the difficulty levels run from 1 to 3.
        /// </summary>
        None = 0,
        Normal = 1,     // 通常
        Hard = 2,       // 熱戦
        VeryHard = 3,   // 激熱
    }

    public delegate void SeaLoadDelegate();
    public delegate void SeaButtonAct(int areaId);
    /// <summary>
    /// Takes a target position, unlike the World MapButtonAct, which takes a sea id.
    /// </summary>
    public delegate void MapButtonAct(Vector3 ToPos);
    public delegate void DifficultyButtonAct(int id);
    public delegate void ButtonAct();
}
