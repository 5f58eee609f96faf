/*
 * Drives one dock slot on the factory screen by turning a dock state into calls on its
 * FactoryDockItemView. Each public state setter first runs the private Init, which hides every
 * state layer, turns off the crane and working effects, re-enables the icon and disposes any
 * running countdown; then it turns on only what its own state needs. Init dereferences the icon,
 * so AddIcon must run before any state setter. Init(DockType) should also run first, because
 * dockType selects the crane. SetWorking refreshes the remaining time every second and switches
 * the dock to the completed look once the model reports completion.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Factory
{
	public class FactoryDockItemPresenter : MonoBehaviour
	{
        [SerializeField]
        FactoryDockItemView view;

        /// <summary>
        /// Holds the per-second countdown started by SetWorking. Init disposes it, so switching
        /// state never leaves an earlier timer updating this dock.
        /// </summary>
        public IDisposable dispose;

        IconMiddleBase icon;

		DockType dockType;

		public UnityEngine.UI.Button EmptyButton
		{
			get { return view.EmptyButton; }
		}

		public UnityEngine.UI.Button ReadyButton
		{
			get { return view.ReadyButton; }
		}

		public UnityEngine.UI.Button CompletedButton
		{
			get { return view.CompletedButton; }
		}

		/// <summary>
		/// ドックの状態
		/// </summary>
		public FactoryState State
		{
			// Written by FactoryDockPresenterBase from the model and by the countdown's completion
			// handler; nothing in this class reads it.
			get; set;
		}

		/// <summary>
		/// ICONを追加する
		/// </summary>
		/// <param name="icon">追加したいICON</param>
		public void AddIcon(IconMiddleBase icon)
		{
			this.icon = icon;
			view.SetIconToLayer(icon.transform);
		}

		public void Init(DockType type)
		{
			dockType = type;
		}

        /// <summary>
        /// 初期状態にする
        /// </summary>
        private void Init()
        {
			// InitCrane hides every crane. SetCraneEffect below then handles only this dock type's
			// crane and the shared particle object.
			view.InitCrane();
			view.SetComplated(false);
			view.SetLockedImage(false);
			view.SetActiveIconLayer(true);
			view.SetWorkingArea(false);
			view.SetEmptyArea(false);
			view.SetCraneEffect(false, dockType);
			view.SetWorkingEffect(false, dockType);

			icon.SetDisablePanel(false);

			if (dispose != null)
			{
				dispose.Dispose();
				dispose = null;
			}
        }

		/// <summary>
		/// 工廠が完成された状態にする
		/// </summary>
        public void SetComplete()
		{
		    Init();

			view.SetComplated(true);
		}

		/// <summary>
		/// 工廠の変更する状態にする
		/// </summary>
        public void SetEmpty()
		{
            Init();

			// Init has just re-enabled the icon layer, so the empty state has to hide it again.
			view.SetActiveIconLayer(false);
            view.SetEmptyArea(true);
			view.SetCraneEffect(true, dockType);
		}

		/// <summary>
		/// 工廠の作る状態にする
		/// </summary>
		/// <param name="model">工廠の情報開けるモデル</param>
		public void SetWorking(FactoryDockModel model)
		{
            Init();

			view.SetWorkingArea(true);
			// Writes the time once straight away, because Interval's first tick only arrives after
			// one second.
			view.SetTime(model);
			view.SetCraneEffect(true, dockType);
			view.SetWorkingEffect(true, dockType);

			// Init cleared this panel, so it is only shown while the dock is working.
			icon.SetDisablePanel(true);

			// TakeWhile ends the sequence at the first tick on which model.IsCompleted is true;
			// that tick is dropped and the completion handler switches the dock to Complete.
			// AddTo(this) also disposes the subscription when this component is destroyed.
			dispose = Observable.Interval(TimeSpan.FromSeconds(1))
				.TakeWhile(x => model.IsCompleted == false)
                .Subscribe(_ =>
                {
                    view.SetTime(model);
                },
                () =>
                {
                    SetComplete();
                    State = FactoryState.Complete;

                    if (dispose != null)
                    {
                        dispose = null;
                    }
                }
                ).AddTo(this);
		}

		/// <summary>
		/// 工廠のロックされる状態にする
		/// </summary>
		/// <param name="level">解放されるのレベル</param>
        public void SetLocked(int level, DockType type)
        {
            // The level and type passed here only choose the lock text; the crane still follows
            // the dockType field set by Init(DockType).
            Init();

			view.SetLockedImage(true);
			view.SetLockText(level, type);
			view.SetActiveIconLayer(false);
        }

        public void SetDockName(string name)
		{
			view.SetDockName(name);
		}
	}
}
