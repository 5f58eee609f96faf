/*
 * Tracks current stamina and the time left until it is fully recovered, starting from a
 * StaminaData snapshot and the StaminaMasterModel looked up by its Id. UpdateData sets the
 * snapshot and the target completion time. UpdateValue recomputes the remaining seconds and the
 * current stamina from that target. SetUpdateObserver calls UpdateValue once per second until the
 * remaining time reaches zero. Values are exposed through reactive properties so views can
 * subscribe to changes.
 */
using System;
using static VELBEVEX.Network.Common;
using UniRx;

namespace Marine {
	/// <summary>
	/// スタミナの次回回復までの時間を0にするアイテムのデータを管理するクラス
	/// </summary>
	public class StaminaModel{

		/// <summary>
		/// マスターデータ(主に回復量の管理などに使用する)
		/// </summary>
		private StaminaMasterModel staminaMaster;

		/// <summary>
		/// 現在のスタミナ
		/// </summary>
		private IntReactiveProperty currentValue = new IntReactiveProperty();

		/// <summary>
		/// 次の回復までに必要な燃料
		/// </summary>
		private IntReactiveProperty fuel = new IntReactiveProperty();

		/// <summary>
		/// スタミナ回復時間
		/// </summary>
		private ReactiveProperty<TimeSpan> currentRecoverTime = new ReactiveProperty<TimeSpan>();

		/// <summary>
		/// リアクティブプロパティで継続的に計算する
		/// </summary>
		public ReactiveProperty<long> RemainingTime = new ReactiveProperty<long>();

		/// <summary>
		/// チェックするためのタイマー
		/// </summary>
		private IDisposable updateDisposable;

		/// <summary>
		/// 引数にはスタミナの現在のデータを入れてご利用ください
		/// </summary>
		public StaminaModel(StaminaData data, bool autoRefresh = true) {
			this.UpdateData(data);

			// Timeが0になるまでautoupdateする
			if (autoRefresh) {
				// With autoRefresh false, the values stay at the snapshot until UpdateValue or
				// SetUpdateObserver is called.
				this.SetUpdateObserver();
			}
		}

		/// <summary>
		/// スタミナデータのId
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// 現在のスタミナ数
		/// </summary>
		public int CurrentValue { get { return this.currentValue.Value; } }

		/// <summary>
		/// 最大スタミナ数
		/// </summary>
		public int MaxValue { get; private set; }

		/// <summary>
		/// 完全回復するのに必要な秒数
		/// </summary>
		public long CompletedRecoveryTime { get; private set; }

		/// <summary>
		/// スタミナ回復時間
		/// </summary>
		public ReactiveProperty<TimeSpan> CurrentRecoverTime { get { return this.currentRecoverTime; } }

		/// <summary>
		/// リアクティブプロパティのcurrentValue
		/// </summary>
		public IObservable<int> CurrentValueAsObservable { get { return this.currentValue.ToReactiveProperty(); } }

		/// <summary>
		/// スタミナMAX値に到達したかどうか
		/// </summary>
		public bool IsMaxRecovery { get { return this.MaxValue <= this.currentValue.Value; } }

		/// <summary>
		/// 次のスタミナ回復時間までに必要な燃料
		/// </summary>
		public ReactiveProperty<int> Fuel { get { return this.fuel; } }

		/// <summary>
		/// スタミナの消費値の保有判定
		/// </summary>
		/// <param name="stamina">消費スタミナ</param>
		/// <returns></returns>
		public bool IsEnough(int stamina) {
			return stamina <= this.currentValue.Value;
		}

		/// <summary>
		/// データを再読み込み
		/// </summary>
		/// <param name="data"></param>
		public void UpdateData(StaminaData data) {
			this.Id = data.Id;
			this.currentValue.Value = data.CurrentValue;
			this.MaxValue = data.MaxValue;
			this.CompletedRecoveryTime = data.CompleteRecoveryTime;
			this.currentRecoverTime.Value = SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(this.CompletedRecoveryTime);
			// A negative time to the target, meaning the completion time has passed, is clamped to
			// 0 seconds.
			this.RemainingTime.Value = (long)SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(this.CompletedRecoveryTime).TotalSeconds;
			if (this.RemainingTime.Value < 0) {
				this.RemainingTime.Value = 0;
			}
			// The master entry supplies RecoverySeconds; while staminaMaster is null, UpdateValue
			// treats recovery seconds as 0 and leaves stamina unchanged.
			SingletonClass<GameModel>.Instance.MasterModel.StaminaMasterModeList.TryGetValue(this.Id, out this.staminaMaster);
		}

		/// <summary>
		/// タイマーの更新
		/// </summary>
		public void UpdateValue() {
			long recoverySeconds = this.staminaMaster != null ? this.staminaMaster.RecoverySeconds : 0;

			// タイマー更新
			this.RemainingTime.Value = (long)SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(this.CompletedRecoveryTime).TotalSeconds;
			if (this.RemainingTime.Value < 0) {
				this.RemainingTime.Value = 0;
			}

			if (this.currentValue.Value < this.MaxValue && recoverySeconds != 0) {
				// Stamina is MaxValue minus the remaining seconds divided by the per-point time,
				// rounded up: with MaxValue 10, RecoverySeconds 60 and 125 seconds left, 10 - 2 -
				// 1 = 7. This is skipped once stamina is at or above MaxValue.
				this.currentValue.Value = this.MaxValue - (int)(this.RemainingTime.Value / recoverySeconds) - (this.RemainingTime.Value % recoverySeconds == 0 ? 0 : 1);
			}
			this.currentRecoverTime.Value = SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(this.CompletedRecoveryTime);
		}

		/// <summary>
		/// ページ開いている間のみ継続的に計算する(RemainingTimeが0になったら自動で処理を停止する)
		/// </summary>
		public void SetUpdateObserver() {
			// Any earlier timer is disposed first, so only one interval drives UpdateValue.
			if (this.updateDisposable != null) {
				this.updateDisposable.Dispose();
			}

			// TakeWhile ends the sequence at the first tick after RemainingTime reaches 0, and the
			// completion handler clears updateDisposable so a later call starts fresh.
			this.updateDisposable = Observable.Interval(TimeSpan.FromSeconds(1.0))
				.TakeWhile(x => 0 < this.RemainingTime.Value)
				// 更新
				.Subscribe(_ => {
					this.UpdateValue();
				}, () => {
					// 処理を中断
					this.updateDisposable = null;
				});
		}

		/// <summary>
		/// The finalizer disposes a timer that is still running when the model is collected.
		/// </summary>
		~StaminaModel() {
			if (this.updateDisposable != null) {
				this.updateDisposable.Dispose();
			}
		}
	}
}
