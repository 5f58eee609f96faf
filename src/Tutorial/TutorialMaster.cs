using UnityEngine;

namespace Marine.Tutorial
{
	public class TutorialMaster : ScriptableObject
	{
		/// <summary>
		/// Each Scenario's progress field must equal the integer of the ProgressType it serves.
		/// </summary>
		[SerializeField] Scenario[] scenarioList;
		/// <summary>
		/// Asset names passed to the loading model before the tutorial starts.
		/// </summary>
		[SerializeField] string[] initializeAssetNames;
		/// <summary>
		/// シナリオリスト.
		/// </summary>
		/// <value>The tutorial list.</value>
		public Scenario[] TutorialList
		{
			get { return scenarioList; }
			set { scenarioList = value; }
		}

		/// <summary>
		/// 初期化時に読み込むアセット.
		/// </summary>
		/// <value>The loading asset names.</value>
		public string[] InitializeAssetNames
		{
			get { return initializeAssetNames; }
			set { initializeAssetNames = value; }
		}
	}
}
