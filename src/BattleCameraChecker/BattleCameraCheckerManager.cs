/*
 * Debug scene controller that lays out a player fleet and an enemy fleet for a chosen engagement
 * type and two formation ids, then points the battle-start camera at them. Once GameManager
 * signals initialization, it fades out the transition and wires the debug manager's three change
 * callbacks. It then sets up a daytime, sunny strait environment and loads the ship models. After
 * loading, and again on every callback, RefreshFleetPosition places and recentres both fleets,
 * moves the edge marker transforms and reinitializes the camera controller, and
 * SetSDBattleStartCamera follows with the current values. The three int fields are the only state
 * these paths share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Marine;
using Marine.Environment;
using Marine.Environment.Field;
using Marine.Skybox;
using Marine.Weather;
using Marine.Battle;

namespace BattleCameraChecker
{
    public class BattleCameraCheckerManager : MonoBehaviour
    {
        [SerializeField]
        BattleCameraCheckerCameraController cameraController;

        [SerializeField]
        BattleDebugManager debugManager;
        
        [SerializeField]
        BattleParameter battleParameter;

        [SerializeField]
        [Header("自艦隊Transform")]
        Transform playerShipsTr;

        [SerializeField]
        [Header("自艦隊の艦艇のTransform")]
        List<Transform> playerShipTrList;

        /// <summary>
        /// Empty transforms that RefreshFleetPosition moves to the fleet's outer edges after
        /// recentring: front and rear at the max and min local z, right and left at the max and min
        /// local x.
        /// </summary>
        [SerializeField]
        [Header("自艦隊の大きさをはかるためのNullオブジェクト")]
        Transform playerShipsFrontTr;
        [SerializeField]
        Transform playerShipsRearTr;
        [SerializeField]
        Transform playerShipsRightTr;
        [SerializeField]
        Transform playerShipsLeftTr;

        [SerializeField]
        [Header("敵艦隊Transform")]
        Transform enemyShipsTr;

        [SerializeField]
        [Header("敵艦隊の艦艇のTransform")]
        List<Transform> enemyShipTrList;

        /// <summary>
        /// Enemy counterparts of the player edge markers, placed the same way.
        /// </summary>
        [SerializeField]
        [Header("敵艦隊の大きさをはかるためのNullオブジェクト")]
        Transform enemyShipsFrontTr;
        [SerializeField]
        Transform enemyShipsRearTr;
        [SerializeField]
        Transform enemyShipsRightTr;
        [SerializeField]
        Transform enemyShipsLeftTr;

        [SerializeField]
        Text situationText;

        /// <summary>
        /// All three values are 1-based; RefreshFleetPosition subtracts 1 to index the
        /// BattleParameter arrays, so 0 or a value past an array's length throws.
        /// </summary>
        int engageType = 1;
        int playerFormationId = 1;
        int enemyFormationId = 1;

        void Start()
        {
            var gameManager = SingletonMonoBehaviour<GameManager>.Instance;
            // The rest of the setup waits in OnInitialized, which runs only when GameManager
            // raises InitializedEvent.
            gameManager.InitializedEvent += OnInitialized;
        }

        void OnInitialized()
        {
            TransitionManager.FadeOut();

            // Each of the three callbacks stores its new value, relays out both fleets, then sets
            // the start camera, so the camera call comes after the layout and after the
            // controller's Initialize at the end of RefreshFleetPosition.
            debugManager.changeApproachType = (engageType) =>
            {
                this.engageType = engageType;
                RefreshFleetPosition();
                cameraController.SetSDBattleStartCamera(this.engageType, playerFormationId, enemyFormationId);
            };
            debugManager.changePlayerFormationId = (formationId) =>
            {
                this.playerFormationId = formationId;
                RefreshFleetPosition();
                cameraController.SetSDBattleStartCamera(this.engageType, playerFormationId, enemyFormationId);
            };
            debugManager.changeEnemyFormationId = (formationId) =>
            {
                this.enemyFormationId = formationId;
                RefreshFleetPosition();
                cameraController.SetSDBattleStartCamera(this.engageType, playerFormationId, enemyFormationId);
            };

            var environmentManager = SingletonMonoBehaviour<EnvironmentManager>.Instance;
            environmentManager.Setup(SkyboxTime.Daytime, WeatherKind.Sunny, FieldType.Strait);

            // The first layout and camera placement happen only once CreateModels reports
            // completion.
            CreateModels(() =>
            {
                RefreshFleetPosition();
                cameraController.SetSDBattleStartCamera(this.engageType, playerFormationId, enemyFormationId);
            });
        }

        void RefreshFleetPosition()
        {
            ShowCurrentSituationText();

            // The player fleet root is fixed at world (10,0,0); only the enemy root's position and
            // rotation depend on engageType, e.g. engageType 2 reads FleetPositionAndSpeedList[1].
            playerShipsTr.position = new Vector3(10f, 0f, 0f);

            var fleetPositionAndSpeed = battleParameter.FleetPositionAndSpeedList[engageType - 1];
            enemyShipsTr.position = fleetPositionAndSpeed.EnemyShipsPositionWhenSDBattleStart;
            enemyShipsTr.eulerAngles = fleetPositionAndSpeed.EnemyShipsRotationWhenSDBattleStart;

            var playerShipFormationPosition = battleParameter.FormationPositionArray[playerFormationId - 1];
            var enemyShipFormationPosition = battleParameter.FormationPositionArray[enemyFormationId - 1];

            // Ships are matched to formation slots by index, so ShipPositionArray needs at least
            // as many entries as the ship list.
            for (int i = 0; i < playerShipTrList.Count; i++)
            {
                var shipTr = playerShipTrList[i];
                shipTr.localPosition = playerShipFormationPosition.ShipPositionArray[i];
            }

            // Bounds count only ships whose transform has children, so empty slots are still
            // placed but are ignored here; at least one ship must have a child, or Min and Max
            // throw on the empty sequence.
            float playerShipsMinX = playerShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.x);
            float playerShipsMaxX = playerShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.x);

            float playerShipsMinZ = playerShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.z);
            float playerShipsMaxZ = playerShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.z);

            // Midpoint of the bounding box on x and z; subtracting it centres the formation on the
            // fleet root. Example: x from 0 to 4 and z from -2 to 6 give an offset of (2,0,2),
            // which moves the ships to x -2..2 and z -4..4.
            Vector3 addShipPosition = new Vector3((playerShipsMinX + playerShipsMaxX) / 2f, 0f, (playerShipsMinZ + playerShipsMaxZ) / 2f);

            for (int i = 0; i < playerShipTrList.Count; i++)
            {
                var shipTr = playerShipTrList[i];
                shipTr.localPosition = playerShipFormationPosition.ShipPositionArray[i] - addShipPosition;
            }

            // Bounds are recomputed after centring, so the markers sit symmetric about the root:
            // front z=4, rear z=-4, right x=2, left x=-2 for the example above.
            playerShipsMinX = playerShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.x);
            playerShipsMaxX = playerShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.x);
            playerShipsMinZ = playerShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.z);
            playerShipsMaxZ = playerShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.z);

            playerShipsFrontTr.localPosition = new Vector3(0f, 0f, playerShipsMaxZ);
            playerShipsRearTr.localPosition = new Vector3(0f, 0f, playerShipsMinZ);
            playerShipsRightTr.localPosition = new Vector3(playerShipsMaxX, 0f, 0f);
            playerShipsLeftTr.localPosition = new Vector3(playerShipsMinX, 0f, 0f);

            for (int i = 0; i < enemyShipTrList.Count; i++)
            {
                var shipTr = enemyShipTrList[i];
                shipTr.localPosition = enemyShipFormationPosition.ShipPositionArray[i];
            }

            float enemyShipsMinX = enemyShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.x);
            float enemyShipsMaxX = enemyShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.x);

            float enemyShipsMinZ = enemyShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.z);
            float enemyShipsMaxZ = enemyShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.z);

            Vector3 enemyAddShipPosition = new Vector3((enemyShipsMinX + enemyShipsMaxX) / 2f, 0f, (enemyShipsMinZ + enemyShipsMaxZ) / 2f);

            // Same centring as the player fleet, but it subtracts from the local position just
            // assigned instead of re-reading the formation array.
            for (int i = 0; i < enemyShipTrList.Count; i++)
            {
                var shipTr = enemyShipTrList[i];
                shipTr.localPosition = shipTr.localPosition - enemyAddShipPosition;
            }

            enemyShipsMinX = enemyShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.x);
            enemyShipsMaxX = enemyShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.x);
            enemyShipsMinZ = enemyShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.z);
            enemyShipsMaxZ = enemyShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.z);

            enemyShipsFrontTr.localPosition = new Vector3(0f, 0f, enemyShipsMaxZ);
            enemyShipsRearTr.localPosition = new Vector3(0f, 0f, enemyShipsMinZ);
            enemyShipsRightTr.localPosition = new Vector3(enemyShipsMaxX, 0f, 0f);
            enemyShipsLeftTr.localPosition = new Vector3(enemyShipsMinX, 0f, 0f);

            // Called last, after both fleets and all markers have moved.
            cameraController.Initialize();
        }

        /// <summary>
        /// Loads battle prefabs through the BattleAssetBundleLoader on this GameObject, then
        /// rebuilds the model on every ship in both lists; each ship transform must carry a
        /// BattleShipObject component.
        /// </summary>
        void CreateModels(Action onCompleted)
        {
            var battleAssetBundleLoader = gameObject.GetComponent<BattleAssetBundleLoader>();

            battleAssetBundleLoader.LoadPrefabsFromAssetBundle(
                new int[] { 1 }, 
                new int[] { 11 },
                () =>
                {
                    foreach (var playerShip in playerShipTrList)
                    {
                        var shipObject = playerShip.GetComponent<BattleShipObject>();
                        shipObject.Recreate(1, true);
                    }

                    foreach (var enemyShip in enemyShipTrList)
                    {
                        var shipObject = enemyShip.GetComponent<BattleShipObject>();
                        shipObject.Recreate(1, true);
                    }

                    // UniRx DelayFrame defers onCompleted by 30 frames, so the layout that follows
                    // runs on a later frame than the Recreate calls.
                    this.DelayFrame(30).Subscribe((x) =>
                    {
                        onCompleted();
                    });
                });
        }

        void ShowCurrentSituationText()
        {
            // Shows the three current values on separate lines; it is refreshed at the start of
            // every layout.
            situationText.text = $"engageType:{engageType}\nplayerFormationId:{playerFormationId}\nenemyFormationId:{enemyFormationId}";
        }
    }
}
