using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Adventure
{
    /// <summary>
    /// Types a caption out letter by letter and skips tags, so rich-text markup is never printed
    /// half-typed.
    /// </summary>
    public class AdventureCaptionPresenter : MonoBehaviour
    {
        [SerializeField] private AdventureCaptionView view;
        private float pos;
        private bool isEnd;
        public bool IsEnd { get { return isEnd; } }
        private int length;

        /// <summary>
        /// speed is added to pos each frame; at speed 0.5, ten visible letters take 20 frames. A
        /// click stops the loop early, and the full text is shown either way.
        /// </summary>
        public void SetText(string text, float speed, Action completedEvent)
        {
            pos = 0;
            isEnd = false;
            length = GetTextLength(text);
            this.UpdateAsObservable().TakeWhile(_ =>
            {
                return (pos < length && !Input.GetMouseButtonDown(0));
            }).Subscribe(_ =>
            {
                view.Text.text = GetText(text, (int)pos);
                pos += speed;
            }, () =>
            {
                view.Text.text = text;
                completedEvent();
            });
        }

        /// <summary>
        /// Visible letters after pos become spaces, so the line keeps its full layout and does not
        /// reflow as it types.
        /// </summary>
        public string GetText(string text, int pos)
        {
            char[] charArray = text.ToCharArray(); //1文を1文字ずつに分解
            bool checkTag = false; //タグの有無を判定
            int num = 0;
            for (int i = 0; i < charArray.Length; i++)
            {
                //タグでなければ、pos番目以降の文字をスペースに置き換える
                if (charArray[i] == '<') { checkTag = true; }
                if (charArray[i] == '>') { checkTag = false; }
                else
                {
                    if (checkTag)
                    {
                        continue;
                    }
                    num++;
                    if (num > pos) { charArray[i] = ' ';}
                }
            }
            return new string(charArray);
        }

        /// <summary>
        /// Counts letters outside &lt;...&gt; tags; "&lt;b&gt;Hi&lt;/b&gt;" gives 2.
        /// </summary>
        public int GetTextLength(string text)
        {
            char[] charArray = text.ToCharArray(); //1文を1文字ずつに分解
            bool checkTag = false; //タグの有無を判定
            int num = 0;
            for (int i = 0; i < charArray.Length; i++)
            {
                if (charArray[i] == '<') { checkTag = true; }
                if (charArray[i] == '>') { checkTag = false; }
                else
                {
                    if (checkTag)
                    {
                        continue;
                    }
                    num++;
                }
            }
            return num;
        }
    }
}
