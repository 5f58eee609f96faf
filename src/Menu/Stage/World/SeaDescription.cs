/*
 * Positions and animates the callout that describes a sea on the world map, handing text and line
 * drawing to SeaDescriptionView. Open and close requests wait until the Animator is initialized,
 * then play their state from the first frame. The callout snaps to one of three heights based on
 * the cursor's y, and a line is drawn from the cursor to the callout. The line only grows if
 * OnLoadComleted has started the view's per-frame update.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Stage.World
{
    public class SeaDescription : MonoBehaviour
    {
        [SerializeField]
        SeaDescriptionView view;
        [SerializeField]
        Animator animator;
        const float High = 121.0f;
        const float Middle = 0.0f;
        /// <summary>
        /// Resolves to -176.
        /// </summary>
        const float Low = -121.0f - 55.0f; // footerの縦幅が55のため、これを加味して位置を決めている

        const float DescriptionPosX = -2.9f;
        /// <summary>
        /// Added to the callout's world y to get the line's end point.
        /// </summary>
        const float DescriptionPosY = 1.2f;
        /// <summary>
        /// Cursor y above 1 selects High and below -1 selects Low; values from -1 to 1 inclusive
        /// select Middle.
        /// </summary>
        const float CursorPosYBorderTop = 1.0f;
        const float CursorPosYBorderBottom = -1.0f;

        /// <summary>初期化した時に呼ぶ</summary>
        public void OnInitialized()
        {
            view.OnInitialized();
        }
        /// <summary>読み込みが完了した時に呼ぶ</summary>
        public void OnLoadComleted()
        {
            view.OnLoadCompleted();
        }

        /// <summary>アニメーション</summary>
        public void AppearanceAnimation(string seaName, string content, Vector3 cursorPos)
        {
            // 初期化が完了しているか確認
            this.UpdateAsObservable()
                .Where(_ => animator.isInitialized)
                .Take(1)
                .Subscribe(_ =>
                    {
                        animator.Play ("Open", 0, 0f);
                        SetExplanation(seaName, content);
                        ChangePosition(cursorPos);
                    }
                );
        }

        /// <summary>アニメーション</summary>
        public void CloseAnimation()
        {
            this.UpdateAsObservable()
                .Where(_ => animator.isInitialized)
                .Take(1)
                .Subscribe(_ =>
                    {
                        animator.Play ("Close", 0, 0f);
                        view.FadeOut();
                    }
                );
        }

        /// <summary>各情報をセット</summary>
        public void SetExplanation(string name, string content)
        {
            view.SetDescription(name, content);
        }

        /// <summary>位置を変更</summary>
        public void ChangePosition(Vector3 cursorPos)
        {
            // ボタンの位置に合わせて吹き出し位置を調整
            if (cursorPos.y > CursorPosYBorderTop)
            {
                // e.g. cursor y 1.5 gives local y 121. A y of exactly -1.0 is not below the bottom
                // border, so it stays at Middle.
                transform.localPosition = new Vector3(transform.localPosition.x,
                    High,
                    transform.localPosition.z);
            }
            else if (cursorPos.y < CursorPosYBorderBottom)
            {
                transform.localPosition = new Vector3(transform.localPosition.x,
                    Low,
                    transform.localPosition.z);
            }
            else
            {
                transform.localPosition = new Vector3(transform.localPosition.x,
                    Middle,
                    transform.localPosition.z);
            }

            // 線の位置調整
            var startPos = new Vector3(0.0f, cursorPos.y, -cursorPos.z);
            // Computed after the move above, so it uses the callout's new world position; the
            // start point negates the cursor's z.
            var endPos = new Vector3(DescriptionPosX, transform.position.y, transform.position.z);
            endPos += Vector3.up * DescriptionPosY;
            view.SetLinePos(startPos, endPos);
        }

        /// <summary>レイヤーをフォアグラウンドに移動</summary>
        public void OnForeground()
        {
            view.OnForeground();
        }

        /// <summary>レイヤーをバックグラウンドに移動</summary>
        public void OnBackground()
        {
            view.OnBackground();
        }
    }
}
