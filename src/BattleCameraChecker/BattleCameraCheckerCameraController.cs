/*
 * Lays out a player fleet and an enemy fleet in a scene, then places and aims a camera using a row
 * from a camera table for the battle start. Initialize derives the four corner markers of each
 * fleet from its front, rear, left and right markers and wires two buttons. One button puts the
 * player group's main point at the world origin and the other puts the enemy group's there,
 * parking the other fleet at x = 100. SetSDBattleStartCamera then finds the table row for the
 * engage type and both formation ids. It offsets the camera from the player group along the
 * player-to-enemy direction and points it between one reference point picked on each fleet.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BattleCameraChecker
{
  public class BattleCameraCheckerCameraController : MonoBehaviour
  {
    [SerializeField]
    private Camera[] cameraArray;

    //自艦隊配置用データ
    [SerializeField]
    private Transform playerMainTr;

    [SerializeField]
    private Transform playersTr;

    [SerializeField, Header("自艦隊の大きさをはかるためのNullオブジェクト")]
    private Transform playerShipsFrontTr;

    [SerializeField]
    private Transform playerShipsRearTr;

    [SerializeField]
    private Transform playerShipsRightTr;

    [SerializeField]
    private Transform playerShipsLeftTr;

    [SerializeField]
    private Transform playerShipsVirtualFrontTr;

    [SerializeField]
    private Transform playerShipsVirtualRearTr;

    /// <summary>
    /// The four corner transforms on each side are overwritten by Initialize, so their Inspector
    /// positions do not survive it.
    /// </summary>
    [SerializeField]
    private Transform playerShipsFrontRightTr;

    [SerializeField]
    private Transform playerShipsFrontLeftTr;

    [SerializeField]
    private Transform playerShipsRearRightTr;

    [SerializeField]
    private Transform playerShipsRearLeftTr;

    //敵艦隊の配置用データ
    [SerializeField]
    private Transform enemyMainTr;

    [SerializeField]
    private Transform enemiesTr;

    [SerializeField, Header("敵艦隊の大きさをはかるためのNullオブジェクト")]
    private Transform enemyShipsFrontTr;

    [SerializeField]
    private Transform enemyShipsRearTr;

    [SerializeField]
    private Transform enemyShipsRightTr;

    [SerializeField]
    private Transform enemyShipsLeftTr;

    [SerializeField]
    private Transform enemyShipsVirtualFrontTr;

    [SerializeField]
    private Transform enemyShipsVirtualRearTr;

    [SerializeField]
    private Transform enemyShipsFrontRightTr;

    [SerializeField]
    private Transform enemyShipsFrontLeftTr;

    [SerializeField]
    private Transform enemyShipsRearRightTr;

    [SerializeField]
    private Transform enemyShipsRearLeftTr;

    //カメラ用データ
    [SerializeField, Header("CameraTrace")]
    private Transform cameraTraceTr;

    //照準点用データ
    [SerializeField, Header("Aim")]
    private Transform aimTr;

    [SerializeField]
    private Transform playerMark;

    [SerializeField]
    private Transform enemyMark;

    [SerializeField, Header("SDバトルのカメラの基本位置と注視点パターンExcelデータ")]
    private Marine.Battle.SDBattleCameraBasePositionExcelData sdBattleCameraBasePosition;

    //エントリー時の艦隊の位置を、互いの陣形の中心位置が互いの目の前に来るよう配置
    [SerializeField]
    private Button entrySettingButton;

    //エントリー時の艦隊の位置を
    [SerializeField]
    private Button encountSettingButton;

    /// <summary>自艦隊の仮想位置と、自分から見た方向を計算する</summary>
    public void Initialize()
    {
      // Each corner is the sum of two edge offsets, e.g. front (0,0,5) plus right (3,0,0) gives
      // front-right (3,0,5).
      playerShipsFrontRightTr.localPosition = playerShipsFrontTr.localPosition + playerShipsRightTr.localPosition;
      playerShipsFrontLeftTr.localPosition = playerShipsFrontTr.localPosition + playerShipsLeftTr.localPosition;
      playerShipsRearRightTr.localPosition = playerShipsRearTr.localPosition + playerShipsRightTr.localPosition;
      playerShipsRearLeftTr.localPosition = playerShipsRearTr.localPosition + playerShipsLeftTr.localPosition;

      enemyShipsFrontRightTr.localPosition = enemyShipsFrontTr.localPosition + enemyShipsRightTr.localPosition;
      enemyShipsFrontLeftTr.localPosition = enemyShipsFrontTr.localPosition + enemyShipsLeftTr.localPosition;
      enemyShipsRearRightTr.localPosition = enemyShipsRearTr.localPosition + enemyShipsRightTr.localPosition;
      enemyShipsRearLeftTr.localPosition = enemyShipsRearTr.localPosition + enemyShipsLeftTr.localPosition;

      // Each call to Initialize adds another subscription, so calling it twice makes every click
      // run the handler twice.
      entrySettingButton.OnClickAsObservable().Subscribe(_ =>
      {
        // Zeroing the group first means playerMainTr.position is read with playersTr at the
        // origin. If playerMainTr moves with the group, negating it lands the main point on the
        // world origin: an offset of (2,0,-3) moves the group to (-2,0,3).
        playersTr.position = Vector3.zero;
        playersTr.position = -playerMainTr.position;
        playerMark.position = new Vector3(0f, 0.1f, 0f);
        enemiesTr.position = new Vector3(100f, 0f, 0f);
        enemyMark.position = new Vector3(100f, 0f, 0f);
      });

      encountSettingButton.OnClickAsObservable().Subscribe(_ =>
      {
        enemiesTr.position = Vector3.zero;
        enemiesTr.position = -enemyMainTr.position;
        enemiesTr.eulerAngles = new Vector3(0f, 270f, 0f);
        enemyMark.position = new Vector3(0f, 0.1f, 0f);
        playersTr.position = new Vector3(100f, 0f, 0f);
        playerMark.position = new Vector3(100f, 0f, 0f);
      });
    }

    /// <summary>
    /// SDバトル開始時のカメラ位置
    /// </summary>
    public void SetSDBattleStartCamera(int engageType,int playerFormationId,int enemyFormationId)
    {
      // Direction from the player group root to the enemy group root. If the two coincide, Unity's
      // normalized returns a zero vector, and the camera then moves only upward.
      var difVec = (enemiesTr.position - playersTr.position).normalized;

      //角度から 90度右側にずらしているので基本は右
      var rightVec = Quaternion.Euler(0f, 90f, 0f) * difVec;

      //陣形情報からポジションを取得
      var data = GetCameraBasePositionData(engageType, playerFormationId, enemyFormationId);

      //位置計算
      var cameraPos = playersTr.position
        + difVec * data.CameraPosFront
        + rightVec * data.CameraPosRight
        + Vector3.up * data.CameraPosUp;

      // Example: players at the origin, enemies at (100,0,0), CameraPosFront -10, CameraPosRight
      // 5, CameraPosUp 3 gives a camera at (-10,3,-5), behind the player fleet and to its right.
      this.transform.position = cameraPos;

      //照準位置周りも補正
      var playerPosVec = GetPlayerBasePos(data.PlayerPosId);//プレイヤー陣形用の対象を取得
      var enemyPosVec = GetEnemyBasePos(data.EnemyPosId);//敵陣形用の対象を取得

      var aimPosUp = data.AimPositionUp;
      var aimPosRate = data.AimPositionRate;

      //照準位置を指定されたパラメータに合わせて決定
      playerMark.transform.position = (playerPosVec + Vector3.up*0.2f);
      enemyMark.transform.position = (enemyPosVec + Vector3.up * 0.2f);

      // AimPositionRate blends from the player point (0) to the enemy point (1), and Unity's Lerp
      // clamps it to that range. With points at x = 0 and x = 100 and a rate of 0.3, the aim is at
      // x = 30, then raised by AimPositionUp.
      var calcPoint = Vector3.Lerp(playerPosVec, enemyPosVec, aimPosRate) + Vector3.up * aimPosUp;

      // LookAt aims from the current position, so it must come after the camera is moved.
      this.transform.LookAt(calcPoint);
    }

    /// <summary>
    /// 艦隊配置情報から見たカメラの基本位置情報を取得
    /// </summary>
    /// <param name="engageType"></param>
    /// <param name="playerFormationId"></param>
    /// <param name="enemyFormationId"></param>
    /// <returns></returns>
    private Marine.Battle.SDBattleCameraBasePositionExcelData.Param GetCameraBasePositionData(int engageType, int playerFormationId, int enemyFormationId)
    {
      // Returns the first row whose three keys all match. With no match, FirstOrDefault yields the
      // default value of Param.
      return sdBattleCameraBasePosition.param.FirstOrDefault(x =>
        x.EngageType == engageType
        && x.PlayerFormationId == playerFormationId
        && x.EnemyFormationId == enemyFormationId);
    }

    /// <summary>
    /// プレイヤーの基本設定位置を取得
    /// </summary>
    /// <param name="playerPosId"></param>
    /// <returns></returns>
    private Vector3 GetPlayerBasePos(int playerPosId)
    {
      // Ids follow a three-by-three grid: 1 to 3 run front to rear on the left, 4 to 6 down the
      // centre, and 7 to 9 on the right. Id 0 is the main point, and 5 and any unknown id give the
      // group root.
      switch (playerPosId)
      {
        case 0:
          return playerMainTr.position;
        case 1:
          return playerShipsFrontLeftTr.position;
        case 2:
          return playerShipsLeftTr.position;
        case 3:
          return playerShipsRearLeftTr.position;
        case 4:
          return playerShipsFrontTr.position;
        case 5:
          return playersTr.position;
        case 6:
          return playerShipsRearTr.position;
        case 7:
          return playerShipsFrontRightTr.position;
        case 8:
          return playerShipsRightTr.position;
        case 9:
          return playerShipsRearRightTr.position;
        default:
          return playersTr.position;
      }
    }

    /// <summary>
    /// 敵の基本設定位置を取得
    /// </summary>
    /// <param name="enemyPosId"></param>
    /// <returns></returns>
    private Vector3 GetEnemyBasePos(int enemyPosId)
    {
      // Uses the same id grid as GetPlayerBasePos, applied to the enemy transforms.
      switch (enemyPosId)
      {
        case 0:
          return enemyMainTr.position;
        case 1:
          return enemyShipsFrontLeftTr.position;
        case 2:
          return enemyShipsLeftTr.position;
        case 3:
          return enemyShipsRearLeftTr.position;
        case 4:
          return enemyShipsFrontTr.position;
        case 5:
          return enemiesTr.position;
        case 6:
          return enemyShipsRearTr.position;
        case 7:
          return enemyShipsFrontRightTr.position;
        case 8:
          return enemyShipsRightTr.position;
        case 9:
          return enemyShipsRearRightTr.position;
        default:
          return enemiesTr.position;
      }
    }
  }
}
