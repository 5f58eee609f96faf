/*
 * Asset holding the sea prefab, the town book prefab and a list of facility positions keyed by
 * facility type. FindFacilityPlacementData returns the first entry whose type matches, or null
 * when none does, so a duplicated type resolves to its earliest entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    [CreateAssetMenu(menuName = "ScriptableObject/Home/Port/FacilityPlacementDataSet")]
    public class FacilityPlacementDataSet : ScriptableObject
    {
        [SerializeField]
        GameObject sea;

        [SerializeField]
        TownBookController book;

        [SerializeField]
        List<FacilityPlacementData> facilitys;


        public GameObject SeaPrefab
        {
            get { return sea; }
        }

        public TownBookController BookPrefab
        {
            get { return book; }
        }

        public List<FacilityPlacementData> Facilitys
        {
            get { return facilitys; }

        }

        public FacilityPlacementData FindFacilityPlacementData(FacilityModel.FacilityType type)
        {
            return facilitys.Where(o => o.Type == type).FirstOrDefault();
        }

        /// <summary>
        /// Pairs a facility type with its 2D placement position.
        /// </summary>
        [Serializable]
        public class FacilityPlacementData
        {
            [SerializeField]
            FacilityModel.FacilityType type;

            [SerializeField]
            Vector2 position;

            public FacilityModel.FacilityType Type
            {
                get { return type; }
            }

            public Vector2 Position
            {
                get { return position; }
            }
        }
    }
}
