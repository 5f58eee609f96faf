/*
 * Gives FieldManager the shared material of a loaded field mesh so its texture can be replaced.
 */
using System;
using UnityEngine;

namespace Marine.Environment.Field
{
    public class FieldView : MonoBehaviour
    {
        [SerializeField]
        private Material sharedMaterial;

        public Material SharedMaterial
        {
            get
            {
                return this.sharedMaterial;
            }
        }
    }
}
