/*
 * Owns the widgets of one dock slot and offers small setters, each of which toggles one layer or
 * fills one text. FactoryDockItemPresenter decides which of them to combine for a state. Cranes
 * are looked up by DockType, one array entry per type, while the particle effect is a single
 * object shared by all of them. SetWorkingEffect waits until the chosen crane's Animator reports
 * it is initialized before playing an animation state.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;

	using UniRx;
	using UniRx.Triggers;

    public class FactoryDockItemView : MonoBehaviour
    {
        [SerializeField]
        Text dockName;

        [SerializeField]
        Transform iconLayer;


        [SerializeField]
        Image complatedImage;

        [SerializeField]
        GameObject workingArea;

        [SerializeField]
        Text time;

        [SerializeField]
        Text lockText;

        [SerializeField]
        Image lockedImage;

        [SerializeField]
        GameObject emptyArea;

        [SerializeField]
        Crane[] cranes;

		[SerializeField]
		Button emptyButton;
		public Button EmptyButton
		{
			get { return emptyButton; }
		}
		[SerializeField]
		Button readyButton;
		public Button ReadyButton
		{
			get { return readyButton; }
		}
		[SerializeField]
		Button completedButton;
		public Button CompletedButton
		{
			get { return completedButton; }
		}

		[SerializeField]
		ParticleSystem workingEffect;

        /// <summary>
        /// Pairs the crane object that gets shown or hidden with the Animator whose states are
        /// played.
        /// </summary>
        [System.Serializable]
        private struct Crane
        {
            public GameObject gameObject;
            public Animator anime;
        }

        /// <summary>
        /// 仕事中の演出を設定
        /// </summary>
        /// <param name="isWorking">仕事中を有効</param>
        public void SetWorkingEffect(bool isWorking, DockType type)
        {
            Crane crane = GetCrane(type);

            // UpdateAsObservable emits once per frame. Where holds off until the Animator is
            // initialized, and Take(1) then acts once and completes, so each call plays exactly
            // one state, from the start of layer 0.
            this.UpdateAsObservable()
                .Where(x => crane.anime.isInitialized)
                .Take(1)
                .Subscribe(_ =>
                {
                    if (isWorking)
                    {
                        workingEffect.Play(true);
                        crane.anime.Play("Working", 0, 0f);
                    }
                    else
                    {
                        workingEffect.Stop(true);
                        crane.anime.Play("Rest", 0, 0f);
                    }
                });
        }

		/// <summary>
		/// ICON入る層の活性化を設定する
		/// </summary>
		/// <param name="active">活性化</param>
		public void SetActiveIconLayer(bool active)
		{
			iconLayer.gameObject.SetActive(active);
		}

		/// <summary>
		/// ICONを表示する層に入る
		/// </summary>
		/// <param name="icon">入るICON</param>
		public void SetIconToLayer(Transform icon)
		{
			icon.SetParent(iconLayer, false);
		}

		/// <summary>
		/// 完成された表示をする
		/// </summary>
		/// <param name="b">表示の活性化</param>
		public void SetComplated(bool b)
		{
			complatedImage.gameObject.SetActive(b);
		}

		/// <summary>
		/// 完成までの時間を表示する
		/// </summary>
		/// <param name="model">作る船表示するモデル</param>
		public void SetTime(FactoryDockModel model)
		{
			// Once the build is complete the time text is hidden, but its text is still rewritten
			// below.
			time.gameObject.SetActive(model.IsCompleted == false);
			// Formats the time left until CompleteTime, spanning hours down to seconds. The
			// pattern draws each {0} part at rich-text size 32, followed by {1}.
			time.text = SingletonClass<TimeManager>.Instance.GetTimeToTargetTimeString(model.CompleteTime, TimeStringType.Hours, TimeStringType.Seconds, "<size=\"32\">{0}</size>{1}");
		}

		/// <summary>
		/// 解放条件文字を表示する
		/// </summary>
		/// <param name="level">解放するレベル</param>
        public void SetLockText(int level, DockType type)
        {
            // Ship and any unlisted type use the dock-level wording; Parts uses the factory-level
            // wording. For example, Parts with level 3 gives "工廠Lv.3で開放".
            switch (type)
            {
                case DockType.Ship:
                default: lockText.text = string.Format("ドックLv.{0}で開放", level); break;
                case DockType.Parts: lockText.text = string.Format("工廠Lv.{0}で開放", level); break;
            }
        }

		/// <summary>
		/// 状態に応じて解放条件文字表示を設定
		/// </summary>
		/// <param name="isLock">解放条件文字を表示する</param>
        public void SetLockedImage(bool isLock)
        {
            lockedImage.gameObject.SetActive(isLock);
        }

        public void SetDockName(string name)
		{
			dockName.text = name;
		}

		/// <summary>
		/// 状態に応じて船を作る平面AREAを設定
		/// </summary>
		/// <param name="isWorking">船を作る</param>
		public void SetWorkingArea(bool isWorking)
		{
			workingArea.SetActive(isWorking);
		}

		/// <summary>
		/// 状態に応じて船を変更する平面AREAを設定
		/// </summary>
		/// <param name="isEmpty">船を変更する</param>
		public void SetEmptyArea(bool isEmpty)
		{
			emptyArea.SetActive(isEmpty);
		}

		public void SetCraneEffect(bool bSet, DockType type)
        {
            // Only the crane for the given type is toggled here, so other cranes keep their state;
            // the presenter clears them all first through InitCrane.
            GetCrane(type).gameObject.SetActive(bSet);
            workingEffect.gameObject.SetActive(bSet);
        }

        public void InitCrane()
        {
            foreach(Crane crane in cranes)
            {
                crane.gameObject.SetActive(false);
            }
        }

        private Crane GetCrane(DockType type)
        {
            // For an enum backed by int, GetHashCode returns its underlying value, so the array
            // order must match DockType's values. A type with value 1 reads cranes[1].
            return cranes[type.GetHashCode()];
        }
    }
}
