/*
 * Holds nine ship stats plus a derived Capability score and offers arithmetic on them. Stats can
 * be built from a nine-element array, copied from another model, zeroed, or filled from a single
 * seed value. ToArray and the array constructor share one index order: Hp, FirePower, Torpedo,
 * Armor, Speed, Accuracy, AntiAircraft, AntiSubmarine, Scout. Wherever Capability is computed from
 * the stats, it counts Hp at one third weight plus the other eight stats. The + and - operators
 * instead combine Capability field by field, like every other stat.
 */
using static VELBEVEX.Network.Common;

namespace Marine {
	/// <summary>
	/// ステータスのプロパティ
	/// </summary>
	public class StatusModel {

		/// <summary>
		/// プロパティの数
		/// </summary>
		private const int Length = 9;

		// Represents a debug ID.
		private int debugId;

		// Represents the StatusModel class constructor.
		public StatusModel(int param) {
			// debugId is a per-instance field starting at 0, so it is 1 here and each stat is
			// param plus a fixed multiple of 10: with param 5, Hp is 15, FirePower 25, and so on
			// up to Accuracy 95.
			this.debugId ++;
			this.Hp = param + 10 * this.debugId;
			this.FirePower = param + 20 * this.debugId;
			this.Armor = param + 30 * this.debugId;
			this.Torpedo = param + 40 * this.debugId;
			this.AntiAircraft = param + 50 * this.debugId;
			this.AntiSubmarine = param + 60 * this.debugId;
			this.Speed = param + 70 * this.debugId;
			this.Scout = param + 80 * this.debugId;
			this.Accuracy = param + 90 * this.debugId;

			// Capability here is param * 9 and is not derived from the stats set above; param 5
			// gives 45.
			this.Capability = param * 9;
		}

		// Represents the StatusModel class constructor.
		public StatusModel() {
			this.ClearZero();
		}

		// Represents the StatusModel class constructor.
		public StatusModel(int[] status) {
			// A null array yields all zeros; a non-null array needs at least nine elements, or the
			// indexing below throws.
			if (status == null) {
				this.ClearZero();
				return;
			}

			this.Hp = status[0];
			this.FirePower = status[1];
			this.Torpedo = status[2];
			this.Armor = status[3];
			this.Speed = status[4];
			this.Accuracy = status[5];
			this.AntiAircraft = status[6];
			this.AntiSubmarine = status[7];
			this.Scout = status[8];

			this.Capability = 0;
			// Integer division drops the remainder: Hp 300 with the other eight stats at 10 gives
			// 100 + 80 = 180, and Hp 2 adds nothing.
			this.Capability += this.Hp / 3;
			this.Capability += this.FirePower;
			this.Capability += this.Torpedo;
			this.Capability += this.Armor;
			this.Capability += this.Speed;
			this.Capability += this.Accuracy;
			this.Capability += this.AntiAircraft;
			this.Capability += this.AntiSubmarine;
			this.Capability += this.Scout;
		}

		// Represents the StatusModel class constructor.
		public StatusModel(StatusModel param) {
			this.Hp = param.Hp;
			this.FirePower = param.FirePower;
			this.Armor = param.Armor;
			this.Torpedo = param.Torpedo;
			this.AntiAircraft = param.AntiAircraft;
			this.AntiSubmarine = param.AntiSubmarine;
			this.Speed = param.Speed;
			this.Scout = param.Scout;
			this.Accuracy = param.Accuracy;
			this.Capability = param.Capability;
		}

		/// <summary>
		/// Hp
		/// </summary>
		public int Hp { get; private set; }

		/// <summary>
		/// 火力
		/// </summary>
		public int FirePower { get; private set; }

		/// <summary>
		/// 雷撃
		/// </summary>
		public int Torpedo { get; private set; }

		/// <summary>
		/// 装甲
		/// </summary>
		public int Armor { get; private set; }

		/// <summary>
		/// 速力
		/// </summary>
		public int Speed { get; private set; }

		/// <summary>
		/// 命中
		/// </summary>
		public int Accuracy { get; private set; }

		/// <summary>
		/// 対空
		/// </summary>
		public int AntiAircraft { get; private set; }

		/// <summary>
		/// 対潜
		/// </summary>
		public int AntiSubmarine { get; private set; }

		/// <summary>
		/// 索敵
		/// </summary>
		public int Scout { get; private set; }

		/// <summary>
		/// 艦船能力値
		/// </summary>
		public int Capability { get; private set; }

		/// <summary>
		/// 全ステータスを0に初期化する
		/// </summary>
		public void ClearZero() {
			this.Hp = 0;
			this.FirePower = 0;
			this.Armor = 0;
			this.Torpedo = 0;
			this.AntiAircraft = 0;
			this.AntiSubmarine = 0;
			this.Speed = 0;
			this.Scout = 0;
			this.Accuracy = 0;
			this.Capability = 0;
		}

		/// <summary>
		/// 配列版
		/// </summary>
		public int[] ToArray() {
			// Length is 9, one slot per stat; Capability is not part of the array.
			var array = new int[Length];
			array[0] = this.Hp;
			array[1] = this.FirePower;
			array[2] = this.Torpedo;
			array[3] = this.Armor;
			array[4] = this.Speed;
			array[5] = this.Accuracy;
			array[6] = this.AntiAircraft;
			array[7] = this.AntiSubmarine;
			array[8] = this.Scout;

			return array;
		}

		/// <summary>
		/// 和
		/// </summary>
		public static StatusModel operator +(StatusModel s1, StatusModel s2) {
			// Starts from a zeroed model and sums every field, Capability included, so the
			// result's Capability is not recomputed from the summed stats.
			StatusModel ret = new StatusModel();
			ret.Hp = s1.Hp + s2.Hp;
			ret.FirePower = s1.FirePower + s2.FirePower;
			ret.Armor = s1.Armor + s2.Armor;
			ret.Torpedo = s1.Torpedo + s2.Torpedo;
			ret.AntiAircraft = s1.AntiAircraft + s2.AntiAircraft;
			ret.AntiSubmarine = s1.AntiSubmarine + s2.AntiSubmarine;
			ret.Speed = s1.Speed + s2.Speed;
			ret.Scout = s1.Scout + s2.Scout;
			ret.Accuracy = s1.Accuracy + s2.Accuracy;
			ret.Capability = s1.Capability + s2.Capability;
			return ret;
		}

		/// <summary>
		/// 差
		/// </summary>
		public static StatusModel operator -(StatusModel s1, StatusModel s2) {
			StatusModel ret = new StatusModel();
			ret.Hp = s1.Hp - s2.Hp;
			ret.FirePower = s1.FirePower - s2.FirePower;
			ret.Armor = s1.Armor - s2.Armor;
			ret.Torpedo = s1.Torpedo - s2.Torpedo;
			ret.AntiAircraft = s1.AntiAircraft - s2.AntiAircraft;
			ret.AntiSubmarine = s1.AntiSubmarine - s2.AntiSubmarine;
			ret.Speed = s1.Speed - s2.Speed;
			ret.Scout = s1.Scout - s2.Scout;
			ret.Accuracy = s1.Accuracy - s2.Accuracy;
			ret.Capability = s1.Capability - s2.Capability;
			return ret;
		}

		/// <summary>
		/// 艦船のステータスを加味して、加算する
		/// </summary>
		/// <param name="ship">艦船のステータス</param>
		/// <param name="model">艦船のステータスモデル</param>
		public void AddShipCapability(StatusModel ship, StatusModel model) {
			// Each of model's stats is added only where the ship's matching stat is non-zero; a
			// ship with Torpedo 0 leaves this Torpedo unchanged, whatever model.Torpedo is.
			if (ship.Hp != 0) {
				this.Hp += model.Hp;
			}
			if (ship.FirePower != 0) {
				this.FirePower += model.FirePower;
			}
			if (ship.Armor != 0) {
				this.Armor += model.Armor;
			}
			if (ship.Torpedo != 0) {
				this.Torpedo += model.Torpedo;
			}
			if (ship.AntiAircraft != 0) {
				this.AntiAircraft += model.AntiAircraft;
			}
			if (ship.AntiSubmarine != 0) {
				this.AntiSubmarine += model.AntiSubmarine;
			}
			if (ship.Speed != 0) {
				this.Speed += model.Speed;
			}
			if (ship.Scout != 0) {
				this.Scout += model.Scout;
			}
			if (ship.Accuracy != 0) {
				this.Accuracy += model.Accuracy;
			}

			// Capability is then recomputed from the updated stats with the same one-third Hp
			// weight as the array constructor, replacing any previous value.
			this.Capability = this.Hp / 3 +
			this.FirePower +
			this.Armor +
			this.Torpedo +
			this.AntiAircraft +
			this.AntiSubmarine +
			this.Speed +
			this.Scout +
			this.Accuracy;
		}

		/// <summary>
		/// グラフの最大値を計算する
		/// </summary>
		/// <returns>グラフの最大値</returns>
		public int GetGraphMax() {
			// The maximum is taken over Hp / 3, FirePower, Torpedo, Armor, Speed and Accuracy
			// only; AntiAircraft, AntiSubmarine and Scout are not compared. With Hp 300 and
			// FirePower 80, max starts at 100 and stays there unless another compared stat exceeds
			// it.
			int max = this.Hp / 3;
			if (this.FirePower > max) {
				max = this.FirePower;
			}
			if (this.Torpedo > max) {
				max = this.Torpedo;
			}
			if (this.Armor > max) {
				max = this.Armor;
			}
			if (this.Speed > max) {
				max = this.Speed;
			}
			if (this.Accuracy > max) {
				max = this.Accuracy;
			}
			return max;
		}
	}
}
