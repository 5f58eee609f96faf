/*
 * Keeps a batch of prefab copies, all parented under one GameObject. Init must run before Create.
 * Create destroys any earlier batch and builds a new one, and ForLoop passes each current copy to
 * the action along with its index.
 */
using System;
using UnityEngine;

namespace Marine.Menu.Enhance
{
    public class EnhanceMaterialList<T> where T : MonoBehaviour
    {
        public T[] Items {get {return items;}}

        private GameObject gameObject;
        private T prefab;
        private T[] items;

        public void Init(T prefab, GameObject gameObject)
        {
            this.prefab = prefab;
            this.gameObject = gameObject;
        }

        /// <summary>
        /// With worldPositionStays false, each copy keeps its local layout under the parent. With
        /// num 0 an empty array remains, so ForLoop does nothing.
        /// </summary>
        public void Create(int num)
        {
            Remove();

            items = new T[num];
            for (int i = 0; i < num; i++)
            {
                var item = UnityEngine.Object.Instantiate(prefab);
                item.transform.SetParent(gameObject.transform, false);
                items[i] = item;
            }
        }

        public void Remove()
        {
            // Remove sets items to null, so a repeat call, or a call before Create, does nothing.
            if (items == null) return;

            for (int i = 0; i < items.Length; i++)
            {
                UnityEngine.Object.Destroy(items[i].gameObject);
            }

            items = null;
        }

        public void ForLoop(Action<T, int> action)
        {
            for (int i = 0; i < items.Length; i++)
            {
                action(items[i], i);
            }
        }
    }
}
