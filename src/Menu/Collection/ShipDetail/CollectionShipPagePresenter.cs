/*
 * Coordinates the ship detail page. Init stores the ship, resets both views, fills them and
 * rebuilds the skill list, putting the flagship skill first when there is one. The isMax flag is
 * shared by Init and by the status toggle wired in Start. The same value goes to both views, so
 * the left and right pages always show the same state. The remaining public methods pass graph,
 * tab and animation calls on to the right view.
 */
namespace Marine.Menu.Collection.ShipDetail
{
	using System;
	using VELBEVEX.Text;
	using UniRx;
	using UnityEngine;

	/// <summary>
	/// コレクションメニューの艦船詳細のページを管理するクラス
	/// </summary>
	public class CollectionShipPagePresenter : MonoBehaviour 
	{
		[SerializeField]
		private CollectionShipLeftPageView leftView;
		[SerializeField]
		private CollectionShipRightPageView rightView;
		[SerializeField]
		private CollectionShipSkillIcon skillPrefab;

		// Maxステータスで表示中かどうか
		private bool isMax;

		// 現在表示しているモデル
		private CollectionShipModel currentModel;

		// ボタンイベント解除用変数
		private IDisposable modelButtonDispose;

		private ScrollAssistant<CollectionShipSkillIcon> scroll = new ScrollAssistant<CollectionShipSkillIcon>();

		/// <summary>
		/// Reports the right view's selected tab index; assignments are ignored.
		/// </summary>
		public int TabIndex
		{
			get
			{
				return this.rightView.SelectButton;
			}

			set
			{
			}
		}

		/// <summary>
		/// Maxステータス表示中かを判定する
		/// </summary>
		public bool IsMax
		{
			get
			{
				return this.isMax;
			}
		}

		/// <summary>
		/// ページを初期化する
		/// </summary>
		public void Init(CollectionShipModel model, bool isMax = false)
		{
			// 保存
			this.currentModel = model;

			// 詳細ページの子UIを初期化
			this.leftView.OnInitialize();
			this.rightView.OnInitialize();

			// A null model only resets the views and selects the first tab; isMax and the skill
			// list keep what they held before.
			if (model != null)
			{
				// 表示情報をセットするためにモデルを渡す
				this.isMax = isMax;

				this.leftView.SetData(model);
				this.leftView.SwitchStatus(model, this.isMax);
				this.rightView.SetStatus(model);
				this.rightView.SwitchStatus(model, this.isMax);

				// スキルを追加
				var skillCount = model.SkillList.Length;
				// Example: with three normal skills and a flagship skill there are four rows. Row
				// 0 shows the flagship skill and row i uses SkillList[i - 1]; without a flagship,
				// row i uses SkillList[i].
				var flagShipSkillCount = (model.FlagshipSkill.IsEmpty) ? 0 : 1;
				this.scroll.Clear();
				this.scroll.Init(this.rightView.SkillScroll, this.skillPrefab);
				this.scroll.Add(skillCount + flagShipSkillCount);

				// 各スキルのデータをセット
				for (var i = 0; i < this.scroll.Items.Count; i++)
				{
					var item = this.scroll.Items[i];
					var index = i - flagShipSkillCount;

					if (!model.FlagshipSkill.IsEmpty && i == 0)
					{
						item.Init(model.FlagshipSkill, true);
					}
					else
					{
						item.Init(model.SkillList[index], false);
					}
				}
			}
		}

		public void SetShipModelButton(Action callback)
		{
			// Disposing the previous subscription keeps only the newest callback attached to the
			// model button.
			if (this.modelButtonDispose != null)
			{
				this.modelButtonDispose.Dispose();
			}

			this.modelButtonDispose = this.leftView.ModelButton
				.OnClickAsObservableWithTime()
				.Subscribe(c => callback());
		}

		/// <summary>
		/// グラフの表示を切り替える
		/// </summary>
		public void ShowGraph(bool isShow)
		{
			this.rightView.ShowGraph(isShow);
		}

		/// <summary>
		/// タブを切り替える
		/// </summary>
		public void InvokeTabButton(int index)
		{
			this.rightView.InvokeTabButton(index);
		}

		void Start()
		{
			// 入れ替えボタン
			this.leftView.ChangeStatusButton.OnClickAsObservableWithTime(0.1f).Subscribe(c =>
			{
				if (this.currentModel != null)
				{
					this.isMax = !this.isMax;
					this.leftView.SwitchStatus(this.currentModel, this.isMax);
					this.rightView.SwitchStatus(this.currentModel, this.isMax);
				}
			});
		}

		/// <summary>
		/// グラフ演出開始
		/// </summary>
		public void StartAnimation()
		{
			this.rightView.StartAnimation();
		}

		/// <summary>
		/// グラフ演出停止
		/// </summary>
		public void EndAnimation()
		{
			this.rightView.EndAnimation();
		}
	}
}
