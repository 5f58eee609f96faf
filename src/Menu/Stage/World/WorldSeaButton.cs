/*
 * One sea entry in the world scroll list, showing the sea name, a selection frame that
 * ChangeSelect toggles, and an Animator for the release effect. On a click it ignores the sea that
 * is already highlighted. Otherwise it calls the presenter's callback first and then marks itself
 * selected, both in its own flag and in WorldModel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using Marine.Menu.Stage.Sea;

namespace Marine.Menu.Stage.World
{
	/// <summary>
	/// 海域ボタン
	/// </summary>
	public class WorldSeaButton : MonoBehaviour
	{
		[SerializeField]
		TransColorButton transColorButton = null;

		[SerializeField]
		GameObject selectedFrame = null;

		[SerializeField]
        bool isSelect = false;

        [SerializeField]
        Animator releaseAnime = null;

		SeaModel seaModel = null;

        IDisposable disposable = null;

		/// <summary>
		/// Only a flag; the frame changes only through ChangeSelect.
		/// </summary>
		public bool IsSelect
		{
			get
			{
                return isSelect;
			}
			set
			{
                isSelect = value;
			}
		}

		public int SeaId { get { return seaModel.SeaId; } }

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="model">Model.</param>
		/// <param name="pushEvent">Push event.</param>
		public void Initialize(SeaModel model, MapButtonAct pushEvent)
		{
            seaModel = model;
			transform.localScale = Vector3.one;
            transColorButton.SetButtonName(model.SeaName);
            transColorButton.ChangeColor(Color.white);

            // アニメーションの読み込みが終わるまで待つ
            this.UpdateAsObservable().Where(_ => releaseAnime.isInitialized).Take(1).Subscribe(_ =>
            {
                // Jumps to the end of "Open" (normalized time 1) once the Animator is ready, so
                // the button shows the opened state without playing it.
                releaseAnime.Play("Open", 0, 1.0f);
            });

			IsSelect = false;
			SetButtonEvent(pushEvent);
		}

        void SetButtonEvent(MapButtonAct pushEvent)
        {
            // The click is subscribed only once per button, so later Initialize calls keep the
            // first pushEvent, while SeaId follows the current seaModel.
            if (disposable == null)
            {
                disposable = transColorButton.Button.OnClickAsObservableWithTime(1f).Subscribe(_ =>
                {
                    if (SeaId == SingletonClass<WorldModel>.Instance.SelectedSeaId)
                    {
                        return;
                    }
                    pushEvent(SeaId);

                    IsSelect = true;
                    SingletonClass<WorldModel>.Instance.SetSelectSeaId(SeaId);
                    ChangeSelect(IsSelect);
                });
            }
        }

		/// <summary>
		/// 押下状態変更
		/// </summary>
		/// <param name="isHold">Is hold.</param>
		public void ChangeSelect(bool isHold)
		{
            selectedFrame.gameObject.SetActive(isHold);
		}

        /// <summary>
        /// Plays "Open" from the start once the Animator is ready and calls onComplete with this
        /// button when PlayAsObservable emits.
        /// </summary>
        public void PlayReleaseAnimation(System.Action<WorldSeaButton> onComplete)
        {
            // アニメーションの読み込みが終わるまで待つ
            this.UpdateAsObservable().Where(_ => releaseAnime.isInitialized).Take(1).Subscribe(_ =>
            {
                // アニメーション終了時に通知するように
                releaseAnime.PlayAsObservable("Open", 0).Subscribe(info => onComplete(this));
            });
        }

        public void PlayIdleAnimation()
        {
            this.UpdateAsObservable().Where(_ => releaseAnime.isInitialized).Take(1).Subscribe(_ =>
            {
                releaseAnime.Play("Hide");
            });
        }

        public void EnableAnime(bool b)
        {
            releaseAnime.enabled = b;
        }
	}
}
