/*
 * Base data for one step of battle animation playback: an id, the phase it belongs to, and the two
 * fleets as they stood when the step was created. Subclasses pass a fixed BattlePhase to this
 * constructor and add their own fields.
 */
using Marine.Battle.Logic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text;

namespace Marine.Battle.Script
{
	/// <summary>
	/// バトルアニメーション再生スクリプトの基底クラス
	/// </summary>
	[System.Serializable]
	public abstract class BattleAnimationScript
	{
		[SerializeField]
		private int id;
		[SerializeField]
		private BattlePhase battlePhase;
		[SerializeField]
		private List<BattleLogicShipData> playerBattleShipList;
		[SerializeField]
		private List<BattleLogicShipData> enemyBattleShipList;

		public BattleAnimationScript(int id, BattlePhase battlePhase, List<BattleLogicShipData> playerBattleShipList, List<BattleLogicShipData> enemyBattleShipList)
		{
			this.id = id;
			this.battlePhase = battlePhase;

			//リストは参照の共有を防ぐため新規インスタンスを作る
			this.playerBattleShipList = new List<BattleLogicShipData>();
			foreach(BattleLogicShipData data in playerBattleShipList){
				this.playerBattleShipList.Add(new BattleLogicShipData(data));
			}
			this.enemyBattleShipList = new List<BattleLogicShipData>();
			foreach(BattleLogicShipData data in enemyBattleShipList){
				this.enemyBattleShipList.Add(new BattleLogicShipData(data));
			}
		}

		public int Id {
			get => id;
			// Only subclasses can reassign Id after construction.
			protected set => id = value;
		}

		public BattlePhase BattlePhase {
			get => battlePhase;
		}

		public List<BattleLogicShipData> PlayerBattleShipList {
			get { return playerBattleShipList; }
		}

		public List<BattleLogicShipData> EnemyBattleShipList {
			get { return enemyBattleShipList; }
		}

		/// <summary>
		/// 現在の味方艦隊・敵艦隊の船リストを文字列にして出力する
		/// 開発用
		/// </summary>
		/// <returns></returns>
		public override string ToString(){
			// Player ships come first, then enemy ships, each entry followed by a comma, so both
			// sections and the whole string end with a trailing comma.
			StringBuilder sb = new StringBuilder ();

			sb.Append("●自艦隊：");
			foreach (BattleLogicShipData shipData in playerBattleShipList) {
				sb.Append(shipData.ToString()).Append(",");
			}
			sb.Append("●敵艦隊：");
			foreach (BattleLogicShipData shipData in enemyBattleShipList) {
				sb.Append(shipData.ToString()).Append(",");
			}
			return sb.ToString();
		}
	}
}
