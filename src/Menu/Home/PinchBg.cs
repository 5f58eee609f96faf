/*
 * Zooms a scrollable background with a two-finger pinch. After OnLoadCompleted, each start of a
 * double tap calls SetPinch, which maps the finger distance to a scale between minScale and
 * maxScale until the tap ends. During the tap, every late update clamps the scroll position into 0
 * to 1. PinchScale reports the last applied scale.
 */
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX;

namespace Marine.Menu.Home
{
    /// <summary>
    /// ピンチインアウトで拡縮する背景
    /// </summary>
    public class PinchBg : MonoBehaviour
    {
        [SerializeField] [Header("スクロール")] private ScrollRect scroll;
        [SerializeField] [Header("スケール対象")] private GameObject content;

        [SerializeField] [Header("最大スケール")] private float maxScale = 1.5f;

        [SerializeField] [Header("最小スケール")] private float minScale = 1.0f;

        [SerializeField]
        [Header("ピンチ入力の鈍さ(値が大きいほど拡縮がゆっくりになります)")]
        [Range(10.0f, 1000.0f)]
        private float pinchSlowness = 100.0f;

        private float pinchScale = 1.0f;
        public float PinchScale => this.pinchScale;

        /// <summary>
        /// ロード完了
        /// </summary>
        public void OnLoadCompleted(Canvas canvas)
        {
            //ダブルタッチ入力の開始を検知し、ピンチを開始する
            this.UpdateAsObservable()
                .Where(_ => this.enabled)
                .Select(_ => InputManager.IsDoubleTap)
                .DistinctUntilChanged()
                .Where(isDoubleTap => isDoubleTap)
                .Subscribe(_ => this.SetPinch(canvas));

            this.LateUpdateAsObservable()
                .Where(_ => this.enabled)
                .Where(_ => InputManager.IsDoubleTap)
                .Subscribe(_ =>
                {
                    this.scroll.horizontalNormalizedPosition = Mathf.Clamp(scroll.horizontalNormalizedPosition, 0, 1);
                    this.scroll.verticalNormalizedPosition = Mathf.Clamp(scroll.verticalNormalizedPosition, 0, 1);
                });

            // The starting PinchScale comes from the scroll's scale, while later values are the
            // content's scale.
            this.pinchScale = this.scroll.transform.localScale.x;

        }

        public void Reset()
        {
            this.content.transform.localScale = Vector3.one * minScale;
        }

        /// <summary>
        /// ピンチ用の値をセットし、ダブルタッチが解除されるまで値の監視を開始する
        /// </summary>
        private void SetPinch(Canvas canvas)
        {
            var slowness = this.pinchSlowness;

            var currentScale = this.content.transform.localScale.x;
            // Places the current scale in the range as 0 at minScale and 1 at maxScale; for
            // example, 1.25 within 1.0 to 1.5 gives 0.5.
            var currentScaleRate = (currentScale - this.minScale) / (this.maxScale - this.minScale);

            //マイナスにしたらしただけズーム、プラスにしたらしただけアウトの許容範囲が生成される
            float minDistance = InputManager.DoubleDistance - (slowness * currentScaleRate);
            // The window spans pinchSlowness in distance, placed so that the current distance maps
            // to the current scale: slowness 100, rate 0.5 and distance 300 give a window of 250
            // to 350.
            float maxDistance = InputManager.DoubleDistance + (slowness * (1.0f - currentScaleRate));

            var distanceObservable = this.UpdateAsObservable().Select(_ => InputManager.DoubleDistance);

            var endObservable = this.UpdateAsObservable().Where(_ => !InputManager.IsDoubleTap);

            // Buffer(2) groups frames in pairs, so the scale updates every second frame and stops
            // once the double tap ends.
            distanceObservable.Buffer(2)
                .TakeUntil(endObservable)
                .Select((dist) => dist.Last() - dist.First())
                .Subscribe((diffDist) =>
                {
                    var distance = InputManager.DoubleDistance;

                    //最大値を出た時の距離差分だけ値をずらす
                    if (distance > maxDistance)
                    {
                        var d = distance - maxDistance;
                        maxDistance = distance;
                        minDistance += d;
                    }
                    else if (distance < minDistance)
                    {
                        var d = distance - minDistance;
                        maxDistance += d;
                        minDistance = distance;
                    }

                    //座標と大小ピンチ距離から拡大縮小率を計算する
                    var scaleRate = (distance - minDistance) / (maxDistance - minDistance);

                    var scale = Mathf.Lerp(this.minScale, this.maxScale, scaleRate);
                    this.content.transform.localScale = Vector3.one * scale;
                    this.pinchScale = scale;

                    //ズームアウトした時に背景が隅に達してない可能性もあるので、ここでは枠調整をしない
                });
        }
    }
    
}
