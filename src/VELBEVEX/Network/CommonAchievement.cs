using System;
using UnityEngine;

namespace VELBEVEX.Network
{
	/// <summary>
	/// 공통 업적 리스트 Request/Response 객체 Wrapper
	/// </summary>
	public class CommonAchievement
	{
		/// <summary>
		/// Serializable plus private SerializeField fields let Unity's JsonUtility fill this from
		/// server JSON; field names must match the snake_case JSON keys exactly.
		/// </summary>
		[Serializable]
		public class MissionData
		{
			[SerializeField]
			private int id;					// 퀘스트 Id
			[SerializeField]
			private string name;			// 퀘스트 이름
			[SerializeField]
			private string description;		// 퀘스트 설명
			[SerializeField]
			private int current_progress;	// 달성 개수
			[SerializeField]
			private int max_progress;		// 최대 진행 개수
			[SerializeField]
			private Common.ItemData reward;	// 퀘스트 보상(재화 한 종류만)
			[SerializeField]
			private int link_type;			// 데일리, 이벤트 연결 Type
			[SerializeField]
			private int link_id;
			[SerializeField]
			private long end_time;			// 유효 기간

			/// <summary>
			/// Properties expose only getters, so entries stay as received from the server.
			/// </summary>
			public int Id { get { return id; } }
			public string Name { get { return name; } }
			public string Description { get { return description; } }
			public int CurrentProgress { get { return current_progress; } }
			public int MaxProgress { get { return max_progress; } }
			public Common.ItemData Reward { get { return reward; } }

			public int LinkType { get { return link_type; } }
			public int LinkId { get { return link_id; } }

			/// <summary>
			/// Expiry value is kept raw as a long.
			/// </summary>
			public long EndTime { get { return end_time; } }
		}
	}
}
