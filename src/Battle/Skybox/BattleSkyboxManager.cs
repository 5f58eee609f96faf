/*
 * Switches between two fake skybox GameObjects set in the Inspector, keeping at most one of them
 * active at a time.
 */
using UnityEngine;

namespace Marine.Battle.Skybox
{
    // ---------------------
    // カスタムSkyboxマネージャ
    // ---------------------
    public class BattleSkyboxManager : SingletonMonoBehaviour<BattleSkyboxManager>
    {
        [SerializeField]
        private GameObject normalFakeSkybox;
        [SerializeField]
        private GameObject overlookFakeSkybox;

        public void SetFakeSkybox(FakeSkyboxType type)
        {
            //一旦すべて非表示にする
            normalFakeSkybox.SetActive(false);
            overlookFakeSkybox.SetActive(false);

            // Hiding both objects first means a switch from Normal to Overlook can never leave
            // both shown, and Nothing needs no work of its own.
            switch (type)
            {
                case FakeSkyboxType.Nothing:
                    break;
                case FakeSkyboxType.Normal:
                    normalFakeSkybox.SetActive(true);
                    break;
                case FakeSkyboxType.Overlook:
                    overlookFakeSkybox.SetActive(true);
                    break;
                // An undefined enum value only logs an error, and both objects stay hidden.
                default:
                    Debug.LogError($"Unknown FakeSkyboxType: {type}");
                    break;
            }
        }

        private void Start()
        {
            // The battle starts with neither fake skybox shown until a caller picks one.
            SetFakeSkybox(FakeSkyboxType.Nothing);
        }
    }
}
