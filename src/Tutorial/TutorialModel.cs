/*
 * Holds tutorial progress and the two manual models as a singleton for the session. Initialize
 * requests the tutorial save data, stores it in GameModel, reads the progress step, builds the
 * sortie and result manuals, then reports the progress; a failure is passed to the caller as a
 * NetworkException. Next and Back move the progress by one enum step with no bounds check. LoadApi
 * builds a request of type T from the current progress and retries on error. End sends the ship
 * ids that SaveGachaData wrote into UserSaveData.
 */
using System;
using UnityEngine;
using UniRx;
using VELBEVEX.Network;
using Marine;

namespace Marine.Tutorial
{
    public class TutorialModel : SingletonClass<TutorialModel>
	{
        /// <summary> 現在の進行度 </summary>
        public ProgressType CurrentProgressType { get; set; }

		/// <summary> 出撃前説明 </summary>
		public ManualModel SallyManual{ get; private set; }
		/// <summary> 出撃後説明 </summary>
		public ManualModel ResultManual{ get; private set; }
			
		/// <summary>
		/// 初期化.
		/// チュートリアル中に使用するデータを設定する
		/// </summary>
		public void Initialize (Action<ProgressType> succeededEvent, Action<NetworkException> errorEvent)
		{
			// セーブデータを取って
			var tutorial = new VELBEVEX.Network.Tutorial ();
			// The progress and manuals are set only inside this success callback, so they keep
			// their defaults until it runs.
			tutorial.OnRequestAsObservable ().Subscribe (x =>
			{
				// セーブデータを記録する
				VELBEVEX.Network.Tutorial.ResponseBody.BasicData data = x.ResponseData;
				// GameModel gets the save data before the progress is read from it.
				SingletonClass<GameModel>.Instance.SetData (data);
				// 現在の進行状態を把握する
				CurrentProgressType = (ProgressType)data.Tutorial.Progress;
				// マニュアル
				SallyManual = new ManualModel(ManualType.Tutorial, data.SallyManualList);	
				ResultManual = new ManualModel(ManualType.Tutorial, data.ResultManualList);		

				// Called only after the progress and both manuals are set.
				succeededEvent (CurrentProgressType);

			}, ex => errorEvent(ex as NetworkException));
		}

		/// <summary>
		/// 進行状態を進める.
		/// </summary>
		public void Next()
		{
			// Casting int back to the enum accepts values with no named member, which
			// ProcessTutorial routes to its default case.
			CurrentProgressType = (ProgressType)((int)CurrentProgressType + 1);
		}

		/// <summary>
		/// 進行状態を戻す.
		/// </summary>
		public void Back()
		{
			CurrentProgressType = (ProgressType)((int)CurrentProgressType - 1);
		}

		/// <summary>
		/// チュートリアルデータの通信を行う.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="succeededEvent"></param>
		public void LoadApi<T> (Action<T> succeededEvent) where T : CommandBase
		{
			// 動的生成
			var tutorial = Activator.CreateInstance (typeof(T), new object[]{ CurrentProgressType.GetHashCode () }) as T;
			// T needs a constructor taking one int; GetHashCode on an int-based enum returns its
			// underlying value, so the current step number is passed.
			tutorial.OnRequestAsObservable ().Subscribe (x =>
				{
					succeededEvent (x);
				}, ex =>
				{
					// エラーコードをチェックして、ポップアップ対象ならリトライ
					NetworkException e = ex as NetworkException;
					if (e.ErrorLevel == ErrorLevel.Others)
					{
						// Others-level errors retry after the popup, any other level retries at
						// once, with no limit.
						PopupWindowManager.NetworkError(ex.Message, () => LoadApi<T>(succeededEvent));
					}
					else
					{
						LoadApi<T>(succeededEvent);
					}
				});
		}

		public void SaveGachaData(int[] shipIds)
		{
			UserSaveData data = GameManager.UserSaveData;
			data.TutorialShipIds = shipIds;
			// Save persists the ids that End later sends with TutorialEnd.
			data.Save();
		}

		public void End(Action succeededEvent, Action<NetworkException> errorEvent)
		{
			// セーブデータを送る
			UserSaveData saveData = GameManager.UserSaveData;
			var tutorial = new TutorialEnd(saveData.TutorialShipIds);
			tutorial.OnRequestAsObservable().Subscribe(x =>
			{
				succeededEvent();
			}, ex => errorEvent(ex as NetworkException));
		}
	}
}
