using UnityEngine;

namespace Marine.Menu.Home.Port
{
    /// <summary>
    /// Passes the last viewed town id between scenes through PlayerPrefs.
    /// </summary>
    public class HomePortTownCommon
    {
        // PlayerPrefs キー
        private static readonly string PLAYERPREFS_KEY_CURRENT_TOWN_ID = "CurrentTownId";

        /// <summary>
        /// 現在 HomePort 画面が参照している TownId を保存する
        /// </summary>
        public static void SaveCurrentTownId(int townId)
        {
            PlayerPrefs.SetInt(PLAYERPREFS_KEY_CURRENT_TOWN_ID, townId);
            // Saved to disk right away so that the value survives even if the app closes.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 現在 HomePort 画面が参照している TownId を取得する
        /// </summary>
        public static int LoadCurrentTownId()
        {
            // Reading the value also deletes it, so a second read returns the home port id.
            int currentTownId = PlayerPrefs.GetInt(PLAYERPREFS_KEY_CURRENT_TOWN_ID, HomePortModel.TownId);
            PlayerPrefs.DeleteKey(PLAYERPREFS_KEY_CURRENT_TOWN_ID);
            return currentTownId;
        }

        /// <summary>
        /// 現在 HomePort 画面が参照している TownId を削除する
        /// </summary>
        public static void DeleteCurrentTownId()
        {
            PlayerPrefs.DeleteKey(PLAYERPREFS_KEY_CURRENT_TOWN_ID);
        }
    }
}
