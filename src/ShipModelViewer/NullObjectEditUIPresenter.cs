using UnityEngine;
using UniRx;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 座標編集UI.
	/// </summary>
	public class NullObjectEditUIPresenter : MonoBehaviour
	{
		[SerializeField]
		private NullObjectEditUIView view;

		/// <summary>
		/// ボタンにストリームを取得する.
		/// </summary>
		/// <returns></returns>
		public System.IObservable<Unit> OnClickButtonAsObservable()
		{
			return view.Button.OnClickAsObservable();
		}

		/// <summary>
		/// ボタンを動かせるかどうか設定する.
		/// </summary>
		/// <param name="grayout"></param>
		public void SetButtonActive(bool grayout)
		{
			view.Button.interactable = grayout;
		}

		/// <summary>
		/// The button starts out disabled.
		/// </summary>
		public void Initialize()
		{
			// とりあえず動かせないように設定しておく.
			SetButtonActive(false);
		}
	}
}
