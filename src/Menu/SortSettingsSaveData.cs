/*
 * Persists named sort settings as a serializable list with one entry per name, through the
 * JsonSaveData base. Get finds an entry by name, and Update creates or overwrites one and saves at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Marine.Menu
{
    public class SortSettingsSaveData : VELBEVEX.JsonSaveData<SortSettingsSaveData>
    {
        [Serializable]
        public class SortSettings
        {
            public string name;
            public SortType sortTypeMain;
            public SortType sortTypeSub;
            public SortingOrderType sortOrder;
        }

        [SerializeField]
        private List<SortSettings> settings = new List<SortSettings>();

        public SortSettings Get(string name)
        {
            // Linear search returning the first match, or null when no entry has this name.
            return this.settings.FirstOrDefault(x => x.name == name);
        }

        public void Update(string name,ListFilterData data)
        {
            var saveData = Get(name);

            // A new name appends an entry and an existing one is updated in place, so names added
            // through Update stay unique.
            if(saveData == null)
            {
                saveData = new SortSettings();
                saveData.name = name;

                this.settings.Add(saveData);
            }

            saveData.sortOrder = data.sortOrder;
            saveData.sortTypeMain = data.sortTypeMain;
            saveData.sortTypeSub = data.sortTypeSub;

            // Saves after every single change rather than batching updates.
            Save();
        }
    }
}
