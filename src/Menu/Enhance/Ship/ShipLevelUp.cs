/*
 * Presents the ship level-up list. It builds the list from the model's AfterSingleList, orders it,
 * fills a scroll view with icon buttons and tracks one selected ship by its id and button. The
 * base class reads the selection through the GetTarget overrides, which return 0 or null while
 * nothing is selected. CreateItemList sets up the selection. UpdateListButton and UnSelectTarget
 * then refresh or drop the selected button. SetTextEffect marks ships that are on expedition or at
 * their level cap.
 */
using System;
using System.Linq;
using UnityEngine;
using VELBEVEX.Text;

namespace Marine.Menu.Enhance.Ship
{
	/// <summary>インスタンスが表示する処理の管理、レベルアップ画面</summary>
	public class ShipLevelUp : EnhanceLevelUpBase
	{
		#region SerializeField
		/// <summary>リストアイテム</summary>
		[SerializeField]
		private ShipIconMiddle itemPrafab;
	
		/// <summary>合成後：対象スキルのミニアイコン</summary>
		[SerializeField]
		private ShipIconMini miniIconPrefab;
		#endregion

		/// <summary>表示する船のModel情報</summary>
		private ShipModel[] shipModelList;

		/// <summary>選択している船</summary>
		private long selectedId = 0;

		/// <summary>選択されているボタン</summary>
		private ShipIconMiddle selectedButton = null;
		#region プロパティ

		public override EnhanceType MyEnhanceType{get{ return EnhanceType.ShipLevelUp;}}

		/// <summary>表示しているアイテム情報</summary>
		ScrollAssistant<ShipIconMiddle> scroll = new ScrollAssistant<ShipIconMiddle>();

		/// <summary>選択している船のModel情報</summary>
		private ShipModel selectedModel{ get{ return this.selectedId != 0 ? SingletonClass<GameModel>.Instance.ShipModelList[this.selectedId] : null;}}
		#endregion

		#region UniTaskシーケンス
		/// <summary>選択している</summary>
		protected override bool IsSelected(){return this.selectedModel != null;}

		/// <summary>対象のIdを取得</summary>
		protected override long GetTargetId()
		{
			// Each getter below checks IsSelected first, so a selectedId of 0 gives 0 or null
			// without touching GameModel's ship list.
			if(!IsSelected())return 0;
			return this.selectedModel.Id;
		}

		/// <summary>対象のレベルを取得</summary>
		protected override int GetTargetLevel()
		{
			if(!IsSelected())return 0;
			return this.selectedModel.Level;
		}

		/// <summary>対象のレベルキャップを取得</summary>
		protected override int GetTargetCapLevel()
		{
			if(!IsSelected())return 0;
			return this.selectedModel.GetCapLevel();
		}

		/// <summary>対象の成長限界を取得</summary>
		protected override int GetTargetMaxLevel()
		{
			if(!IsSelected())return 0;
			return this.selectedModel.GetMaxLevel();
		}

		/// <summary>対称の名前・レアを取得</summary>
		protected override string GetTargetName()
		{
			if(!IsSelected())return null;
			return this.selectedModel.Name;
		}

		/// <summary>対称の所属を取得</summary>
		protected override string GetTargetBelong()
		{
			if(!IsSelected())return null;
			return this.selectedModel.GetBelongName();
		}

		/// <summary>対象のアイコン(GameObject)を取得</summary>
		protected override GameObject GetTargetMiniIcon()
		{
			if(!IsSelected())return null;
			// Each call instantiates a new mini icon from the prefab and hands its GameObject to
			// the caller.
			var icon = UnityEngine.Object.Instantiate<ShipIconMini>(this.miniIconPrefab);
			icon.Init(this.selectedModel);
			return icon.gameObject;
		}

		/// <summary>対象は遠征中かどうか</summary>
		protected override bool IsExpedition(){return selectedModel.IsFleetExpedition();}

		/// <summary>リストに表示するアイテムを作成</summary>
		protected override void CreateItemList(ListFilterData data,System.Action onSelect)
		{
			// Selection is reset before rebuilding, and onSelect runs at once so the view shows no
			// selection even when the new list is empty.
			this.selectedId = 0;
			this.selectedButton = null;

			onSelect(); // フィルタを変えたりすると選択状態が外れるので実行しておく

			this.shipModelList = this.GetShipModelList(data);
			var count = this.shipModelList.Length;
			View.SetNoneText(count == 0);
			View.Common.DispHeader(count > 0);
			this.scroll.Init(View.Scroll,this.itemPrafab,true);
			this.scroll.Load(count,(item,index)=>
			{
				var model = this.shipModelList[index];
				item.Init(model,IconMiddleBase.DetailButtonMode.LongPress);
				item.SetFilterData(data);
				item.SetOnDetailClose(()=>{View.SetTargetNameBelong(GetTargetName(),GetTargetBelong(),IsSelected());});
				// 初期値(一番上)の船を選択
				if(index == 0)
				{
					// Index 0 selects itself, so after a rebuild the top ship is the target; this
					// is the re-edit ship if GetShipModelList moved one to the front.
					this.selectedId = model.Id;
					this.selectedButton = item;
					item.SetFocus(true);
					onSelect();
				}
				SetTextEffect(item,model);

				item.SetObserver(()=>
				{
					// The observer re-reads the model from shipModelList by index when it fires,
					// so the tap resolves against the current array.
					model = this.shipModelList[index];
					// Tapping the ship already selected does nothing. Tapping another ship
					// unfocuses the old button, stores the new id and button, focuses it and
					// notifies onSelect.
					if(this.selectedButton == null || model.Id != this.selectedId)
					{
						if(this.selectedButton != null)
						{
							this.selectedButton.SetFocus(false);
						}
						this.selectedId = model.Id;
						this.selectedButton = item;
						item.SetFocus(true);

						// フレーム表示の設定
						onSelect();
					}
				});
			});
		}

		/// <summary>リストボタンの更新</summary>
		protected override void UpdateListButton()
		{
			if(this.selectedModel == null || this.selectedButton == null)return;
			this.selectedButton.UpdateLevel(this.selectedModel.Level);
			this.selectedButton.SetFocus(true);

			// 面倒なのですべてのレベルアップ出来ないアイテムは非表示にしておく
			this.selectedButton.gameObject.SetActive(!this.selectedModel.IsLevelMax());

			SetTextEffect(this.selectedButton,this.selectedModel);
		}

		/// <summary>選択を解除</summary>
		protected override void UnSelectTarget()
		{
			if (this.selectedButton != null)
			{
				// The index of selectedId in shipModelList is removed from the scroll. If no ship
				// matches, nothing is removed, but the selection is still cleared.
				for (var id = 0; id < this.shipModelList.Length; id++)
				{
					if (this.shipModelList[id].Id == this.selectedId)
					{
						this.scroll.RemoveAt(id);
						break;
					}
				}
				this.selectedButton = null;
				this.selectedId = 0;
			}
		}
		#endregion



		/// <summary>表示する船のModel情報を取得</summary>
		private ShipModel[] GetShipModelList(ListFilterData data)
		{
			var shipList = new ShipModel[Model.AfterSingleList.Count];

			int i = 0;
			foreach(var pair in Model.AfterSingleList)
			{
				shipList[i++] = SingletonClass<GameModel>.Instance.ShipModelList[pair.Key];
			}

			// Before the tutorial ends, the list keeps AfterSingleList order with no sorting or
			// reordering.
			if(!GameManager.IsTutorialEnd){
				return shipList;
			}

			// ソート
			SortFilterShip sortFilter = new SortFilterShip();
			shipList = sortFilter.Do(shipList,data,SortingBelongType.Ascending);

			// レベルキャップ差分共通処理
			var enableLevelupShipList = shipList.Where(x => ! x.IsLevelCap()).ToArray();
			var disableLevelupShipList = shipList.Where(x => x.IsLevelCap() == true ).ToArray();
			shipList = enableLevelupShipList.Concat(disableLevelupShipList).ToArray();

			// 遠征中共通処理
			enableLevelupShipList = shipList.Where(x => ! x.IsFleetExpedition()).ToArray();
			disableLevelupShipList = shipList.Where(x => x.IsFleetExpedition() == true ).ToArray();
			shipList = enableLevelupShipList.Concat(disableLevelupShipList).ToArray();

			// もう一度やるか機能で指定された船がいたら埋め込む(キャラクター詳細用)
			long editShipId = SingletonClass<EnhanceModel>.Instance.GetAndClearSetShipEditId();
			// An id of 0 means no ship was requested. A found ship moves to index 0, so
			// CreateItemList selects it automatically.
			if(editShipId != 0)
			{
				// 削除したかった船を探す
				var removeSetShip = shipList.FirstOrDefault(x => x.Id == editShipId);
				if(removeSetShip != null)
				{
					// 削除したかった船を一度リストから外す(複製処理のようなことをしないため)
					shipList = shipList.Where(x => x.Id != removeSetShip.Id).ToArray();
					// 外したものをリスト先頭に挿入
					var newShipList = shipList.ToList();
					newShipList.Insert(0,removeSetShip);
					shipList = newShipList.ToArray();
				}
			}

			return shipList;
		}
		/// <summary>テキストエフェクト表示(遠征中、レベルキャップ)</summary>
		public void SetTextEffect(ShipIconMiddle button,ShipModel model)
		{
			// The disable panel is switched on first and switched off only for a ship that is
			// neither on expedition nor capped. The expedition text wins when both apply.
			button.SetDisablePanel(true);
			if(model.IsFleetExpedition())
			{
				button.SetTextEffect(true,VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.NowExpedition),IconMiddleBase.TextEffectType.Negative);
			}
			else if(model.IsLevelCap())
			{
				button.SetTextEffect(true,VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.LevelCap),IconMiddleBase.TextEffectType.Negative);
			}
			else
			{
				button.SetTextEffect(false,(string)null,IconMiddleBase.TextEffectType.Positive);
				button.SetDisablePanel(false);
			}
		}	
	}
}
