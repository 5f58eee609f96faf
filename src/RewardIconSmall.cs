/*
 * Small reward icon built on ItemIcon. SetData runs the base Init with the item model, then writes
 * the quantity into the view's count text. The two observer methods attach caller actions to the
 * inherited Button's long-press and click streams.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		public class RewardIconSmall : ItemIcon
		{
			/// <summary>
			/// 報酬小アイコンView
			/// </summary>
			[SerializeField]
			private RewardIconSmallView view = null;

			/// <summary>
			/// 報酬小アイコンPresenterの初期化
			/// </summary>
			/// <param name="model">報酬小アイコンModel</param>
			public void SetData(ItemModel model)
			{
				Init(model);
				// A quantity of 3 shows as ×3.
				view.RewardNum.text = string.Format("×{0}", model.Quantity);
			}

			/// <summary>
			/// 長押し判定のボタンイベント登録
			/// </summary>
			/// <param name="onLongPress">処理を追加したい関数の登録</param>
			virtual public void SetLongPressObserver(Action onLongPress)
			{
				Button.OnLongPressAsObservable(0.5f).Subscribe(_ =>
				{
					onLongPress();
				});
			}

			/// <summary>
			/// ボタンが押されたときのイベント登録
			/// </summary>
			/// <param name="onClick">処理を追加したい関数の登録</param>
			virtual public void SetObserver(Action onClick)
			{
				Button.OnClickAsObservable().Subscribe(_ =>
				{
					onClick();
				});
			}
		}
	}
}
