using static VELBEVEX.Network.Common;
using static VELBEVEX.Network.CommonVip;

namespace Marine
{
	/// <summary>
	/// 各コンテンツ開放モデル。
	/// </summary>
	public class ContentsLockModel
	{
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public ContentsLockModel()
		{
		}

		/// <summary>
		/// 各コンテンツ開放データでこのクラスを作成するコンストラクタ。
		/// </summary>
		/// <param name="data">各コンテンツ開放データ。</param>
		public ContentsLockModel(ContentsLockData data)
		{
			// Each value is the level still needed, and 0 means unlocked. The parameterless
			// constructor leaves every level at 0, so everything counts as unlocked.
			ShipOverlimitLevel = data.ShipOverlimitLevel;
			ShipEvolutionLevel = data.ShipEvolutionLevel;
			PvpLevel = data.PvpLevel;
			GuildLevel = data.GuildLevel;
		}

		/// <summary>
		/// 艦船レベルキャップ解除開放レベル。
		/// </summary>
		public int ShipOverlimitLevel { get; private set; }

		/// <summary>
		/// 艦船進化開放レベル。。
		/// </summary>
		public int ShipEvolutionLevel { get; private set; }

		/// <summary>
		/// PvP開放レベル。
		/// </summary>
		public int PvpLevel { get; private set; }

		/// <summary>
		/// ギルド開放レベル。
		/// </summary>
		public int GuildLevel { get; private set; }

		/// <summary>
		/// 艦船レベルキャップ開放可能かどうか。
		/// </summary>
		public bool IsUnlockShipOverlimit { get { return 0 == ShipOverlimitLevel; } }

		/// <summary>
		/// 艦船進化可能かどうか。
		/// </summary>
		public bool IsUnlockShipEvolution { get { return 0 == ShipEvolutionLevel; } }

		/// <summary>
		/// PvP可能かどうか。
		/// </summary>
		public bool IsUnlockPvp { get { return 0 == PvpLevel; } }

        /// <summary>
        /// ギルド可能かどうか。
        /// </summary>
        public bool IsUnlockGuild { get { return 0 == GuildLevel; } }

        /// <summary>
        /// 艦船レベルキャップ解除開放レベルを使用可能にする。
        /// </summary>
        public void SetShipOverlimitAvailable()
        {
			// Unlocking means setting the level to 0, because each IsUnlock property compares with
			// 0.
			ShipOverlimitLevel = 0;
        }

        /// <summary>
        /// 艦船進化コンテンツを使用可能にする。
        /// </summary>
        public void SetShipEvolutionAvailable()
        {
			ShipEvolutionLevel = 0;
        }

        /// <summary>
        /// PvPコンテンツを使用可能にする。
        /// </summary>
        public void SetPvpAvailable()
        {
			PvpLevel = 0;
        }
    }
}
