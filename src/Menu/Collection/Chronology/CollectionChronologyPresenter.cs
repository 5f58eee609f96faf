using UnityEngine;

namespace Marine.Menu.Collection.Chronology
{
	/// <summary>
	/// 図鑑　列伝
	/// </summary>
	public class CollectionChronologyPresenter : MonoBehaviour
	{
		[SerializeField]
		CollectionChronologyView view = null;

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void OnAwake()
		{
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void OnInitialize(CompletedDelegate completedEvent)
		{
			// Nothing is loaded, so the scene reports completion at once.
			completedEvent();
		}
	}
}
