/*
 * Test harness that moves two fleets in a loop and steers a camera to keep both in frame. Start
 * reads one speed and start-pose entry from BattleParameter by engageType and places the fleets.
 * Every frame, each fleet root then moves along its own forward axis, and both snap back to their
 * start positions after 90 seconds. LateUpdate, which runs after that movement, aims the camera at
 * the fleets' midpoint from a point beside them. It also widens the field of view to fit the
 * fleets' spread, as measured by GetAperture.
 */
using System.Linq;
using Marine.Battle;
using UniRx;
using UniRx.Triggers;
using Unity.Linq;
using UnityEngine;

namespace Marine.TestCameraWork
{
    public class TestCameraWorkManager : MonoBehaviour
    {
        [SerializeField]
        private Transform playerShipsTr;
        
        [SerializeField]
        private Transform enemyShipsTr;
        
        [SerializeField]
        private Transform cameraObjectTr;

        [SerializeField]
        private Camera mainCamera;

        [SerializeField]
        private int engageType;

        [SerializeField]
        Vector3[] playerStartPos;

        Vector3[] enemyStartPos;

        Vector3[] enemyRotation;
        
        [SerializeField]
        private BattleParameter battleParameter;
        
        private void Start()
        {
            // engageType indexes the list directly, so it must be a valid index.
            var positionAndSpeed = battleParameter.FleetPositionAndSpeedList[engageType];
            
            playerShipsTr.position = Vector3.zero;
            enemyShipsTr.position = positionAndSpeed.EnemyShipsPositionWhenSDBattleStart;
            // Enemy rotation is set only here; the loop reset below restores positions but not
            // rotations.
            enemyShipsTr.eulerAngles = positionAndSpeed.EnemyShipsRotationWhenSDBattleStart;

            var time = 0f;

            this.UpdateAsObservable()
                .Subscribe(x =>
                {
                    // Displacement is forward times frame time times speed, so speeds are in units
                    // per second.
                    playerShipsTr.position += playerShipsTr.forward * Time.deltaTime * positionAndSpeed.PlayerShipsSpeed;
                    enemyShipsTr.position += enemyShipsTr.forward * Time.deltaTime * positionAndSpeed.EnemyShipsSpeed;

                    time += Time.deltaTime;
                    // After 90 seconds of accumulated frame time, both fleets jump back to their
                    // start positions. Any time past 90 is dropped when time is set to 0.
                    if (time > 90)
                    {
                        playerShipsTr.position = Vector3.zero;
                        enemyShipsTr.position = positionAndSpeed.EnemyShipsPositionWhenSDBattleStart;
                        time = 0;
                    }
                });
            
            this.LateUpdateAsObservable()
                .Subscribe(x =>
                {
                    var lookPosition = Vector3.Lerp(playerShipsTr.position, enemyShipsTr.position, 0.5f);
                    cameraObjectTr.LookAt(lookPosition);
                    var v1 = (enemyShipsTr.position - playerShipsTr.position).normalized;
                    // Rotating the player-to-enemy direction 90 degrees about the vertical axis
                    // gives a sideways direction. The camera sits 30 units along it and 20 units
                    // up from the midpoint, which is about 36.06 units away when the fleets are
                    // level.
                    var v2 = Quaternion.Euler(0, 90, 0) * v1;
                    var v3 = lookPosition + v2 * 30f + Vector3.up * 20f;
                    cameraObjectTr.position = v3;

                    var aperture = GetAperture();
                    
                    var distance = Vector3.Distance(lookPosition, v3);
                    // Field of view is twice the arctangent of half the aperture over the
                    // distance, in degrees, with a floor of 35. At distance 36.06, an aperture of
                    // 60 gives about 79.5 degrees, while an aperture of 10 gives about 15.8 and is
                    // raised to 35.
                    var td = Mathf.Atan2(aperture * 0.5f, distance) * Mathf.Rad2Deg * 2;
                    if (td < 35)
                    {
                        td = 35;
                    }
                    mainCamera.fieldOfView = td;
                    
                });
        }
        
        private float GetPlayerMinX()
        {
            return playerShipsTr.gameObject.Children().Min(x => x.transform.position.x);
        }
        
        private float GetPlayerMaxX()
        {
            return playerShipsTr.gameObject.Children().Max(x => x.transform.position.x);
        }
        
        private float GetEnemyMinX()
        {
            return enemyShipsTr.gameObject.Children().Min(x => x.transform.position.x);
        }
        
        private float GetEnemyMaxX()
        {
            return enemyShipsTr.gameObject.Children().Max(x => x.transform.position.x);
        }
        
        //初期位置と自船団最後尾、敵初期位置と敵船団最後尾の対角線の長さを知る。
        private float GetAperture()
        {
            // On each horizontal axis this picks the outer edge of each fleet. When the player
            // root has the lower x, it takes the smallest player child x and the largest enemy
            // child x; otherwise it takes the largest player x and the smallest enemy x. The same
            // rule applies to z. The result is the ground-plane distance between the two corners,
            // and each root needs at least one child, as Min and Max throw on an empty sequence.
            var playerPosition = playerShipsTr.position;
            var enemyPosition = enemyShipsTr.position;

            float minX;    
            float maxY1;
            if (playerPosition.x < enemyPosition.x)
            {
                minX = playerShipsTr.gameObject.Children().Min(x => x.transform.position.x);
                maxY1 = enemyShipsTr.gameObject.Children().Max(x => x.transform.position.x);
            }
            else
            {
                minX = playerShipsTr.gameObject.Children().Max(x => x.transform.position.x);
                maxY1 = enemyShipsTr.gameObject.Children().Min(x => x.transform.position.x);
            }
            
            float minY;
            float maxY;
            if (playerPosition.z < enemyPosition.z)
            {
                minY = playerShipsTr.gameObject.Children().Min(x => x.transform.position.z);
                maxY = enemyShipsTr.gameObject.Children().Max(x => x.transform.position.z);
            }
            else
            {
                minY = playerShipsTr.gameObject.Children().Max(x => x.transform.position.z);
                maxY = enemyShipsTr.gameObject.Children().Min(x => x.transform.position.z);
            }

            return Vector3.Distance(new Vector3(minX,0,minY), new Vector3(maxY1, 0, maxY));
        }
    }
}
