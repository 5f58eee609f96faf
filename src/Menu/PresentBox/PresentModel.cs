/*
 * Holds one pending present: the item data from the base class plus an id, a deadline and a
 * description.
 */
using VELBEVEX.Network;
using VELBEVEX.Text;

namespace Marine.Menu.PresentBox
{
	/// <summary>
	/// プレゼントのモデルクラス
	/// </summary>
	public class PresentModel : ItemModel
	{
		public PresentModel()
		{
			// デバッグ用の設定
			debugId+= 1;
			// Offline instances get ids 1, 2, 3 and so on from a static counter that every
			// instance shares.
			PresentId = debugId;
			GetLimitTime = 100000;
			PresentDescription = "ぷれぜんと説明" + debugId;
		}

		public PresentModel(VELBEVEX.Network.Present.ResponseBody.BasicData.PresentData data) : base(data)
		{
			PresentId = data.PresentId;
			GetLimitTime = data.LimitTime;
			PresentDescription = data.Description;
		}

		public long PresentId {get; private set;}
		public long GetLimitTime {get; private set;}
		public string PresentDescription {get; private set;}
		/// <summary>
		/// A limit time of zero means the present has no deadline.
		/// </summary>
		public bool IsLimitTimeNone { get { return (GetLimitTime == 0); } }

		// プレゼント話ごとのmockを作るときid値が被らないように
		// このクラスにしか使わないので、とりあえずクラス内変数で
		private static int debugId = 0;
	}
}
