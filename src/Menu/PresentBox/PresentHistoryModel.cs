/*
 * Holds one received present: the item data from the base class plus the receive time and a
 * description.
 */
using VELBEVEX.Network;
using VELBEVEX.Text;

namespace Marine.Menu.PresentBox
{
	/// <summary>
	/// プレゼント受け取り履歴のモデルクラス
	/// </summary>
	public class PresentHistoryModel : ItemModel
	{
		public PresentHistoryModel()
		{
			// The parameterless constructor fills fixed values and numbers each description from a
			// static counter that all instances share.
			debugId += 1;
			// デバッグ用の設定
			ReceivedTime = 100000;
			PresentDescription = "ぷれぜんと説明" + debugId;
		}

		public PresentHistoryModel(VELBEVEX.Network.PresentHistory.ResponseBody.BasicData.HistoryData data) : base(data)
		{
			ReceivedTime = data.ReceivedTime;
			PresentDescription = data.Description;
		}

		// 受けとった段階での時間
		public long ReceivedTime {get; private set;}
		// プレゼント情報
		public string PresentDescription {get; private set;}

		// mockとidが被らないように
		private static int debugId = 0;
	}
}
