/*
 * Serializable groups of UI Text fields for the profile's PVP block (rank, ranking and wins) and
 * its guild block (name, ranking, best ranking and MVP count).
 */
using UnityEngine;

namespace Marine.Menu.UserProfile
{
    [System.Serializable]
    public struct PvpInfo
    {
        public global::UnityEngine.UI.Text Rank; // PVP階級
        public global::UnityEngine.UI.Text Ranking; // 現在の順位
        public global::UnityEngine.UI.Text WinCount; //  勝利数
    }

    [System.Serializable]
    public struct GvgInfo
    {
        public global::UnityEngine.UI.Text GuildName; // ギルド名
        public global::UnityEngine.UI.Text Ranking; // 現在の順位
        public global::UnityEngine.UI.Text MaxRanking; // 最高順位
        public global::UnityEngine.UI.Text MVPCount; //  MVP回数
    }
}
