using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// Parts type micro icon.
	/// </summary>
	public class PartsIconMicro : MonoBehaviour
	{
		/// <summary>
		/// Init and SetData do nothing, so this view is never filled here.
		/// </summary>
		[SerializeField]
		PartsIconMicroView view;
		
		/// 初期化処理
		public void Init(){}

		/// 表示データ設定
		public void SetData(){}
	}
}
