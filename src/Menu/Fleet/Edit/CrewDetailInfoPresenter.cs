/*
 * Shows the crew slots of the selected ship as six icons, each with an ExtraIconMini overlay.
 * CreateCrew must run first: it creates the icons, keyed by slot index, and the overlays in the
 * same order. SetData then works out each slot's state from the ship's CrewSlotMax and the
 * player's AssignCrewCap. A slot can be empty, filled, locked behind a release level, or hidden.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Edit
{
	public class CrewDetailInfoPresenter : MonoBehaviour
	{
		[SerializeField] private CrewDetailInfoView view;		// Viewサンプル
		[SerializeField] private Button releaseButton;			// リリースボタン
		
		/// <summary>
		/// Keys run from 0 to 5 and line up with the indices of extraIconMiniList.
		/// </summary>
		private Dictionary<int, FleetCrewIconMini> crewIconList = new Dictionary<int, FleetCrewIconMini>();		// 住人アイコンのリスト
		private List<ExtraIconMini> extraIconMiniList = new List<ExtraIconMini>();

		// 住人アイコンの作成
		public void CreateCrew( FleetCrewIconMini crewIconPrefab, ExtraIconMini extraIconMiniPrefab, Action<int> onClick, Action<int> onLongPress ) {
			// The number of icons is fixed at six, whatever the ship's slot count.
			for( int iconNum = 0; iconNum < 6; iconNum++ ) {
				FleetCrewIconMini iconDataObj = GameObject.Instantiate<FleetCrewIconMini>( crewIconPrefab, view.CrewBase, false );			// 船リストのゲームオブジェクト生成
				iconDataObj.Create();
				crewIconList.Add( iconNum, iconDataObj );

				// The overlay is parented to its crew icon, so it moves and hides with that icon.
				ExtraIconMini extraIconDataObj = GameObject.Instantiate<ExtraIconMini>( extraIconMiniPrefab, iconDataObj.transform, false );
				extraIconMiniList.Add( extraIconDataObj );
				// The loop variable is copied so that each callback keeps its own slot index
				// instead of the final loop value.
				int count = iconNum;
				crewIconList[iconNum].SetLongPressObserver( () => {
					onLongPress( count );
				});
				crewIconList[iconNum].SetObserver( () => {
					onClick( count );
				} );
			}
		}
		
		// リリースボタンObserve登録
		public void SetReleaseObserver( Action onRelease ) {
			releaseButton.OnClickAsObservableWithTime( 0.5f )
				.Subscribe( _ => {
					onRelease();					// タップ時の処理
				} );
		}

		public void SetData( ShipModel model, bool isAutoFleetLayout = false )
		{
			if( releaseButton != null ) {
				// Without a ship, the release button is hidden.
				releaseButton.gameObject.SetActive( model != null );			// リリースボタンのON/OFF
			}

			for( int crewNum = 0; crewNum < crewIconList.Count; crewNum++ ) {
				FleetCrewIconMini iconData = crewIconList[crewNum];				// 住人データ取得
				
				if( model != null ) {											// 船が選ばれている
					iconData.Get.gameObject.SetActive( true );
					// For example, with CrewSlotMax 4 and AssignCrewCap 2, slots 0–1 show crew or
					// empty, slots 2–3 are locked with their release level, and slots 4–5 are
					// hidden.
					bool isCapActive = ( crewNum < model.CrewSlotMax );			// 住人数キャップがアクティブかどうか

					// extraIconMiniのアクティブ判定
					extraIconMiniList[ crewNum ].gameObject.SetActive( isCapActive );
					iconData.gameObject.SetActive( isCapActive );

					// ロックモードで初期化する
					iconData.LockMode( false );
					if (isCapActive) {
						if ( crewNum < GameModel.Instance.PlayerModel.ContentsLimit.AssignCrewCap) {		// 住人数キャップ解放済み
							extraIconMiniList[ crewNum ].Enable( false );
							// A crew id of 0 means the slot is empty.
							if( model.CrewIds[ crewNum ] != 0 ) {											// 住人が居る
								long id = model.CrewIds[ crewNum ];
								CrewModel crewModel = GameModel.Instance.CrewModelList[id];		// 住人取得
								iconData.SetData( crewModel );
								iconData.Get.SetEmpty( false );												// アイコンのみ表示
							} else {																		// 住人がいない
								iconData.SetData( null );
								if( isAutoFleetLayout ) {
									extraIconMiniList[ crewNum ].Enable( true );
									extraIconMiniList[ crewNum ].NoValidShip();					// 編集禁止
								}
							}
						}
						else {																				// 住人数キャップ未解放
							if( isAutoFleetLayout ) {
								extraIconMiniList[ crewNum ].SetAutoShipMode();
							}
							// The level is read by slot index, so ReleaseCrewCapLevels needs an
							// entry for every slot that reaches here.
							extraIconMiniList[ crewNum ].SetNumber( GameModel.Instance.MasterModel.ReleaseCrewCapLevels[ crewNum ], ExtraIconMini.IconType.Crew );
							iconData.SetData( null );
							iconData.LockMode( true );
						}
					} else {
						if( isAutoFleetLayout ) {
							extraIconMiniList[ crewNum ].SetAutoShipMode();				// 自動編成
						}
						// Viewの住人数キャップのNumber設定
						extraIconMiniList[ crewNum ].SetNumber( GameModel.Instance.MasterModel.ReleaseCrewCapLevels[ crewNum ], ExtraIconMini.IconType.Crew );
						iconData.SetData( null );
	                }
	            } else {																	// 船が選ばれていない
					iconData.gameObject.SetActive( true );
					// With no ship, every slot is shown in no-ship mode, with no crew data.
					extraIconMiniList[ crewNum ].SetNoShipMode();
					iconData.SetNoShipView();
					iconData.SetData( null );
				}
			}
		}

		// 住民アイコン制御スクリプトの削除
		private void RemoveCrew() {
			int crewCount = crewIconList.Count;
			for( int crewIndex = 0; crewIndex < crewCount; crewIndex++ ) {
				GameObject.Destroy( crewIconList[crewIndex].gameObject );
				crewIconList.Remove( crewIndex );
			}
		}
	}
}
