/*
 * Stages and plays a battle cut scene. CreateModels rebuilds the attacker and receiver models and
 * their airplanes or torpedoes, and SetGameObjectsActive resets the camera rig and shows or hides
 * the scene. PlayCutScene then wires the camera Animator controller's actions to ship models, UI
 * and effects and picks an animation. While it plays, LateUpdate shifts the animated camera, and
 * optionally the effect bases, by a reference position taken from the focused ship. When the
 * Animator ends, FinishCutScene fades out and clears the controller and reference position, and
 * BackToSDBattle hides everything, restores UI and effects and calls the registered resume
 * callback before the fade back in.
 */
using Marine.Battle.Model;
using Marine.Battle.Script;
using Marine.Environment;
using Marine.UnderwaterCutScene;
using UnityEngine;
using DG.Tweening;
using Marine.Battle.UI;
using Marine.Battle.CameraWork;
using Unity.Linq;
using System.Linq;
using UniRx;
using UniRx.Triggers;

namespace Marine.Battle {
	/// <summary>
	/// 戦闘のカットシーンを管理するスクリプト
	/// </summary>
	public class BattleCutSceneManager : SingletonMonoBehaviour<BattleCutSceneManager> {
		//! カメラ
		[SerializeField] private Camera[] cameraArray;
		//! カメラのワールド空間上の位置を素で動かすとどうにもぬるんとするので、束となる親を作ってそいつを動かして誤魔化す。
		[SerializeField, Header( "カメラワークのベースオブジェクト" )] private GameObject cameraWorkBase;
		//! メインカメラの親
		[SerializeField, Header("メインカメラの親")] private GameObject mainCameraGO;
		/// <summary>
		/// Assigned only in SetGameObjectsActive, which must run before LateUpdate applies a
		/// reference position.
		/// </summary>
		private Transform mainCameraTr;
		[SerializeField] private Transform attackerShipTr;
		[SerializeField] private Transform receiverShipTr;
		[SerializeField] private BattleShipObject attackerShipObject;
		[SerializeField] private BattleShipObject receiverShipObject;
		[SerializeField, Space] private Transform playerMainTr;
		[SerializeField] private Transform playersTr;
		[SerializeField] private Transform enemyMainTr;
		[SerializeField] private Transform enemiesTr;
		//! 艦載機くん
		[SerializeField] private Transform[] airplaneBaseTrArray;
		//! 発射物くん（魚雷とか）
		[SerializeField] private Transform[] bulletBaseTrArray;
		//! エフェクトくん
		[SerializeField] private Transform[] effectBaseTrArray;

		[SerializeField] protected BattleEffectScriptableObject effectPrefabs; //!< prefabs of effects.
		[SerializeField, Header( "カメラのAnimator" )] private Animator cameraAnimator;
		[SerializeField, Header( "カメラのAnimator管理ScriptableObject" )] private BattleCutSceneCameraAnimatorScriptableObject cutSceneCameraAnimatorScriptableObject;

		[SerializeField, Header( "尺調整" )] private BattleParameter battleParameter;
		[SerializeField, Header( "デバッグ用" )] private BattleDebugParameter debugParameter;

		private Vector3 cameraWorkBasePos; //!< cameraWorkBaseの初めの位置
		/// <summary>
		/// Local offset on the focused ship that the camera follows. Vector3.zero means none, which
		/// turns the LateUpdate offset off, and FinishCutScene resets it to zero.
		/// </summary>
		private Vector3 cameraStartPosOnBattleShip = Vector3.zero;
		/// <summary>
		/// Picks the sign of the 40-unit x offset added with the reference position: -40 when true,
		/// +40 when false.
		/// </summary>
		private bool isRefPosAttacker = true;
		private bool isRefEffectBase = false;
		/// <summary>
		/// Effect base local positions captured in Start. LateUpdate offsets from them and
		/// BackToSDBattle restores them.
		/// </summary>
		private Vector3[] effectBaseOrgPosArray;
		private string[ ] ignoreRefPosCutArray;
		/// <summary>
		/// Set by the state machine trigger when the entered Animator state is listed in
		/// ignoreRefPosCutArray. While it is true, LateUpdate adds no offset.
		/// </summary>
		private bool isRefPosIgnore = false;
		/// <summary>
		/// Reset to true in CreateModels and lowered per cut type in PlayCutScene to hide one of
		/// the two ships.
		/// </summary>
		private bool isShowAttackerModel = true;
		private bool isShowReceiverModel = true;

		/// <summary>
		/// Camera settings read from the first camera in Start and written back to every camera in
		/// SetGameObjectsActive, undoing any change an animation made.
		/// </summary>
		private float orgFieldOfView = 60f;
		private float orgNearClip = 0.04f;

		private void Start() {

			cameraWorkBasePos = cameraWorkBase.transform.position;
			effectBaseOrgPosArray = effectBaseTrArray.Select( x => x.localPosition ).ToArray();

			var cameraWorkBaseTr = cameraWorkBase.transform;
			// While the camera rig is active it drifts forward along z by 0.6 units per second (2
			// × 0.3). SetGameObjectsActive puts it back at the position captured just above.
			cameraWorkBase.UpdateAsObservable()
				.Where( x => cameraWorkBase.activeSelf )
				.Subscribe( x => {
					cameraWorkBaseTr.position += new Vector3( 0, 0, 2f * Time.deltaTime * 0.3f );
				} );

			Camera mainCamera = cameraArray[0];

			if ( mainCamera != null ) {
				this.orgFieldOfView = mainCamera.fieldOfView;
				this.orgNearClip = mainCamera.nearClipPlane;
			}
		}

		/// <summary>
		/// カットシーンで使用するゲームオブジェクトをアクティブ/非アクティブ
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		public void SetGameObjectsActive( bool isActive ) {
			// Every call resets the main camera parent and the first camera to the local origin
			// with identity rotation and kills the first camera's tweens, so each cut scene starts
			// from the same pose whether the scene is being shown or hidden.
			this.mainCameraTr = this.mainCameraGO.transform;
			this.mainCameraTr.localPosition = new Vector3( 0, 0, 0 );
			this.mainCameraTr.localRotation = Quaternion.identity;

			this.cameraArray[0].DOKill();
			this.cameraArray[0].transform.localPosition = Vector3.zero;
			this.cameraArray[0].transform.localRotation = Quaternion.identity;

			foreach ( var camera in this.cameraArray ) {
				camera.fieldOfView = this.orgFieldOfView;
				camera.nearClipPlane = this.orgNearClip;
			}
			cameraWorkBase.SetActive( isActive );

			attackerShipTr.gameObject.SetActive( isActive );
			receiverShipTr.gameObject.SetActive( isActive );
			cameraWorkBase.transform.position = cameraWorkBasePos;
		}


		public void CreateModels( global::Marine.Battle.Logic.BattleLogicShipData attackerBattleShip, global::Marine.Battle.Logic.BattleLogicShipData receiverBattleShip, BattleCutSceneType cutSceneType ) {
			// The visibility flags are reset only here, so CreateModels must run before
			// PlayCutScene lowers one of them.
			this.isShowAttackerModel = true;
			this.isShowReceiverModel = true;

			this.attackerShipObject.Recreate( attackerBattleShip, true );
			this.attackerShipObject.DiveIntoWaterIfSubmarine( true );

			this.receiverShipObject.Recreate( receiverBattleShip, true );
			this.receiverShipObject.DiveIntoWaterIfSubmarine( true );


			// Bomb attacks take the airplane model from the attacker's first airplane and anti-air
			// counters take it from the receiver's. Every airplane slot where a
			// BattleAirplaneObject is found is rebuilt with that same model. AirplaneList must
			// hold at least one entry for these types.
			if ( cutSceneType == BattleCutSceneType.AirplaneBombAttack || cutSceneType == BattleCutSceneType.AntiAirGunCounter ) {
				// カタパルトをつけている艦についてはCutScene用で管理している
				int modelNumber = -1;
				if ( cutSceneType == BattleCutSceneType.AirplaneBombAttack ) {
					modelNumber = attackerBattleShip.AirplaneList[0].ModelIndex;
				}
				if ( cutSceneType == BattleCutSceneType.AntiAirGunCounter ) {
					modelNumber = receiverBattleShip.AirplaneList[0].ModelIndex;
				}
				foreach ( var airplaneBaseTr in this.airplaneBaseTrArray ) {
					var airplaneObject = airplaneBaseTr .GetComponentInChildren<BattleAirplaneObject>();
					if ( airplaneObject != null ) {
						airplaneObject.Recreate( modelNumber );
					}
				}
			} else if ( cutSceneType == BattleCutSceneType.SubmarineTorpedoAttack ) {
				// One torpedo controller is placed at the origin of each bullet base. RemoveModels
				// later deletes them by the (Clone) suffix Unity gives instantiated copies.
				foreach ( var bulletBaseTr in this.bulletBaseTrArray ) {
					var torpedo = Instantiate<Transform>( effectPrefabs.TorpedoControllerPrefab, bulletBaseTr, false );
					torpedo.localPosition = Vector3.zero;
					torpedo.localRotation = Quaternion.identity;
				}
			}

		}

		public void PlayCutScene( BattlePhaseScript script ) {

			// カットインの表示
			BattleUIManager.Instance.ShowShipSkillCutInForCutScene( script.IsPlayerAction, script.ShipSkillId, script.ActorShip.Name );
			this.cameraAnimator.enabled = true;

			// The controller's action fields are assigned below per cut type and are not cleared
			// by this method, so an action set for an earlier cut type stays until it is
			// overwritten.
			BattleCutSceneCameraAnimatorController cameraControllerComponent = this.cameraAnimator.GetComponent<BattleCutSceneCameraAnimatorController>();
			cameraControllerComponent.enabled = true;

			BattleUIManager.Instance.ShowCutInForCutScene( script.ActorShip.GetFirstCrew(), script.ShipSkillId, script.BattleCutSceneType, script.Damage );
			cameraControllerComponent.showCrewAction = BattleUIManager.Instance.ShowCrewCutInForCutScene;
			cameraControllerComponent.hideCrewAction = BattleUIManager.Instance.HideCrewCutInForCutScene;

			// カメラの挙動を掛けたい方をアタッカーにして、描画対象にする
			BattleShipModel attackerShipModel = this.attackerShipTr.GetComponentInChildren<BattleShipModel>();
			BattleShipModel receiverShipModel = this.receiverShipTr.GetComponentInChildren<BattleShipModel>();

			attackerShipModel.SetMainCamera( this.cameraArray[0] );
			receiverShipModel.SetMainCamera( this.cameraArray[0] );

			// ここでどのカットに応じてどのカットシーンモデルを描画すれば良いのか判定する。
			switch ( script.BattleCutSceneType ) {
				case BattleCutSceneType.CannonAttack:
					cameraControllerComponent.rotateCannonAction = attackerShipModel.RotateGunMount;
					cameraControllerComponent.shootCannonAction = attackerShipModel.ShootCannon;

					isShowReceiverModel = false;

					break;
				case BattleCutSceneType.AirplaneBombAttack:
					// For bomb attacks the receiver's model takes the attacker role. The camera
					// focus, the reference position and the bomb damage action therefore all use
					// the ship being bombed, and the attacker's object is hidden.
					attackerShipModel = this.receiverShipTr.GetComponentInChildren<BattleShipModel>();
					attackerShipModel.SetMainCamera( this.cameraArray[0] );
					cameraControllerComponent.damagedByBombAction = attackerShipModel.DamagedByBomb;

					isShowAttackerModel = false;

					break;
				case BattleCutSceneType.SubmarineTorpedoAttack:
					// Switches the underwater scene on before the torpedo actions are wired.
					// BackToSDBattle hides it again.
					SetUnderWaterMode();

					cameraControllerComponent.shootTorpedoSSAction = attackerShipModel.ShootTorpedoSS;
					cameraControllerComponent.shootTorpedoSUM01SSAction = attackerShipModel.ShootTorpedoSUM01SS;
					cameraControllerComponent.openTorpedoLidSSAction = attackerShipModel.OpenTorpedoLidSS;

					isShowReceiverModel = false;

					break;
				case BattleCutSceneType.DestroyShipTorpedoAttack:
					cameraControllerComponent.rotateTorpedoMountAction = attackerShipModel.RotateTorpedoMount;
					cameraControllerComponent.shootTorpedoDDAction = attackerShipModel.ShootTorpedoDD;
					cameraControllerComponent.shootTorpedoSUM01DDAction = attackerShipModel.ShootTorpedoSUM01DD;
					cameraControllerComponent.sinkByTorpedoAction = receiverShipModel.SinkByTorpedo;

					isShowReceiverModel = false;

					break;
				case BattleCutSceneType.AntiAirGunCounter:
					cameraControllerComponent.rotateAntiAirGunAction = attackerShipModel.RotateAntiAirGun;
					cameraControllerComponent.shootAntiAirGunAction = attackerShipModel.ShootAntiAirGun;
					cameraControllerComponent.airplaneCrashAction = CrashAirplane;

					isShowReceiverModel = false;

					break;
				case BattleCutSceneType.CannonCounter:
					cameraControllerComponent.damagedByBombAction = attackerShipModel.DamagedByBomb;

					cameraControllerComponent.rotateCannonAction = attackerShipModel.RotateGunMount;
					cameraControllerComponent.shootCannonAction = attackerShipModel.ShootCannon;

					isShowReceiverModel = false;

					break;
				// Among the listed cut types, TorpedoCounter is the one that leaves both ship
				// models visible.
				case BattleCutSceneType.TorpedoCounter:
					cameraControllerComponent.damagedByBombAction = attackerShipModel.DamagedByBomb;

					cameraControllerComponent.rotateTorpedoMountAction = attackerShipModel.RotateTorpedoMount;
					cameraControllerComponent.shootTorpedoDDAction = attackerShipModel.ShootTorpedoDD;
					cameraControllerComponent.shootTorpedoSUM01DDAction = attackerShipModel.ShootTorpedoSUM01DD;
					cameraControllerComponent.sinkByTorpedoAction = receiverShipModel.SinkByTorpedo;

					break;
				default:
					break;
			}

			EnvironmentManager.Instance.SetFocus( attackerShipModel.transform, true );

			// Effects are instantiated under effectBaseTrArray[baseIndex] at its origin, and
			// numbers with no prefab are ignored. destroyEffectAction below clears every child of
			// that base.
			cameraControllerComponent.generateEffectAction = (int baseIndex, int effectNumber ) => {
				var effectPrefab = this.effectPrefabs.GetPrefabByNumber( effectNumber );
				if ( effectPrefab != null ) {
					var effect = Instantiate<Transform>( effectPrefab, effectBaseTrArray[ baseIndex ], false );
					effect.localPosition = Vector3.zero;
				}
			};

			cameraControllerComponent.destroyEffectAction = (int baseIndex ) => {
				effectBaseTrArray[baseIndex].gameObject.Children().Destroy(false, false);
			};

			// Airplane numbers are one-based: 0 is ignored, and n drops the bomb of the airplane
			// in slot n-1.
			cameraControllerComponent.dropBombAction = (int airplaneNumber ) => {
				if ( airplaneNumber == 0 ){
					return;
				}
				var airplaneBaseTr = this.airplaneBaseTrArray[ airplaneNumber - 1 ];
				var airplane = airplaneBaseTr.GetComponentInChildren<BattleAirplaneObject>();
				if ( airplane != null ) {
					airplane.DropBomb();
				}
			};

			attackerShipTr.gameObject.SetActive( isShowAttackerModel );
			receiverShipTr.gameObject.SetActive( isShowReceiverModel );

			// cut sceneのアニメーションを参照位置と紐付けて再生する。
			var cameraWorkInfo = GetAppropriateRuntimeAnimatorController( script.BattleCutSceneType, script.Damage );

			// The camera work was chosen by cut type with the damage value as seed, and its
			// controller drives the camera from here on.
			cameraAnimator.runtimeAnimatorController = cameraWorkInfo.AnimatorController;

			// ここでカメラは空間のどこを参照するのかを得る
			string cameraStartPos = cameraWorkInfo.CameraPos;
			string objectPos = cameraWorkInfo.ObjectPos;

			// A named camera position wins over an object position. A Vector3.zero result from
			// GetCameraPosByName is treated as not found, and the model's descendants are then
			// searched for an exact name match. If nothing is found the previous value is kept,
			// which is zero after FinishCutScene.
			if( !string.IsNullOrEmpty( cameraStartPos )){
				{
					// まずNullObjectのコンポーネントから参照座標を得る

					var orgPos = attackerShipModel.NullObjectInfo.GetCameraPosByName( cameraStartPos );
					if ( orgPos != Vector3.zero ) {
						this.cameraStartPosOnBattleShip = orgPos;
					} else {
						// NullObjectのコンポーネントから得られなかったので、Linq.Unityで探す。
						{
							var obj = attackerShipModel.gameObject
								.Descendants()
								.Where( x => x.name.Equals( cameraStartPos ) )
								.FirstOrDefault();
							if(obj!= null) {
								this.cameraStartPosOnBattleShip = obj.transform.localPosition;
							}
						}
					}
				}
			} else if( !string.IsNullOrEmpty( objectPos ) ) {
				// オブジェクト単位で参照位置が指定されていたらそれを参照位置にする
				var appropriateObject = attackerShipModel.GetAppropriateObjectPos( objectPos );
				if ( appropriateObject != null ) {
					this.cameraStartPosOnBattleShip = appropriateObject.transform.localPosition;
				}
			}


			// LateUpdate and the state trigger read these values on each frame or state entry, so
			// they take effect at once.
			this.isRefPosAttacker = cameraWorkInfo.IsRefPosAttacker;
			this.isRefEffectBase = cameraWorkInfo.IsRefEffectBase;
			this.ignoreRefPosCutArray = cameraWorkInfo.IgnoreRefPosCutArray;

			// カットシーン終了に合わせて、BGMとUI表示を有効化
			cameraAnimator.EndAsObservable( null, 0 )
				.Subscribe( (_) => {
					// FinishCutScene returns early once the controller has been cleared, so an end
					// notification after teardown does nothing.
					this.FinishCutScene();
				});

			// カットシーン中の参照位置を無効にするキーフレーム取得
			var stm = cameraAnimator.GetBehaviour<ObservableStateMachineTrigger>();
			// This runs only when the Animator has an ObservableStateMachineTrigger behaviour. On
			// every state entry the ignore flag is recomputed, and it is true only if the state's
			// name matches an entry of ignoreRefPosCutArray.
			if ( stm != null ) {
				stm.OnStateEnterAsObservable()
					.Subscribe( x => {
						this.isRefPosIgnore = false;
						if(this.ignoreRefPosCutArray != null ) {
							foreach ( string cutName in this.ignoreRefPosCutArray ) {
								if ( x.StateInfo.IsName( cutName ) ) {
									this.isRefPosIgnore = true;
									break;
								}
							}
						}
					});
			}
		} //	public void PlayCutScene( BattlePhaseScript script )


		//! 必ずどこからもこれを通って
		public void FinishCutScene() {

			// Animator が掛かっているか
			if ( this.cameraAnimator.runtimeAnimatorController == null )
				return;

			{
				// The fade duration is split in half. It fades out first, and in the fade-out
				// callback it clears the controller and reference position, tears down via
				// BackToSDBattle and removes the crew cut-in. It then fades in over the other
				// half.
				BattleUIManager.Instance.DoFadeOut( this.battleParameter.DurationOfFadeToCutScene / 2f,
					() => {
						// アニメーションの再生が終わったらカメラの関連付けをキールしてアニメーションを実行しなくする
						this.cameraAnimator.runtimeAnimatorController = null;
						this.cameraStartPosOnBattleShip = Vector3.zero;

						BackToSDBattle();

						{
							BattleUIManager.Instance.RemoveCrewCutInForCutScene();
						}

						BattleUIManager.Instance.DoFadeIn( this.battleParameter.DurationOfFadeToCutScene / 2f );
					} );
			}


		}

		//カットシーンごとに最適な Animator を返す
		private BattleCutSceneCameraWorkInfo GetAppropriateRuntimeAnimatorController( BattleCutSceneType cutSceneType, int cutsceneSeed ) {
			// Picks a camera work by damage modulo the array length; for example, damage 7 with 3
			// entries gives index 1. PlayCutScene uses the result directly, so every cut type it
			// plays needs a case here and a non-empty array.
			int animatorNumber = 0;
			switch ( cutSceneType ) {
				case BattleCutSceneType.CannonAttack:
					{
						int maxAnim = this.cutSceneCameraAnimatorScriptableObject.CannonAttackCameraWorkArray.Length;
						animatorNumber = cutsceneSeed % maxAnim;
						return this.cutSceneCameraAnimatorScriptableObject.CannonAttackCameraWorkArray[animatorNumber];
					}
				case BattleCutSceneType.AirplaneBombAttack:
					{
						int maxAnim = this.cutSceneCameraAnimatorScriptableObject.AirplaneBombAttackCameraWorkArray.Length;
						animatorNumber = cutsceneSeed % maxAnim;
						return this.cutSceneCameraAnimatorScriptableObject.AirplaneBombAttackCameraWorkArray[animatorNumber];
					}
				case BattleCutSceneType.SubmarineTorpedoAttack:
					{
						int maxAnim = this.cutSceneCameraAnimatorScriptableObject.SubmarineTorpedoAttackCameraWorkArray.Length;
						animatorNumber = cutsceneSeed % maxAnim;
						return this.cutSceneCameraAnimatorScriptableObject.SubmarineTorpedoAttackCameraWorkArray[animatorNumber];
					}
				case BattleCutSceneType.DestroyShipTorpedoAttack:
					{
						int maxAnim = this.cutSceneCameraAnimatorScriptableObject.DestroyShipTorpedoAttackCameraWorkArray.Length;
						animatorNumber = cutsceneSeed % maxAnim;
						return this.cutSceneCameraAnimatorScriptableObject.DestroyShipTorpedoAttackCameraWorkArray[animatorNumber];
					}
				case BattleCutSceneType.AntiAirGunCounter:
					{
						int maxAnim = this.cutSceneCameraAnimatorScriptableObject.AntiAirGunAttackCameraWorkArray.Length;
						animatorNumber = cutsceneSeed % maxAnim;
						return this.cutSceneCameraAnimatorScriptableObject.AntiAirGunAttackCameraWorkArray[animatorNumber];
					}
				case BattleCutSceneType.CannonCounter:
					{
						int maxAnim = this.cutSceneCameraAnimatorScriptableObject.CannonCounterCameraWorkArray.Length;
						animatorNumber = cutsceneSeed % maxAnim;
						return this.cutSceneCameraAnimatorScriptableObject.CannonCounterCameraWorkArray[animatorNumber];
					}
				case BattleCutSceneType.TorpedoCounter:
					{
						int maxAnim = this.cutSceneCameraAnimatorScriptableObject.DestroyerTorpedoCounterCameraWorkArray.Length;
						animatorNumber = cutsceneSeed % maxAnim;
						return this.cutSceneCameraAnimatorScriptableObject.DestroyerTorpedoCounterCameraWorkArray[animatorNumber];
					}
			}

			return null;
		}

		// 潜水艦モードに
		private void SetUnderWaterMode() {
			var respectTransform = this.cameraArray[ 0 ].transform;
			UnderwaterCutSceneManager.Instance.ShowCutScene( respectTransform, this.mainCameraGO.transform );
		}

		// cutSceneModelBase6_AirPlane 内のローカル座標をドロップする側が参照して滑空します。
		private void CrashAirplane( int number ) {
			// Only airplane numbers 1 to 5 are handled, mapped one-based to slot number-1. The
			// crash particle is spawned at the origin of that slot's first child.
			if ( number <= 0 || number >= 6 )
				return;

			var airplaneTr = this.airplaneBaseTrArray[ number - 1 ].GetChild( 0 );

			// The sequence spawns the particle immediately and then waits one second.
			var efect = DOTween.Sequence();
			efect.AppendCallback( () => {
				var effect = Instantiate<Transform>( this.effectPrefabs.AirplaneCrashParticlePrefab, airplaneTr, false );
				effect.localPosition = Vector3.zero;
				effect.localRotation = Quaternion.identity;
			} );
			efect.AppendInterval( 1f );
			efect.AppendCallback( () => {
			} );
			efect.Play();
		}

		//! 生成したモデルたちを削除する
		public void RemoveModels() {
			// Undoes CreateModels. It removes the ship models, the airplane models in every slot,
			// and the instantiated children of each bullet base, which it finds by the (Clone)
			// suffix.
			this.attackerShipObject.RemoveModel();
			this.receiverShipObject.RemoveModel();

			foreach ( var airplaneBaseTr in this.airplaneBaseTrArray ) {
				var airplaneObject = airplaneBaseTr .GetComponentInChildren<BattleAirplaneObject>();
				if ( airplaneObject != null ) {
					airplaneObject.RemoveModel();
				}
			}

			foreach ( var bulletBaseTr in this.bulletBaseTrArray ) {
				bulletBaseTr
					.gameObject.Children()
					.Where( x => x.name.EndsWith( "(Clone)" ) ).
					Destroy( false, false );
			}
		}

		public delegate void ResumeSDBattleCallback();
		/// <summary>
		/// Invoked without a null check in BackToSDBattle, so it must be set before any cut scene
		/// finishes.
		/// </summary>
		private ResumeSDBattleCallback resumeSDBattleCallback;

		public void SetResumeSDBattleCallback(ResumeSDBattleCallback resumeSDBattleCallback) {
			this.resumeSDBattleCallback = resumeSDBattleCallback;
		}

		// カメラの参照位置を設定したとき、LateUpdateで設定しないと「オブジェクトに付属するキーフレームによって上書きされ動作を戻されてしまう」ため、LateUpdateで動作が上書きされた後に、こちらを実行
		private void LateUpdate() {
			// 攻撃側に寄って各艦の前後関係がわかるように

			if ( this.cameraStartPosOnBattleShip != Vector3.zero ) {
				if ( isRefPosIgnore ){
					return;
				}
				// This adds to localPosition every frame, which works only because the Animator
				// rewrites the camera's position each frame first. Example: a reference of (0, 5,
				// 10) with the attacker as reference shifts the camera by (-40, 5, 10).
				this.mainCameraTr.localPosition += cameraStartPosOnBattleShip + new Vector3( ( this.isRefPosAttacker ) ? -40 : 40, 0, 0 );

				if(this.isRefEffectBase) {
					for ( int i = 0; i < effectBaseTrArray.Length; ++ i ) {
						// Effect bases have no animator resetting them, so the offset is applied
						// to their starting position each frame.
						effectBaseTrArray[ i ].localPosition = effectBaseOrgPosArray[ i ] + cameraStartPosOnBattleShip + new Vector3( ( this.isRefPosAttacker ) ? -40 : 40, 0, 0 );
					}
				}
			}

		}

		/// <summary>
		/// Runs in this order: hide the objects and reset the camera rig, resume the SD battle, and
		/// restore the UI. It then resets every effect base to its saved position and destroys its
		/// children, stops the sailing sound and hides the underwater scene.
		/// </summary>
		private void BackToSDBattle() {
			// モデルのGameObjectをSetActive(false)
			SetGameObjectsActive( false );

			// スクロールの角度を戻す
			this.resumeSDBattleCallback();

			// UI繋がりを復帰
			BattleUIManager.Instance.ActivateUIItems( true );

			BattleUIManager.Instance.ClearCutsceneOtherInfo();

			for ( int i = 0; i < effectBaseTrArray.Length; ++ i ) {
				effectBaseTrArray[ i ].localPosition = effectBaseOrgPosArray[ i ];
				var gObj = effectBaseTrArray[ i ].gameObject;
				gObj.Children().Destroy( false, false );
			}

			BattleSoundEffectManager.Instance.StopSailingSound();

			// UnderwaterCutScene エフェクト削除
			UnderwaterCutSceneManager.Instance.HideCutScene();
		}
	}	//	class BattleCutSceneManager
}
