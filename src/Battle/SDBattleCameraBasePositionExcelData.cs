/*
 * Holds battle camera base position rows as a ScriptableObject asset. Each serializable Param row
 * pairs an engagement type with player and enemy formation ids and position ids, and adds two
 * float aim values and three integer camera offsets. The rows are kept in the public param list in
 * their serialized order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Marine.Battle
{
    /// <summary>
    /// The code shown here has no lookup by key, so callers must search param themselves to match
    /// engage type, formations and positions.
    /// </summary>
    public class SDBattleCameraBasePositionExcelData : ScriptableObject
    {
        /// <summary>帳票</summary>
        [System.SerializableAttribute()]
        public class Param
        {
            /// <summary>
            /// Each private field carries SerializeField so Unity stores it, and it is read and
            /// written through the public property paired with it.
            /// </summary>
            [SerializeField] private int engageType;
            public int EngageType { get { return this.engageType; } set { this.engageType = value; } }

            [SerializeField] private int playerFormationId;
            public int PlayerFormationId { get { return this.playerFormationId; } set { this.playerFormationId = value; } }

            [SerializeField] private int enemyFormationId;
            public int EnemyFormationId { get { return this.enemyFormationId; } set { this.enemyFormationId = value; } }

            [SerializeField] private int playerPosId;
            public int PlayerPosId { get { return this.playerPosId; } set { this.playerPosId = value; } }

            [SerializeField] private int enemyPosId;
            public int EnemyPosId { get { return this.enemyPosId; } set { this.enemyPosId = value; } }

            /// <summary>
            /// The two aim values are floats, while the camera offsets below are whole numbers.
            /// </summary>
            [SerializeField] private float aimPositionRate;
            public float AimPositionRate { get { return this.aimPositionRate; } set { this.aimPositionRate = value; } }

            [SerializeField] private float aimPositionUp;
            public float AimPositionUp { get { return this.aimPositionUp; } set { this.aimPositionUp = value; } }

            /// <summary>
            /// The camera offsets are ints, so a fractional offset can't be stored, and any
            /// fraction is lost before it reaches the asset.
            /// </summary>
            [SerializeField] private int cameraPosFront;
            public int CameraPosFront { get { return this.cameraPosFront; } set { this.cameraPosFront = value; } }

            [SerializeField] private int cameraPosRight;
            public int CameraPosRight { get { return this.cameraPosRight; } set { this.cameraPosRight = value; } }

            [SerializeField] private int cameraPosUp;
            public int CameraPosUp { get { return this.cameraPosUp; } set { this.cameraPosUp = value; } }

            /// <summary>
            /// Copies all ten values from another row through the properties and overwrites this
            /// row's values. All the fields are value types, so the two rows share no state
            /// afterward. A null argument throws NullReferenceException on the first read. The
            /// method is virtual, so a derived row can copy extra fields too.
            /// </summary>
            public virtual void SetData(Param param)
            {
                this.EngageType = param.EngageType;
                this.PlayerFormationId = param.PlayerFormationId;
                this.EnemyFormationId = param.EnemyFormationId;
                this.PlayerPosId = param.PlayerPosId;
                this.EnemyPosId = param.EnemyPosId;
                this.AimPositionRate = param.AimPositionRate;
                this.AimPositionUp = param.AimPositionUp;
                this.CameraPosFront = param.CameraPosFront;
                this.CameraPosRight = param.CameraPosRight;
                this.CameraPosUp = param.CameraPosUp;
            }
        }
        /// <summary>
        /// The initializer means a newly created asset starts with an empty list instead of null,
        /// and Unity serializes this public field with the asset.
        /// </summary>
        public List<Param> param = new List<Param>();
    }
}
