/*
 * Holds, as a Unity asset, the target objects and the target shader for material replacement, each
 * readable and replaceable through a property.
 */
namespace Marine.Tools.Ship.MaterialReplace
{
    using System.Collections.Generic;
    using UnityEngine;

    using Object = UnityEngine.Object;


    public class ReplaceConfig : ScriptableObject
    {

        [SerializeField]
        List<GameObject> targetObjects;

        [SerializeField]
        Shader targetShader;



        public const string DefaultMaterialSaveFolderPath = "Assets";


        public List<GameObject> TargetObjects
        {
            get
            {
                return this.targetObjects;
            }
            set
            {
                // The list reference itself is stored, so later edits the caller makes to that
                // list also change this config.
                this.targetObjects = value;
            }
        }

        public Shader TargetShader
        {
            get
            {
                return this.targetShader;
            }
            set
            {
                this.targetShader = value;
            }
        }

    }
}
