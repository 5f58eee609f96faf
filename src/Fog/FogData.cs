/*
 * Holds start and end fog distances that are set through serialization and can be read but not
 * written from code.
 */
using System;
using UnityEngine;

namespace Marine.Fog
{
    [Serializable]
    public class FogData
    {
        [SerializeField] private float startDistance;
        [SerializeField] private float endDistance;

        public float StartDistance
        {
            get
            {
                return this.startDistance;
            }
        }

        public float EndDistance
        {
            get
            {
                return this.endDistance;
            }
        }
    }
}
