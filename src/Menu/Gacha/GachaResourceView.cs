/*
 * Shows one resource area out of several and writes counts into its texts. SetType must run before
 * SetItemNum, which writes into the area SetType chose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{
    public class GachaResourceView : MonoBehaviour
    {
        public enum ResourceType
        {
            Ingot = 0,
            Point = 1,
            Ticket = 2,
            EventTicket = 3,
        }

        [Serializable]
        public class Resource
        {
#pragma warning disable 0649
            public GameObject area;
            public Text[] items;
#pragma warning restore 0649
        }

        [SerializeField] Resource[] resourceList;

        Resource current;

        public void SetType(ResourceType type)
        {
            for (int i = 0; i < resourceList.Length; i++)
            {
                var r = resourceList[i];
                // An enum's hash code equals its numeric value here, so Ticket (2) shows
                // resourceList[2] and hides every other area. When no index matches, current keeps
                // its previous value.
                var show = (i == type.GetHashCode());
                r.area.SetActive(show);
                // 現在表示中の参照を保存(上のshowと同じ値)
                current = show ? r : current;
            }
        }

        public void SetItemNum(int[] num)
        {
            // num needs at least as many entries as the area has texts; extra entries are ignored.
            for (int i = 0; i < current.items.Length; i++)
            {
                current.items[i].text = num[i].ToString();
            }
        }
    }
}
