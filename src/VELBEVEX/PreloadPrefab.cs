using System.Collections.Generic;
using UnityEngine;

namespace VELBEVEX
{
    /// <summary>
    /// A prefab with its own pool of copies. Call Load or GetPrefab on the prefab (the object a
    /// scene refers to); a copy goes back to the pool with Release and is handed out again by a
    /// later GetPrefab.
    /// </summary>
    public class PreloadPrefab<T> : MonoBehaviour where T : PreloadPrefab<T>
    {
        /// <summary>Copies made from this prefab (kept on the prefab only).</summary>
        private readonly List<T> pool = new List<T>();
        /// <summary>The prefab a copy was made from.</summary>
        private PreloadPrefab<T> origin;
        /// <summary>Parent for copies made by GetPrefab, set by Load.</summary>
        private Transform poolParent;

        /// <summary>
        /// count 個のコピーを parent の下に先に作っておく
        /// </summary>
        /// <param name="isActive">作ったコピーを表示しておくか</param>
        public void Load(Transform parent, int count, bool isActive)
        {
            poolParent = parent;
            for (int i = 0; i < count; i++)
            {
                var copy = Create();
                copy.gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// GetPrefab で作るコピーの親を設定する (Load without making copies)
        /// </summary>
        public void SetParentObj(Transform parent)
        {
            poolParent = parent;
        }

        /// <summary>
        /// 空いているコピーを取り出して表示する (なければ作る)
        /// </summary>
        public T GetPrefab()
        {
            // A copy is free while it is hidden; the search skips copies destroyed with their scene.
            pool.RemoveAll(p => p == null);
            var copy = pool.Find(p => !p.gameObject.activeSelf);
            if (copy == null)
            {
                copy = Create();
            }
            copy.gameObject.SetActive(true);
            return copy;
        }

        public T GetPrefab(Vector3 position, Quaternion rotation)
        {
            var copy = GetPrefab();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// コピーを取り出して parent の下に置く
        /// </summary>
        public T GetPrefab(Transform parent)
        {
            var copy = GetPrefab();
            copy.transform.SetParent(parent, false);
            return copy;
        }

        /// <summary>
        /// このプレハブから作ったコピーをすべて破棄する
        /// </summary>
        public void UnloadAll()
        {
            foreach (var copy in pool)
            {
                if (copy != null)
                {
                    Destroy(copy.gameObject);
                }
            }
            pool.Clear();
        }

        /// <summary>
        /// プールに戻す (非表示にする)
        /// </summary>
        public void Release()
        {
            gameObject.SetActive(false);
            if (origin != null && origin.poolParent != null)
            {
                transform.SetParent(origin.poolParent, false);
            }
        }

        private T Create()
        {
            var copy = (poolParent != null) ? Instantiate((T)this, poolParent, false) : Instantiate((T)this);
            copy.origin = this;
            pool.Add(copy);
            return copy;
        }
    }
}
