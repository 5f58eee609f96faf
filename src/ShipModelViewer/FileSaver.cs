using UnityEngine;

namespace Marine.ShipModelViewer
{
    /// <summary>
    /// ファイルを保存するExplorerを呼び出すためのクラス
    /// </summary>
    public class FileSaver
    {
        /// <summary>
        /// ファイルを保存する
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="directory">初期フォルダ</param>
        /// <param name="defaultName">初期ファイル名</param>
        /// <param name="extension">拡張子</param>
        public static void Save(string title, string directory, string defaultName, string extension)
        {

        }
    }
}
