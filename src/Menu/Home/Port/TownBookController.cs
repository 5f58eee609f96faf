/*
 * Toggles groups of scene objects by facility type. Check activates every object listed for the
 * given facility's type only while that facility is in the Normal state, and deactivates them in
 * any other state.
 */
using System;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public class TownBookController : MonoBehaviour
    {
        [Serializable]
        public struct Pair
        {
            public FacilityModel.FacilityType type;
            public GameObject[] objects;
        }

        [SerializeField] Pair[] expansionDisableObjects;

        public void Check(FacilityModel model)
        {
            foreach (var data in expansionDisableObjects)
            {
                if (data.type == model.Type)
                {
                    foreach (var obj in data.objects)
                    {
                        obj.SetActive(model.State == FacilityModel.FacilityState.Normal);
                    }
                }
            }
        }
    }
}
