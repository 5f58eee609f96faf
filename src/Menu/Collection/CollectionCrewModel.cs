/*
 * Crew master data with two extra values copied from the network response: whether the player owns
 * the crew and the crew's chronology text.
 */
using UnityEngine;
using VELBEVEX.Network;
using static VELBEVEX.Network.CollectionCrewList.ResponseBody.BasicData;
using static VELBEVEX.Network.Common;

namespace Marine.Menu.Collection
{
	/// <summary>
	/// 図鑑表示用クルー
	/// </summary>
	public class CollectionCrewModel:CrewMasterModel
	{
		/// <summary>
		/// 顧客を所持しているかのフラグ
		/// </summary>
		public bool IsPossession { get; private set; }

		/// <summary>
		/// 列伝テキスト
		/// </summary>
		public string Description { get; private set; }

		public CollectionCrewModel(VELBEVEX.Network.CollectionCrewList.ResponseBody.BasicData.CrewMasterData data):base(data)
		{
			// The remaining crew fields come from the base constructor, which receives the same
			// record.
			this.IsPossession = data.IsPossession;
			this.Description = data.Description;
		}

		/// <summary>
		/// テストコンストラクタ
		/// </summary>
		public CollectionCrewModel()
		{
			// Fills fixed values without any network data: the crew is marked as owned and given
			// placeholder text.
			this.IsPossession = true;
			this.Description = "列伝";
		}
	}
}
