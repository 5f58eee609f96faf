using Marine.Menu.Factory;
using static VELBEVEX.Network.Common;

namespace Marine
{
	/// <summary>
	/// 艦艇生産 建造完了日時管理。
	/// </summary>
    public class FactoryCompleteTimeKeeper : CompleteTimeKeeper
	{
        /// <summary>
        /// 艦艇生産データでこのクラスを作成するコンストラクタ。
        /// </summary>
        /// <param name="data">艦艇生産データ。</param>
        public FactoryCompleteTimeKeeper(CompleteTimeInfoData.FactoryShipData data)
            : base(data.CompleteTime)
        {
            Id = data.Id;
            // Ship and parts data carry the state as an int. The cast assumes those values match
            // FactoryState.
            State = (FactoryState)data.State;
        }

        /// <summary>
        /// 装備生産データでこのクラスを作成するコンストラクタ。
        /// </summary>
        /// <param name="data">装備生産データ。</param>
        public FactoryCompleteTimeKeeper(CompleteTimeInfoData.FactoryPartsData data)
            : base(data.CompleteTime)
		{
			Id = data.Id;
			State = (FactoryState)data.State;
		}

        /// <summary>
        /// 製造ドックのモデルデータでこのクラスを作成するコンストラクタ。
        /// </summary>
        /// <param name="data">製造ドックのモデルデータ。</param>
        public FactoryCompleteTimeKeeper(FactoryDockModel data)
            : base(data.CompleteTime)
        {
            // Id is set here because UpdateData never touches it. UpdateData then sets State and
            // re-applies the model's complete time.
            Id = data.Id;
            UpdateData(data);
        }

        /// <summary>
        /// 製造ドックのID。
        /// </summary>
		public int Id { get; private set; }

        /// <summary>
        /// 製造ドックの状態。
        /// </summary>
        public FactoryState State { get; private set; }

        /// <summary>
        /// 完了日時が過去である。
        /// </summary>
		public override bool IsCompleted
		{
			// A past completion time is not enough on its own. Only Complete or Working docks
			// report completed, so an idle dock with an old time never does.
			get { return base.IsCompleted && IsExist; }
		}

        /// <summary>
        /// 艦艇の建造が存在する。
        /// </summary>
        private bool IsExist { get { return State == FactoryState.Complete || State == FactoryState.Working; } }

		/// <summary>
		/// 製造ドックのデータを更新する。
		/// </summary>
		/// <param name="model">製造ドックのデータ。</param>
		public void UpdateData(FactoryDockModel model)
		{
			State = model.State;
			UpdateCompleteTime(model.CompleteTime);
		}
	}
}
