using UnityEngine;

namespace Marine.ShipModelViewer
{
    /// <summary>
    /// ファイルを開くExplorerを呼び出すためのクラス
    /// </summary>
    public class FileOpener
    {
        /// <summary>
        /// ファイルを開く
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="directory">初期フォルダ</param>
        /// <param name="filters">フィルター</param>
        /// <returns>オブジェクト</returns>
        public static UnityEngine.Object Open(string title, string directory, string[] filters)
        {
            UnityEngine.Object result = null;
            return result;
        }
    }
}
