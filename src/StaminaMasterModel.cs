/*
 * Holds the recovery seconds and ingot cost for one stamina entry, copied from StaminaData or
 * filled with fixed values by the parameterless constructor.
 */
using static VELBEVEX.Network.Common.MasterData;

namespace Marine {
	/// <summary>
	/// スタミナ回復アイテムのデータを管理するクラス
	/// </summary>
	public class StaminaMasterModel{

		public StaminaMasterModel() {
			// debugId is static, so successive parameterless instances get Ids 1, 2, 3 and so on.
			debugId ++;
			this.Id = debugId;
			this.RecoverySeconds = 3;
			this.RecoveryIngot = 50;

		}

		public StaminaMasterModel(StaminaData data) {
			this.Id = data.Id;
			this.RecoverySeconds = data.RecoverySeconds;
			this.RecoveryIngot = data.RecoveryIngot;
		}


		/// <summary>
		/// スタミナデータのId
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// 回復に必要な秒数
		/// </summary>
		public long RecoverySeconds { get; private set; }

		/// <summary>
		/// 回復に必要なインゴットの量
		/// </summary>
		public int RecoveryIngot { get; private set; }

		private static int debugId = 0;
	}
}
