/*
 * Draws the sea description's text and an animated connecting line with a drop shadow. SetLinePos
 * collapses both lines to the start point and resets progress; a per-frame loop started by
 * OnLoadCompleted then extends their second point toward the end. FadeOut tweens both lines to
 * transparent, and OnInitialized restores their colors.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Stage.World
{
    public class SeaDescriptionView : MonoBehaviour
    {
        [SerializeField]
        Text seaName;
        [SerializeField]
        Text seaContent;
        [SerializeField]
        LineRenderer line;
        [SerializeField]
        LineRenderer shadowline;

        // 影の余白
        const float RevisionShadowLinePosY = 0.02f;

        // 影の色成分
        Color shadowColor = new Color(0.0f, 0.0f, 0.0f, 0.6f);

        /// <summary>
        /// Line growth progress from 0 to 1, used as the Lerp factor between start and end.
        /// </summary>
        float lineTime = 0.0f;

        Vector3 endPosition = Vector3.zero;
        Vector3 startPosition = Vector3.zero;

        /// <summary>初期化した時に呼ぶ</summary>
        public void OnInitialized()
        {
            lineTime = 0.0f;
            line.startColor = Color.white;
            line.endColor = Color.white;
            shadowline.startColor = shadowColor;
            shadowline.endColor = shadowColor;
        }

        /// <summary>読み込みが完了した時に呼ぶ</summary>
        public void OnLoadCompleted()
        {
            // The subscription is tied to this GameObject and ends when it is destroyed.
            this.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    // Fixed step per frame, so the line reaches full length after about 25 frames
                    // whatever the frame time.
                    lineTime += 0.04f;
                    if (lineTime > 1.0f)
                    {
                        lineTime = 1.0f;
                    }
                    // 余白を基準に調整
                    var startPos = startPosition;
                    startPos -= Vector3.up * RevisionShadowLinePosY;
                    var endPos = endPosition;
                    endPos -= Vector3.up * RevisionShadowLinePosY;

                    // Only point 1 moves here; SetLinePos fixed point 0 at the start position.
                    shadowline.SetPosition(1, Vector3.Lerp(startPos, endPos, lineTime));
                    line.SetPosition(1, Vector3.Lerp(startPosition, endPosition, lineTime));
                }).AddTo(gameObject);
        }

        /// <summary>各情報をセット</summary>
        public void SetDescription(string name, string content)
        {
            seaName.text = name;
            seaContent.text = content;
        }

        /// <summary>位置を変更</summary>
        public void SetLinePos(Vector3 startPos, Vector3 endPos)
        {
            startPosition = startPos;
            endPosition = endPos;
            lineTime = 0.0f;
            // 余白を基準に調整
            var linePos = startPosition;
            linePos -= Vector3.up * RevisionShadowLinePosY;
            shadowline.SetPosition(0, linePos);
            // Both points begin at the same place, so the line has zero length until the update
            // loop grows it.
            shadowline.SetPosition(1, linePos);
            shadowline.sortingLayerName = "Default";
            // Order 1 puts the shadow below the main line, which uses order 2 in the same layer.
            shadowline.sortingOrder = 1;
            // Gives the shadow the same shader as the main line, looked up by name.
            shadowline.material.shader = Shader.Find(line.material.shader.name);
            line.SetPosition(0, startPosition);
            line.SetPosition(1, startPosition);
            line.sortingLayerName = "Default";
            line.sortingOrder = 2;
        }

        public void FadeOut()
        {
            // Half-second fades to clear; the colors stay clear until OnInitialized sets them
            // back.
            line.DOColor(new Color2(Color.white, Color.white), new Color2(Color.clear, Color.clear), 0.5f);
            shadowline.DOColor(new Color2(shadowColor, shadowColor), new Color2(Color.clear, Color.clear), 0.5f);
        }

        /// <summary>レイヤーをフォアグラウンドに移動</summary>
        public void OnForeground()
        {
            line.sortingLayerName = "Default";
            shadowline.sortingLayerName = "Default";
        }

        /// <summary>レイヤーをバックグラウンドに移動</summary>
        public void OnBackground()
        {
            // Uses the Previous layer, unlike SeaPresenter, which uses Background.
            line.sortingLayerName = "Previous";
            shadowline.sortingLayerName = "Previous";
        }
    }
}
