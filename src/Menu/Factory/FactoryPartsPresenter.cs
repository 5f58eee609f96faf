/*
 * Drives the parts page of the factory. It lists the parts blueprints the player holds, keeps one
 * entry selected, shows that entry's product, materials, stats and build time, and starts
 * production through FactoryModelManager. Each CreateScrollItem call has UpdatePartsList rebuild
 * both partsModelList and the blueprints map. The selected index into partsModelList is what
 * GetBlueprintData, the popups and production all read. Scroll item setup and clicks record the
 * chosen model and button, then call UpdateDisp. DoFactory and DoFactoryReady react to server
 * result codes by reloading data and redrawing, or by leaving the menu.
 */
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Text;
using VELBEVEX.Network;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;

namespace Marine.Menu.Factory
{
	public class FactoryPartsPresenter : FactoryBasePresenter
	{
		protected override string DockSceneName{ get{ return "FactoryDockParts"; } }

		[SerializeField]
		private PartsIconMiddle buttonPrefab;
		/// <summary>
		/// Focused scroll button. It is cleared on each rebuild and unfocused when another item is
		/// clicked.
		/// </summary>
		private PartsIconMiddle selectedButton;

		/// <summary>
		/// Product icon for the chosen blueprint. It is created once in OnAwakeBranch and only
		/// re-initialised by UpdateDisp afterwards.
		/// </summary>
		private PartsIconMiddle middleIcon;

		private ScrollAssistant<PartsIconMiddle> scroll = new ScrollAssistant<PartsIconMiddle>();
		private List<PartsModel> partsModelList = new List<PartsModel>();
		/// <summary>
		/// Blueprint for each parts entry, keyed by the parts MasterId. IsProductOK and
		/// GetBlueprintData both look entries up here, so it must hold every entry of
		/// partsModelList.
		/// </summary>
		private Dictionary<int, FactoryBlueprintModel> blueprints = new Dictionary<int, FactoryBlueprintModel>();

		/// <summary>
		/// Model of the selected entry, set when its scroll item is built or clicked, and handed to
		/// the ready popup.
		/// </summary>
		private PartsModel selectedModel;

		protected override void OnAwakeBranch()
		{
			scroll.Init( view.Scroll, buttonPrefab ,true);

			middleIcon = Instantiate( buttonPrefab );
			middleIcon.transform.SetParent( view.SelectedTargetParent, false );
		}

		protected override void CreateScrollItem( ListFilterData data )
		{
			UpdatePartsList( data );

			// 一時対処 ※とりあえず一個目を選択しておく
			selected = partsModelList.Count == 0 ? -1 : 0;
			// The first entry is preselected, or none when the list is empty. The model and button
			// are cleared because they belong to the previous list; they are filled again when the
			// item at the selected index is built below.
			selectedModel = null;
			selectedButton = null;

			// Refreshing before the scroll loads lets the panel show the preselected entry, or the
			// empty state, before any item exists.
			UpdateDisp();


			scroll.Load(
				partsModelList.Count,
				( item, index ) =>
					{
						var model = partsModelList[ index ];

						// scrollにアイコンを登録
						item.Init( model, IconMiddleBase.DetailButtonMode.LongPress );
						item.SetFilterData( data );
						item.ChangeToMasterMode();

						// Entries short of material are shown disabled, but their button stays
						// active so they can still be selected and inspected.
						bool isEnable = IsProductOK( model );

						item.SetEnable( isEnable );
						item.SetEnableButton( true );

						if ( index == selected )
						{
							item.SetFocus( true );
							selectedModel = model;
							selectedButton = item;
							UpdateDisp();
						}
						else
						{
							item.SetFocus( false );
						}
						
						// クリックでブループリント表示と選択で
						item.SetObserver(
							() =>
								{
									// Only one item keeps focus, so the previous one is unfocused
									// before this one takes over.
									if ( selectedButton != null )
									{
										selectedButton.SetFocus( false );
									}
									
									item.SetFocus( true );

									selectedModel = model;
									selectedButton = item;
									
									// Storing the index makes GetBlueprintData, the popups and
									// production use this entry.
									selected = index;
									UpdateDisp();
								} );
					} );
		}

		public void UpdateDisp()
		{
			var bluePrintData = GetBlueprintData();
			var productParts = bluePrintData == null ? null : bluePrintData.Parts;

			// The product icon is hidden while nothing is selected.
			middleIcon.gameObject.SetActive( productParts != null );
			if ( productParts != null )
			{
				middleIcon.Init( productParts, IconMiddleBase.DetailButtonMode.LongPress );
				middleIcon.ChangeToMasterMode();
			}

			var bluePrintBase = bluePrintData == null ? null : bluePrintData.Blueprint;
			if ( bluePrintBase != null )
			{
				view.Material.Setup( bluePrintBase );

				// The owned quantity of the item matching the blueprint's Type and Id decides the
				// button state.
				var ingot = SingletonClass<ItemManager>.Instance.GetItemModelOrCreate( bluePrintBase.Type, bluePrintBase.Id );
				SetButtonEnable( bluePrintData, bluePrintBase, ingot.Quantity );
			}
			else
			{
				view.Material.SetEmpty( true );
				SetButtonEnable( null, null, 0 );
			}

			if ( bluePrintData != null )
			{
				view.Status.SetText( 0, productParts.Capability.ToString() );

				// Up to two skill names fill status rows 1 and 2, with "-" for each missing one. A
				// part with one skill shows its name in row 1 and "-" in row 2.
				int num = productParts.SkillModels.Length;

				view.Status.SetText( 1, num >= 1 ? productParts.SkillModels[ 0 ].Name : "-" );
				view.Status.SetText( 2, num >= 2 ? productParts.SkillModels[ 1 ].Name : "-" );

				view.SetFactoryTime( bluePrintData == null ? 0 : bluePrintData.CompleteSeconds );
			}
			else
			{
				view.Status.SetText( 0, "0" );
				view.Status.SetText( 1, "-" );
				view.Status.SetText( 2, "-" );
				view.SetFactoryTime( 0 );
			}

			// The empty message follows the list size, not the selection.
			view.SetEmptyText( partsModelList.Count == 0 );
		}

		protected override void InitLabel()
		{
			view.FactoryInfo.SetLabel( TextManager.Get( VELBEVEX.Text.Factory.FactoryPartsTime ) );

			view.Status.SetLabel( 0, TextManager.Get( VELBEVEX.Text.Factory.StatusCapability ) );
			view.Status.SetLabel( 1, TextManager.Get( VELBEVEX.Text.Factory.PartsSkill ) );
			view.Status.SetLabel( 2, TextManager.Get( VELBEVEX.Text.Factory.PartsSkill ) );
			view.Status.SetHaderText( TextManager.Get( VELBEVEX.Text.Factory.StatusHeaderParts ) );

			view.SetHeaderText( TextManager.Get( VELBEVEX.Text.Factory.FactoryPartsHeader ) );

			view.FactoryButtons.SetOkButtonText( TextManager.Get( VELBEVEX.Text.Factory.FactoryParts ) );
			view.FactoryButtons.SetReadyButonText( TextManager.Get( VELBEVEX.Text.Factory.ReadyParts ) );

			view.SetDockLabel( SingletonClass<FactoryModelManager>.Instance.SelectedDock.DockName );
		}

		protected override void ShowConfirmPopupSub( FactoryConfirmPopupPresenter popup, System.Action onOk, System.Action onClose )
		{
			FactoryBlueprintModel model = GetBlueprintData();

			popup.InitParts( model, onOk, onClose );
		}

		protected override void ShowReadyPopupSub( FactoryReadyPopupPresenter popup, System.Action<Shortcut, int> onOk, System.Action onClose )
		{
			FactoryBlueprintModel data = GetBlueprintData();
			ItemModel item = data.GetShortcutItem();

			// The parts overload of the ready popup gets the blueprint item as the needed
			// material, the blueprint's shortcut item, the selected part and 0 as the time.
			popup.Init( data.Blueprint, item, selectedModel, 0, onOk, onClose );
		}

		protected override void DoFactory( ConnectCompletedDelegate completedEvent )
		{
			// Plain production sends Shortcut.None with the selected blueprint's Id. The last
			// callback reacts to the result code.
			SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsStart( Shortcut.None , GetBlueprintData().Blueprint.Id, completedEvent, result =>
				{
					switch( result )
					{
						case NetworkResultCode.FactoryInvalidState:
							// An invalid factory state leaves this page for the previous menu.
							SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
							break;

						case NetworkResultCode.FactoryShortMaterial:
							// On a material shortage the manager's parts data is reloaded and
							// UpdateDisp redraws with the current list and selection. If the
							// reload fails, the menu is left.
							SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsList(
							() =>
							{
								UpdateDisp();
							},
							() =>
							{
								SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
							});
							break;

						default:
							break;
					}
				});
		}

		protected override void DoFactoryReady( Shortcut shortcut, int blueprintId, ConnectCompletedDelegate completedEvent )
		{
			SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsStart( shortcut, blueprintId, completedEvent, result =>
				{
					switch( result )
					{
						case NetworkResultCode.FactoryInvalidState:
							SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
							break;

						case NetworkResultCode.FactoryShortMaterial:
						// Along with a material shortage, a shortage of tickets or ingots and
						// FactoryExistTicket all get the same reload and redraw.
						case NetworkResultCode.FactoryShortTicket:
						case NetworkResultCode.FactoryShortIngot:
						case NetworkResultCode.FactoryExistTicket:
							SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsList(
							() =>
							{
								UpdateDisp();
							},
							() =>
							{
								SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
							});
							break;

						default:
							break;
					}
				});
		}


		private void UpdatePartsList( ListFilterData data )
		{
			// Only blueprints that IsHaveBlueprint accepts become entries.
			FactoryBlueprintModel[] list = SingletonClass<FactoryModelManager>.Instance.Master.PartsBlueprintList.Where( x => IsHaveBlueprint( x.Blueprint ) ).ToArray();

			int listNum = list.Length;
			var parts = new PartsModel[ listNum ];

			for ( int i = 0; i < parts.Length; i++ )
			{
				parts[ i ] = list[ i ].Parts;
			}

			// The map is rebuilt before the split below because IsProductOK looks entries up in
			// it. Dictionary.Add throws on a repeated MasterId.
			blueprints.Clear();

			for ( int i = 0; i < list.Length; i++ )
			{
				blueprints.Add( parts[ i ].MasterId, list[ i ] );
			}

			SortFilterParts sortFilter = new SortFilterParts();
			parts = sortFilter.Do( parts, data, SortingBelongType.None );

			partsModelList.Clear();

			// Producible entries come first and the rest follow, each group keeping the sorted
			// order. Sorted A (ok), B (short), C (ok) becomes A, C, B.
			foreach ( var item in parts )
			{
				if ( IsProductOK( item ) )
				{
					partsModelList.Add( item );
				}
			}

			foreach ( var item in parts )
			{
				if ( !IsProductOK( item ) )
				{
					partsModelList.Add( item );
				}
			}
		}

		private FactoryBlueprintModel GetBlueprintData()
		{
			// -1 means no selection and yields null. Otherwise the index becomes a MasterId and
			// then a blueprint.
			if ( selected != -1 )
			{
				int id = partsModelList[ selected ].MasterId;

				return blueprints[ id ];
			}

			return null;
		}

		private bool IsProductOK( PartsModel parts )
		{
			FactoryBlueprintModel model = blueprints[ parts.MasterId ];

			ItemModel base_ = model.Blueprint;
			var item = SingletonClass<ItemManager>.Instance.GetItemModel( base_.Type, base_.Id );
			// An item the player has none of counts as not producible.
			if ( item == null )
			{
				return false;
			}

			// Owning 3 against a required Quantity of 3 passes; owning 2 fails.
			return (item.Quantity >= model.Blueprint.Quantity);
		}

	}
}
