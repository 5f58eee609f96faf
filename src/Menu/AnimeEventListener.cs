/*
 * Forwards an animation's OnNext event to whichever callback was last registered through
 * SetNextObserver; registering again replaces the previous one.
 */
using System;
using UnityEngine;

namespace Marine.Menu
{
    /// <summary>
    /// アニメーションイベントハンドラ
    /// アニメーションからのメッセージを他クラスに転送
    /// </summary>
    public class AnimeEventListener : MonoBehaviour  
    {
        Action onNext;

        /// <summary>
        /// 進むボタン押下時コールバック
        /// </summary>
        public void SetNextObserver(Action onNext)
        {
            this.onNext = onNext;
        }

        public void OnNext()
        {
            onNext.Invoke();
        }
    }
}
