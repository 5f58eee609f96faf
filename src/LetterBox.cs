/*
 * When the screen is wider than 16:9, this sizes and places a left and a right side bar around a
 * centered 1334-wide area. It does this once, on a prefab instance that is created on first use
 * and kept across scene loads.
 */
namespace Marine
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 左右にレターボックスを表示するためのクラス.
    /// </summary>
    public class LetterBox : MonoBehaviour
    {
        [SerializeField]
        private RectTransform left = null;
        [SerializeField]
        private RectTransform right = null;

        public const float DefaultAspect = 16f / 9f;
        private const float DefaultHeight = 750;

        private static bool isInitialized = false;



        public static LetterBox Instance
        {
            get
            {
                if (null == instance)
                {
                    // The prefab is loaded from Resources under "LetterBox" and survives scene
                    // changes.
                    instance = Instantiate(Resources.Load<LetterBox>("LetterBox"));
                    DontDestroyOnLoad(instance);
                }
                return instance;
            }
        }
        private static LetterBox instance = null;



        public static void Disp(CanvasScaler cs)
        {
            // The static flag makes later calls return at once, even if the screen size has
            // changed since.
            if (isInitialized)
            {
                return;
            }
            isInitialized = true;

            // 初期化
            var instance = Instance;

            float screenAspect = (float)Screen.width / Screen.height;

            // 画面のアスペクト比が16:9よりも大きい場合にレターボックスを表示する
            if (screenAspect > DefaultAspect)
            {
                // For an aspect of 2.0: 2.0 / 1.778 − 1 = 0.125, so w = 1334 × 0.125 / 2 ≈ 83.4
                // and x ≈ 708.7. Each bar's inner edge then sits at ±667, the edge of the
                // 1334-wide area.
                float aspect = screenAspect / DefaultAspect - 1.0f;
                float w = 1334f * aspect / 2;
                float x = (1334f + w) / 2;

                // 左レターボックスのサイズ決め
                instance.left.sizeDelta = new Vector2(w, DefaultHeight);
                // 左レターボックスの位置決め
                instance.left.anchoredPosition = new Vector2(-x, 0);

                // 右レターボックスのサイズ決め
                instance.right.sizeDelta = new Vector2(w, DefaultHeight);
                // 右レターボックスの位置決め
                instance.right.anchoredPosition = new Vector2(x, 0);
            }
        }
    }
}
