/*
 * Holds one level-up preview: the target id, the level after the level-up, the resulting status,
 * and the money and steel it costs. Each constructor copies these values from one API data shape;
 * the int constructor builds demo values and another one merges an existing preview with explicit
 * statuses. Before is not set by the API constructors; callers fill it later through SetBefore.
 */
namespace Marine.Menu.Enhance
{
	using VELBEVEX.Network;
	/// <summary>
	/// レベルアップ時の能力値を保持するモデル
	/// </summary>
	public class EnhanceLevelupStatusModel
	{
		/// <summary>
		/// Demo values grow with the level. For example, level 2 gives Id 1, a StatusModel built
		/// from 200, a money cost of 2000 and a steel cost of 4000.
		/// </summary>
		public EnhanceLevelupStatusModel(int level)
		{
			Id = 1;
			Level = level;
			After = new StatusModel(level * 100);
			NeedCurrency = level * 1000;
			NeedSteel = level * 2000;
		}

		#region API各データからの生成

		/// <summary>
		/// 単体強化モードのレベルアップ確認情報(API)
		/// </summary>
		/// <param name="data"></param>
		public EnhanceLevelupStatusModel(ShipLevelupList.ResponseBody.BasicData.LevelupShipData data)
		{
			Id = data.ShipId;
			Level = data.Level;
			After = new StatusModel(data.Status);
			NeedCurrency = data.NeedCurrency;
			NeedSteel = data.NeedSteel;
		}

		/// <summary>
		/// 改装練習モードのレベルアップ確認情報(API)
		/// </summary>
		/// <param name="data"></param>
		public EnhanceLevelupStatusModel(TutorialShipLevelupList.ResponseBody.BasicData.LevelupShipData data)
		{
			Id = data.ShipId;
			Level = data.Level;
			After = new StatusModel(data.Status);
			NeedCurrency = data.NeedCurrency;
			NeedSteel = data.NeedSteel;
		}

		/// <summary>
		/// 限界強化モードのレベルアップ確認情報(API)
		/// </summary>
		/// <param name="data"></param>
		public EnhanceLevelupStatusModel(ShipLevelupBulkInfo.ResponseBody.BasicData.BulkLevelupShipData data)
		{
			// The bulk data carries no ship id, so Id stays 0 until the caller sets it.
			Level = data.Level;
			After = new StatusModel(data.Status);
			NeedCurrency = data.NeedCurrency;
			NeedSteel = data.NeedSteel;
		}

		/// <summary>
		/// レベルアップ実行時の情報をセットする(API)
		/// </summary>
		/// <param name="data"></param>
		public EnhanceLevelupStatusModel(ShipLevelupPlay.ResponseBody.BasicData.LevelupShipData data)
		{
			Id = data.ShipId;
			Level = data.Level;
			After = new StatusModel(data.Status);
			NeedCurrency = data.NeedCurrency;
			NeedSteel = data.NeedSteel;
		}

		/// <summary>
		/// 改装チュートリアルのレベルアップシミュレーター
		/// </summary>
		/// <param name="data"></param>
		public EnhanceLevelupStatusModel(TutorialShipLevelupList.ResponseBody.BasicData.LevelupSimulationData data)
		{
			Id = data.ShipId;
			Level = data.Level;
			After = new StatusModel(data.Status);
			NeedCurrency = data.NeedCurrency;
			NeedSteel = data.NeedSteel;
		}
		#endregion

		/// <summary>
		/// 既存データと新規に生成したStatusModelを元に合成する
		/// </summary>
		/// <param name="data"></param>
		/// <param name="before"></param>
		/// <param name="after"></param>
		public EnhanceLevelupStatusModel(EnhanceLevelupStatusModel data, StatusModel before, StatusModel after)
		{
			Id = data.Id;
			Level = data.Level;
			Before = before;
			After = after;
			NeedCurrency = data.NeedCurrency;
			NeedSteel = data.NeedSteel;
		}

		/// <summary>
		/// Id has a public setter so the bulk preview can be given its target id after
		/// construction.
		/// </summary>
		public long Id { get; set; }

		public int Level { get; private set; }

		public StatusModel Before { get; private set; }

		public StatusModel After { get; private set; }

		public int NeedCurrency { get; private set; }


		public int NeedSteel { get; private set; }

		/// <summary>
		/// 強化前の艦のステータスをセットする
		/// </summary>
		/// <param name="status"></param>
		public void SetBefore(StatusModel status)
		{
			// The enhance model's onSetBefore callback is where this is expected to be called;
			// views read Before when they draw a selected target.
			Before = status;
		}
	}
}
