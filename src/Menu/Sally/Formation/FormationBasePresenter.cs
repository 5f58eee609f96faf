/*
 * Drives the formation-selection screen. Create builds six fixed slots, each with a small ship, a
 * badge, a description line and a fleet icon button. OnAwake adds one tab per formation, picks the
 * starting tab and fills the slots from the current fleet. OnLoadCompleted then wires the ship
 * buttons and the OK button. The chosen formation is kept in SallyModelManager.CurrentFormationId
 * between tab changes. On OK it is copied to FormationId and is sent to the server only when it
 * differs from the fleet's saved formation.
 */
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Text;
using Marine.Menu.Fleet;
using Marine.Menu.Popup;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using Status = VELBEVEX.Text.Fleet;

namespace Marine.Menu.Sally.Formation
{
	public class FormationBasePresenter : MonoBehaviour
	{
		[SerializeField]
		private FormationView view;
		[SerializeField]
		private TabButton tabButtonPrefab;
		[SerializeField]
		private TabManager tabManager;
		[SerializeField]
		private FleetBadge badgePrefab;
		[SerializeField]
		private SimpleShip simpleFlagShipPrefab;
		[SerializeField]
		private SimpleShip simpleShipPrefab;
		[SerializeField]
		private FormationDescription descriptionPrefab;
		[SerializeField]
		private ShipIconMiddle itemPrefab;
		[SerializeField]
		private ExtraIconMiddle extraIconMiddlePrefab;
		[SerializeField]
		private FormationPosition[] formationPositon;
		[SerializeField]
		private DetailShipPopupPresenter detailShipPopupPrefab;

		/// <summary>
		/// The lists below are filled by Create with six entries each, and the loops index them 0
		/// to 5; shipButton is keyed by the same slot numbers.
		/// </summary>
		List<SimpleShip> simpleShip = new List<SimpleShip>();
		List<FleetBadge> badge = new List<FleetBadge>();
		List<FormationDescription> description = new List<FormationDescription>();
		Dictionary<int, ShipIconMiddle> shipButton = new Dictionary<int, ShipIconMiddle>();
		List<ExtraIconMiddle> extraIconMiddle = new List<ExtraIconMiddle>();

		List<FleetBadge> fleetBadge = new List<FleetBadge>();

		public void OnAwake()
		{
			Create();

			SingletonClass<SallyModelManager>.Instance.LoadFleet();
			var formationlist = SingletonClass<GameModel>.Instance.FormationModelList.Values.ToList();
			var fleetIndex = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex;
			var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList[fleetIndex];

			// The saved formation is only reloaded when not coming back from ship selection, so a
			// tab chosen before going to change ships is kept on return.
			if( MenuManager.PreviousMenu.SceneName != "FleetShipSelect" ) {
				SingletonClass<SallyModelManager>.Instance.CurrentFormationId = fleetModel.FormationId;
			}

			// Stays 0 when no formation's MasterId matches CurrentFormationId, so the first tab is
			// then selected.
			var startIndex = 0;
			for( int i = 0; i < formationlist.Count; i++ ) {

				// タブのボタン作成
				tabManager.CreateNormalTab( null, SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetFormation( formationlist[i].MasterId ).IconTab );
				tabManager.SetText( i, SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetFormation( formationlist[i].MasterId ).FormationName );

				//選択中の陣形インデックス
				if( SingletonClass<SallyModelManager>.Instance.CurrentFormationId == formationlist[i].MasterId ) {
					startIndex = i;
				}
			}

			//TabManagerのボタンの初期化
			tabManager.OnStart( startIndex, ( int index, FormationBasePresenter page, System.Action onCompleted ) =>
			{
				// formationPositon is indexed by MasterId - 1, so master ids are taken as starting
				// at 1; MasterId 3 uses formationPositon[2].
				SetPos( formationPositon[formationlist[index].MasterId - 1] );
				SetFormationData( formationlist[index] );
				SingletonClass<SallyModelManager>.Instance.CurrentFormationId = formationlist[index].MasterId;

				onCompleted.Invoke();
			} );

			// SetShipData must run before SetPos, because SetPos centres the layout on the small
			// ships that SetShipData has enabled.
			SetShipData( fleetModel );
			SetPos( formationPositon[formationlist[startIndex].MasterId - 1] );
			SetFormationData( formationlist[startIndex] );
		}
		public void OnLoadCompleted()
		{
			FleetModel fleet = SingletonClass<GameModel>.Instance.FleetModelList[SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex];

			for( int i = 0; i < shipButton.Count; i++ ) {
				// k is a per-iteration copy, so each closure keeps its own slot number.
				int k = i;
				shipButton[k].SetObserver( () => {
					if( fleet.Expedition.IsExpedition ) {
						PopupWindowManager.Error( TextManager.Get( Status.IsExpedition ), null );
						return;
					}

					// Taps on slots beyond ShipSlotCount (locked slots) do nothing.
					if( k < fleet.ShipSlotCount ) {
						bool isChangeShip = (fleet.ShipIds != null && k < fleet.ShipIds.Length && fleet.ShipIds[k] != 0);
						if( isChangeShip ) {
							SingletonClass<FleetModelManager>.Instance.BeforeShip = fleet.ShipList[k];
							// The slot is stored 1-based (slot index 2 gives 3), and 0 means an
							// empty slot is being filled.
							SingletonClass<FleetModelManager>.Instance.CurrentShipSlot = k + 1;
						} else {
							SingletonClass<FleetModelManager>.Instance.BeforeShip = null;
							SingletonClass<FleetModelManager>.Instance.CurrentShipSlot = 0;
						}
						SingletonClass<FleetModelManager>.Instance.CurrentFleet = fleet;
						SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene( "FleetShipSelect", null, null, false );
					}
				} );

				shipButton[k].SetLongPressObserver( () => {
					// Long press opens the detail popup only when ShipIds has an entry for this
					// slot.
					if( fleet.ShipIds != null && k < fleet.ShipIds.Length ) {
						ShipModel ship = fleet.ShipList[k];
						DetailShipPopupPresenter.Show( detailShipPopupPrefab, ship );
					}
				});

			}

			view.OkButton.OnClickAsObservableWithTime( 0.5f ).Subscribe( _ => {
				SingletonClass<SallyModelManager>.Instance.FormationId = SingletonClass<SallyModelManager>.Instance.CurrentFormationId;
				// When the formation is unchanged, no server call is made. On an update failure
				// the user is logged out.
				if( fleet.FormationId == SingletonClass<SallyModelManager>.Instance.FormationId ) {
					GotoNextScene();
				} else {
					fleet.FleetFormationUpdate( SingletonClass<SallyModelManager>.Instance.FormationId, () => {
						GotoNextScene();
					}, () => {
						GameManager.Logout();
					} );
				}
			} );
		}

		private void SetPos( FormationPosition formation )
		{
			// Computed before anything moves, from the enabled ships and the new formation's
			// positions.
			Vector2 adjustPos = GetAdjustPos( formation );
			// ShipPos and BadgePos need at least six entries.
			for( int i = 0; i < 6; i++ ) {
				simpleShip[i].Rect.anchoredPosition = formation.ShipPos[i];
				badge[i].Rect.anchoredPosition = formation.BadgePos[i];
			}
			// The base is reset to zero first so the offset does not build up over tab changes.
			// The bounding box of the enabled ships then sits at the centre.
			view.SimpleShipBase.anchoredPosition = Vector2.zero;
			view.SimpleShipBase.anchoredPosition -= adjustPos;
		}
		private void SetFormationData( FormationModel formation )
		{
			view.SetFormationName( formation.FormationName );
			for( int i = 0; i < 6; i++ ) {
				// HateIds needs six entries; each value picks one description line through
				// FormationDescription.SetDescription.
				description[i].SetDescription( formation.HateIds[i] );
			}
		}

		private void Create()
		{
			// 艦アイコン・バッジ・陣形種別の生成
			for( int i = 0; i < 6; i++ ) {
				// 通常艦隊
				SimpleShip instansePrefab = i == 0 ? simpleFlagShipPrefab : simpleShipPrefab;
				var ship = Instantiate( instansePrefab, view.SimpleShipBase, false );
				simpleShip.Add( ship );

				var badgeInstance = Instantiate( badgePrefab, view.SimpleShipBase, false );
				// Centre anchors and pivot let BadgePos values be set as offsets from the base's
				// centre.
				badgeInstance.Rect.anchorMin = new Vector2( 0.5f, 0.5f );
				badgeInstance.Rect.anchorMax = new Vector2( 0.5f, 0.5f );
				badgeInstance.Rect.pivot = new Vector2( 0.5f, 0.5f );
				badgeInstance.SetNumber( i );
				badge.Add( badgeInstance );


				var desc = Instantiate( descriptionPrefab, view.DescriptionBase, false );
				description.Add( desc );

				// 艤装艦隊
				var item = Instantiate( itemPrefab, view.ShipBase, false );
				item.SetEmpty( true );
				item.ChangeToFleetMode();
				shipButton.Add( i, item );

				// The extra icon is parented to the button, so it is destroyed with the button.
				var extra = Instantiate( extraIconMiddlePrefab, item.transform, false );
				extraIconMiddle.Add( extra );

				var badgeInstance2 = Instantiate( badgePrefab, item.transform, false );
				badgeInstance2.SetNumber( i );
				// Shifts the badge down-left by 0.7 of its size; a size of 40×40 moves it by
				// (-28,-28).
				badgeInstance2.transform.localPosition -= new Vector3(badgeInstance2.Rect.sizeDelta.x, badgeInstance2.Rect.sizeDelta.y, 0) * 0.7f;
				fleetBadge.Add( badgeInstance2 );
			}
		}

		private void SetShipData( FleetModel fleet )
		{
			// shipNum counts ShipList entries, but the ids themselves are read from ShipIds.
			int shipNum = fleet.ShipList == null ? 0 : fleet.ShipList.Length;
			for( int i = 0; i < 6; i++ ) {
				ShipIconMiddle btn = shipButton[i];
				if( i < fleet.ShipSlotCount ) {

					// 艦が存在する場合
					if( (i < shipNum) && (fleet.ShipIds[i] != 0) ) {
						long shipId = fleet.ShipIds[i];
						ShipModel shipModel = SingletonClass<GameModel>.Instance.ShipModelList[shipId];
						btn.Init( shipModel, IconMiddleBase.DetailButtonMode.LongPress );
						btn.SetEmpty( false );
					} else {
						btn.SetEmpty( true );//艦なし
						btn.SetFocus( false );
					}
					btn.ChangeToFleetMode();

					//艦隊枠
					extraIconMiddle[i].Enable( false );
				} else {
					// For a locked slot the extra icon shows the value from ReleaseShipCapLevels
					// for that slot.
					extraIconMiddle[i].SetNumber( SingletonClass<GameModel>.Instance.MasterModel.ReleaseShipCapLevels[i] );
				
					btn.SetEmpty( true );//艦なし
					btn.SetFocus( false );
				}
			
				// Only filled slots show their small ship and badge, whether or not the slot is
				// unlocked.
				bool isData = (i < shipNum) && (fleet.ShipIds[i] != 0);
				simpleShip[i].Enable = isData;
				badge[i].Enable = isData;
			}
		}

		private Vector2 GetAdjustPos( FormationPosition formation )
		{
			// GetAdjustPos counts enabled ships and takes that many leading positions from
			// ShipPos, not the positions of the enabled slots.
			int num = simpleShip.Count( ship => ship.Enable );
			if( num == 0 ) {
				return Vector2.zero;
			}

			var points = formation.ShipPos.Select(p => p).Take( num );

			float xMax = points.Max( pos => pos.x );
			float xMin = points.Min( pos => pos.x );
			float yMax = points.Max( pos => pos.y );
			float yMin = points.Min( pos => pos.y );

			// Returns the bounding-box midpoint. With points (-100,0) and (100,50) it returns
			// (0,25), and SetPos then shifts the base to (0,-25).
			return new Vector2( (xMax + xMin) * 0.5f,
								(yMax + yMin) * 0.5f );
		}

		/// <summary>
		/// Virtual, so a subclass can send the OK button to a different scene.
		/// </summary>
		public virtual void GotoNextScene()
		{
			SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene( "SallyConfirm", null, null, false );
		}

		private void OnDestroy()
		{
			// Destroys every object spawned under the three containers before dropping the list
			// references.
			foreach( Transform child in view.DescriptionBase ) {
				Destroy( child.gameObject );
			}
			foreach( Transform child in view.SimpleShipBase ) {
				Destroy( child.gameObject );
			}
			foreach( Transform child in view.ShipBase ) {
				Destroy( child.gameObject );
			}
			simpleShip = null;
			badge = null;
			description = null;
			shipButton = null;
			extraIconMiddle = null;
			fleetBadge = null;
		}
	}
}
