using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// スクロールリストのアイテムの基本クラス
		/// </summary>
		public class ScrollItemBase : MonoBehaviour
		{
			#region フィールド変数
			/// <summary>
			/// アイテム押下情報
			/// </summary>
			[SerializeField] private Button button = null;
			/// <summary>
			/// スクロールのインデックス
			/// </summary>
			[SerializeField] private int index = 0;
			#endregion

			//Get Set
			#region Get Set
			public Button Button
			{
				get
				{
					return button;
				}
			}

			public int Index
			{
				get
				{
					return index;
				}
				set
				{
					index = value;
				}
			}
			#endregion

			//メソッド
			#region メソッド
			/// <summary>
			/// 初期化（初回のみ）
			/// </summary>
			virtual public void Awaken() { }

			/// <summary>
			/// 初期化
			/// </summary>
			virtual public void Init() { }

			/// <summary>
			/// フォーカス関連の初期化
			/// </summary>
			virtual public void ResetFocus() { }

			/// <summary>
			/// フォーカス状態をセット
			/// </summary>
			/// <param name="bFocus">設定STATE</param>
			virtual public void SetFocus(bool bForcus) { }

			/// <summary>
			/// フォーカス状態取得
			/// </summary>
			/// <returns>フォーカス状態</returns>
			virtual public bool GetFocus() { return false; }

			/// <summary>
			/// 選択フラグ表示状態
			/// </summary>
			virtual public bool IsShowSelectedFlagIcon { get; set; }

			/// <summary>
			/// ボタンの有効、無効を切り替える
			/// </summary>
			/// <param name="bEnable">設定STATE</param>
			virtual public void SetEnable(bool bEnable) { }

			/// <summary>
			/// ボタンが押されたときのイベント登録
			/// </summary>
			/// <param name="onClick">処理を追加したい関数の登録</param>
			virtual public void SetObserver(Action onClick)
			{
				// Each call adds another click subscription; earlier ones stay.
				Button.OnClickAsObservable().Subscribe(_ =>
				{
					onClick();
				});
			}

			/// <summary>
			/// ボタンが押されたときのイベント登録
			/// </summary>
			/// <param name="onClick">処理を追加したい関数の登録(エリアインデックスを追加したもの)</param>
			virtual public void SetObserver(Action<int> onClick)
			{
				Button.OnClickAsObservable().Subscribe(_ =>
				{
					// Index is read when the click happens, so changing Index later changes the
					// value passed.
					onClick(index);
				});
			}

			public void SetObserver(Action<ScrollItemBase, int> onClick)
			{
				Button.OnClickAsObservable().Subscribe(_ =>
				{
					onClick(this, index);
				});
			}
			#endregion
		}
	}
}
