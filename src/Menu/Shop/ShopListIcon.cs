using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Shop
{

	/// <summary>
	/// ショップ一つ一つのオブジェクトを管理するクラス
	/// </summary>
	public class ShopListIcon : MonoBehaviour
	{
		/// <summary>
		/// 表示切り替えを管理するビュー
		/// </summary>
		[SerializeField]
		private ShopListIconView view = default;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="info">ショップリストが管理している情報</param>
		public void Init(ShopModel.ShopInfo info)
		{
			// Name and new mark are set first, so the entry shows text before the icon finishes
			// loading.
			view.SetData(info);

			// The load subscription is tied to this GameObject, so destroying the icon stops the
			// callback.
			SingletonClass<ShopModel>.Instance.LoadShopIcon(info.Id, gameObject,
			sp =>
			{
				// Guards against the view having been destroyed before the sprite arrives.
				if (view != null)
				{
					view.Icon.sprite = sp;
				}
			});
		}

		/// <summary>
		/// 表示を更新する
		/// </summary>
		/// <param name="info"></param>
		public void Refresh(ShopModel.ShopInfo info)
		{
			view.SetData(info);
		}

		/// <summary>
		/// ボタンを押した時のインベントを登録
		/// </summary> 
		/// <param name="callback">登録</param>
		public void SetObserver(Action callback)
		{
			// Clicks within 0.5 seconds of the last one are ignored to avoid double opens; each
			// call adds another subscription.
			view.Button.OnClickAsObservableWithTime(0.5f)
			.Subscribe(x => 
			{
				callback?.Invoke();
			});
		}
	}

}
