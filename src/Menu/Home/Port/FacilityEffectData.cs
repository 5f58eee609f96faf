/*
 * Asset of smoke particle placements, keyed either by facility type plus image id or by town id
 * plus image id. Each generate method takes the first matching entry. For every SmokeEffect in it,
 * the method instantiates the effect's prefab once per listed position as a child of the given
 * transform and sets that position as its local position. When no entry matches, nothing is
 * spawned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.Menu.Home.Port
{

    [CreateAssetMenu(menuName = "ScriptableObject/Home/Port/FacilityEffectData")]
    public class FacilityEffectData : ScriptableObject
    {
        [SerializeField] List<FacilityData> facilityDataList;
        [SerializeField] List<BackgroundData> backgroundDataList;

        public void GenerateSmoke(Transform facilityTr, FacilityModel.FacilityType facilityType, int imageId)
        {
            // FirstOrDefault takes the first matching entry, so any later entry with the same key
            // is ignored.
            FacilityData facilityData = facilityDataList.FirstOrDefault(x => x.FacilityType == facilityType && x.ImageId == imageId);

            if(facilityData != null)
            {
                foreach (SmokeEffect smokeEffect in facilityData.SmokeEffectList)
                {
                    foreach (Vector3 smokePos in smokeEffect.SmokePositionArray)
                    {
                        // Positions are local to facilityTr, so the smoke follows the facility
                        // wherever it is placed; for example, two effects with three positions
                        // each spawn six instances.
                        Transform tra = Instantiate(smokeEffect.SmokeParticlePrefab, facilityTr);
                        tra.localPosition = smokePos;
                    }
                }
            }
        }

        public void GenerateBackgroundSmoke(Transform parent, int townId, int imageId)
        {
            // Same lookup and spawning as GenerateSmoke, keyed by town id and image id and
            // parented under parent.
            BackgroundData backgroundData = backgroundDataList.FirstOrDefault(x => x.TownId == townId && x.ImageId == imageId);

            if (backgroundData != null)
            {
                foreach (SmokeEffect smokeEffect in backgroundData.SmokeEffectList)
                {
                    foreach (Vector3 smokePos in smokeEffect.SmokePositionArray)
                    {
                        Transform tra = Instantiate(smokeEffect.SmokeParticlePrefab, parent);
                        tra.localPosition = smokePos;
                    }
                }
            }
        }

        /// <summary>
        /// Facility type and image id form the lookup key, and smokeEffectList is what gets spawned
        /// for a match.
        /// </summary>
        [Serializable]
        public class FacilityData
        {
            [SerializeField] FacilityModel.FacilityType facilityType;

            [SerializeField] int imageId;

            [SerializeField] List<SmokeEffect> smokeEffectList;

            public FacilityModel.FacilityType FacilityType
            {
                get { return facilityType; }
            }

            public int ImageId
            {
                get { return imageId; }
            }

            public List<SmokeEffect> SmokeEffectList
            {
                get { return smokeEffectList; }
            }
        }

        /// <summary>
        /// Town-keyed counterpart of FacilityData, read by GenerateBackgroundSmoke.
        /// </summary>
        [Serializable]
        public class BackgroundData
        {
            [SerializeField] int townId;

            [SerializeField] int imageId;

            [SerializeField] List<SmokeEffect> smokeEffectList;

            public int TownId
            {
                get { return townId; }
            }

            public int ImageId
            {
                get { return imageId; }
            }

            public List<SmokeEffect> SmokeEffectList
            {
                get { return smokeEffectList; }
            }
        }

        /// <summary>
        /// One prefab together with every local position it is spawned at; an empty array spawns
        /// nothing.
        /// </summary>
        [Serializable]
        public class SmokeEffect
        {
            [SerializeField] Transform smokeParticlePrefab;

            [SerializeField] Vector3[] smokePositionArray;

            public Transform SmokeParticlePrefab
            {
                get { return smokeParticlePrefab; }
            }

            public Vector3[] SmokePositionArray
            {
                get { return smokePositionArray; }
            }
        }
    }
}
