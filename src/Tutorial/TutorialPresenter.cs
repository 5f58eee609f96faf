/*
 * Plays a scenario, an ordered list of EventData steps that show characters, messages and
 * highlights and wait for taps or button presses. StartScenario subscribes to Update, and while
 * state is Next or Skip it runs events in a loop within the frame until a handler sets Wait,
 * ButtonWait or End, or the list runs out; a later tap or press sets Next again and the loop
 * resumes. The skip button moves to Skip, which passes over Wait events and voices but still stops
 * at ButtonWait. The state field, the three subscription handles and voiceAudio are shared across
 * handlers. A TutorialEnd event reports the end to the server, then raises TutorialEndEvent.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using System;
using Marine.Menu;
using System.Linq;
using VELBEVEX.Text;
using VELBEVEX.Sound;

namespace Marine.Tutorial
{
	public class TutorialPresenter : MonoBehaviour
	{
		/// <summary> チュートリアルの終了へのイベント </summary>
		public event Action TutorialEndEvent = () => { };
		/// <summary> チュートリアルの状態 </summary>
		private enum State
		{
			/// <summary>次へタップ待ち </summary>
			Next,
			/// <summary>指定時間待ち</summary>
			Wait,
			/// <summary>ボタン押下待ち </summary>
			ButtonWait,
			/// <summary>スキップ中</summary>
			Skip,
			/// <summary>終了</summary>
			End
		}
		/// <summary> 立ち絵</summary>
		[Serializable]
		public struct Character
		{
			/// <summary>
			/// faces is indexed by EventData.faceId; facePos is passed with the face sprite to the
			/// view.
			/// </summary>
			public Sprite main; 		// 立ち絵
			public Sprite[] faces; 		// 表情
			public Vector2 facePos; 	// 表情位置
		}
		/// <summary> 表示して良いのか？ </summary>
		public bool IsDisp { set { view.SetDisp(value); } }
		// チュートリアルが終わったら
		public bool IsScenarioEnd { get { return this.state == State.End; } }
		[SerializeField]
		private TutorialView view = null;
		/// <summary>
		/// Indexed by EventData.imageId; OnMessage treats index 0 as no character.
		/// </summary>
		[SerializeField]
		private Character[] characterImg = null;
		// 状態
		private State state = State.Next;
		// チュートリアルを初期化しているのか
		private bool IsInitialized = false;
		// 解除用のDisposable
		private IDisposable waitDisposable = null;
		/// <summary>
		/// Holds the click subscription of the button being waited on, replaced on each OnButton
		/// match.
		/// </summary>
		private IDisposable buttonDisposable = null;
		/// <summary>
		/// The per-frame subscription driving the current scenario, disposed on restart or at End.
		/// </summary>
		private IDisposable scenarioDisposable = null;
		// ボイスのaudioSource
		private AudioSource voiceAudio = null;


		/// <summary> 処理を行っていいのか </summary>
		private bool IsScriptOk { get { return (this.state == State.Next || this.state == State.Skip); } }

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="endEvent">End event.</param>
		public void OnInitialize(Action endEvent)
		{
			// Lets OnStart skip this on later calls, so the skip button is subscribed once.
			this.IsInitialized = true;
			this.TutorialEndEvent = endEvent;
			this.view.OnInit();

			// スキップボタンが押されたら、処理を止めて開放
			this.view.SkipObserver.Subscribe(_ =>
			{
				// 待ちを解除
				if (this.waitDisposable != null)
				{
					// Once the wait subscription is gone a blocker tap no longer sets Next, so the
					// state change below is what resumes the loop.
					this.waitDisposable.Dispose();
				}
				if (this.voiceAudio != null)
				{
					this.voiceAudio.Stop();
					this.voiceAudio = null;
				}
					
				// ボタン押下待ち以外はスキップ移管
				switch (this.state)
				{
					// ButtonWait stays so the required button must still be pressed; Skip and End
					// are left as they are.
					case State.ButtonWait:
					case State.Skip:
					case State.End:
						break;
					default:
						this.state = State.Skip;
						break;
				}
			});
		}

		/// <summary>
		/// チュートリアル開始.
		/// NOTE:限定的にチュートリアルを開始したいとき用
		/// </summary>
		/// <param name="scenario">Scenario.</param>
		public void OnStart(Scenario scenario, Action endEvent)
		{
			if(!this.IsInitialized)
			{
				OnInitialize(endEvent);
			}

			// シナリオ開始
			this.IsDisp = true;
			this.view.OnStart();
			this.StartScenario(scenario);
		}

		/// <summary>
		/// チュートリアル開始.
		/// </summary>
		public void StartScenario(Scenario scenario)
		{
			// Resetting to Next lets the first Update after this run events.
			this.state = State.Next;

			if(this.scenarioDisposable != null)
			{
				// Only one scenario subscription is live at a time.
				this.scenarioDisposable.Dispose();
			}

			// Captured by the closure, so the event index carries over between frames.
			int progress = 0;
			this.scenarioDisposable = this.UpdateAsObservable()
				.Where(x => this.IsScriptOk)
				.Subscribe(_ =>
				{
					// Many events can run within a single frame; the loop stops once a handler
					// leaves Next or Skip.
					while(this.IsScriptOk)
					{
						Call(progress, scenario);
						progress++;

						// イベントがもうなかったら終わる
						if (this.state != State.End && progress >= scenario.eventList.Length)
						{
							// A list of 3 events with no End entry reaches End after the third,
							// when progress is 3.
							this.state = State.End;
						}
	
						// チュートリアルが終了したときの処理
						if (this.state == State.End)
						{
							this.IsDisp = false;
							// End makes IsScriptOk false, so the loop also exits after this.
							this.scenarioDisposable.Dispose();
						}
					}
				});
		}

		/// <summary>
		/// シナリオの更新処理.
		/// NOTE:switch使ってるのはC#が文字列に対する処理が苦手なため
		/// </summary>
		/// <param name="progress"></param>
		private void Call(int progress, Scenario scenario)
		{
			EventData data = scenario.eventList[progress];
			progress++;

			switch (data.type)
			{
				case TutorialType.None:
					break;
				// 特定のボタンしか使えない状況で、待ち状態になるイベント
				case TutorialType.Wait:
					// During Skip, Wait events are passed over and the loop continues.
					if (this.state != State.Skip)
					{
						OnWait(data);
					}
					break;
				case TutorialType.ChangeScene:
					OnSceneChange(data);
					break;
				case TutorialType.CharaAction:
					OnCharaAction(data);
					break;
				case TutorialType.Message:
					OnMessage(data);
					break;
				case TutorialType.Focus:
					OnFurcus(data);
					break;
				case TutorialType.Button:
					OnButton(data);
					break;
				case TutorialType.End:
					this.state = State.End;
					break;
				case TutorialType.ChangeDisp:
					OnChangeDisp(data);
					break;
				case TutorialType.TutorialEnd:
					OnTutorialEnd();
					break;
				case TutorialType.ButtonDisable:
					OnDisableButton(data);
					break;
			}
		}

		/// <summary>
		/// Wait状態の処理.
		/// </summary>
		/// <param name="data"></param>
		private void OnWait(EventData data)
		{
			state = State.Wait;
			// 画面にWaitのアイコンを表示する
			view.DispWaitIcon(true);

			if(this.waitDisposable != null)
			{
				this.waitDisposable.Dispose();
			}

			this.waitDisposable = view.BlockerObserver
				.Take(1)
				.Subscribe(_ =>
				{
					state = State.Next;
					view.DispWaitIcon(false);
				});
		}

		/// <summary>
		/// SceneChange待ち状態の処理.
		/// </summary>
		/// <param name="data"></param>
		private void OnSceneChange(EventData data)
		{
			// The state is set to Next right after the ChangeScene call, so the following events
			// run in the same pass.
			MenuManager.Instance.ChangeScene(data.eventName, null, null, false, TransitionType.Loading);
			state = State.Next;
		}

		/// <summary>
		/// キャラクター管理処理.
		/// </summary>
		/// <param name="data"></param>
		private void OnCharaAction(EventData data)
		{
			bool isSetChara = false;
			int canvas = 1;

			// Ids 1 and 3 show canvas 1 or 2 and set its sprite; 2 and 4 hide it; other ids do
			// nothing.
			switch (data.eventId)
			{
				case 1:
					view.DispCharacter(1, true);
					isSetChara = true;
					canvas = 1;
					break;
				case 2:
					view.DispCharacter(1, false);
					break;
				case 3:
					view.DispCharacter(2, true);
					isSetChara = true;
					canvas = 2;
					break;
				case 4:
					view.DispCharacter(2, false);
					break;
			}

			if (isSetChara)
			{
				// imageId and faceId index the arrays directly with no range check.
				Character character = this.characterImg[data.imageId];
				view.SetCharacterSprite(canvas, character.main, character.faces[data.faceId], character.facePos);
			}
		}

		/// <summary>
		/// セリフ呼び出し処理.
		/// </summary>
		/// <param name="data"></param>
		private void OnMessage(EventData data)
		{
			// 画像使かどうか
			int charaNo = data.imageId;
			// eventId also serves as the canvas number for the text and the sprite.
			view.SetMessage(data.eventId, data.message);
			if (charaNo != 0)
			{
				// キャラクター設定
				Character character = characterImg[charaNo];
				view.SetCharacterSprite(data.eventId, character.main, character.faces[data.faceId], character.facePos);
				// キャラクター名取得&設定
				var str = string.Format("Tutorial.Character"+charaNo);
				string name = TextManager.Get(str);
				view.SetName(name);
			}
			else
			{
				// 使わないときは、ネームは空に
				view.SetName(string.Empty);
			}

			// キャラクターごとにボイスを流す
			if (data.voice != null && this.state != State.Skip)
			{
				// The previous voice is stopped so lines do not overlap; during Skip no voice
				// plays.
				if (this.voiceAudio != null)
				{
					this.voiceAudio.Stop();
				}
				this.voiceAudio = SoundManager.Instance.PlayVoice(data.voice);
			}
		}

		/// <summary>
		/// 画面フォーカス処理.
		/// </summary>
		/// <param name="data"></param>
		private void OnFurcus(EventData data)
		{
			// Id 1 highlights the named object and id 2 removes that highlight; other ids do
			// nothing.
			switch (data.eventId)
			{
				// 画面のハイライトを特定のボタンだけにしてほしいときの処理
				case 1:
					view.SetHighLightObject(data.eventName);
					break;
				case 2:
					view.UnSetHighLightObject(data.eventName);
					break;
			}
		}

		// 特定のボタン押下待ち状態の処理
		private void OnButton(EventData data)
		{
			// 押下待ち状態にする 
			state = State.ButtonWait;
			// 押すボタン対象の数
			int buttonCount = 0;
			// One press by default; the Enhance step needs nine.
			int buttonCountMax = 1;
			ButtonEventId id = (ButtonEventId)data.eventId;
			switch (id)
			{
				case ButtonEventId.Enhance:
					// 連打対応（ブースト：一回、装備ロック：八回の）
					buttonCountMax = 9;
					break;
			}

			// ゲーム動作用ボタンを非表示にするので最初はボタンは非表示。
			this.UpdateAsObservable()
				.Select(_ => view.SetHighLightButton(data.eventName, data.eventParam, true, data.eventTime))
				.Where(obj => obj != null)
				.Take(1)
				.Subscribe(obj =>
				{
					// 購読解除
					if (this.buttonDisposable != null)
					{
						// The Update poll above calls SetHighLightButton each frame until it
						// returns an object, and Take(1) ends it there; a previous button
						// subscription is then dropped.
						this.buttonDisposable.Dispose();
					}

					// 押下待ち状態だけ解除する
					view.SetBlocker(id);

					// ボタンに指示待ち状態でにする
					Button button = obj.GetComponent<Button>();
					// Without a Button component no click is subscribed and the state remains
					// ButtonWait.
					if (button != null)
					{
						this.buttonDisposable = button.OnClickAsObservableWithTime(0.5f).Subscribe(x =>
						{
							// The count is local to this OnButton call; for Enhance the ninth
							// press clears the highlight and sets Next.
							buttonCount ++;
							// ボタン状態になったら戻す
							if (buttonCount >= buttonCountMax)
							{
								view.UnSetHighLightButton();
								state = State.Next;
								this.buttonDisposable.Dispose();
							}
						});
					}
				}, ex =>
				{
					// The error path logs the event name with the message.
					Debug.LogError(data.eventName+"：ボタンが見つかりません");
				});
		}

		// 指定のイベント表示を戻す処理
		private void OnChangeDisp(EventData data)
		{
			switch (data.eventId)
			{
				// 回答テキストの表示を変える
				case 1:
					// Id 1 shows and id 2 hides the answer text; other ids do nothing.
					view.SetCharacterAnsTextDisp(true);
					break;
				case 2:
					view.SetCharacterAnsTextDisp(false);
					break;
			}
		}

		// チュートリアルを終了するときに呼ばれる処理
		private void OnTutorialEnd()
		{
			// チュートリアル終了の処理を行うので待ち
			this.state = State.Wait;

			// チュートリアル終了の時は先に進行度を上げる
			SingletonClass<TutorialModel>.Instance.Next();
			// 終了パケットを送る
			SingletonClass<TutorialModel>.Instance.End(() =>
			{
				// Next resumes the loop with the events after this one.
				this.state = State.Next;

				// チュートリアルスキップ判定をtrue
				GameManager.IsTutorialEnd = true;

				// チュートリアル終了をAdjustへ送信
				AdjustManager.Instance.TrackTutorialEndEvent();
				// TutorialManagerにイベント送信
				this.TutorialEndEvent();
			}, ex =>
			{
				// The progress was raised above, so it goes back before the end is tried again: after
				// a popup for an Others-level error, at once for any other level (already shown).
				SingletonClass<TutorialModel>.Instance.Back();
				if (ex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(ex.Message, () => OnTutorialEnd());
				}
				else
				{
					OnTutorialEnd();
				}
			});
		}

		/// <summary>
		/// ボタン非表示処理
		/// </summary>
		/// <param name="data"></param>
		void OnDisableButton(EventData data)
		{
			// シーン上の全ボタンを取得
			Button[] buttons = FindObjectsOfType<Button>();
			// With no buttons, or none with the given name, the event does nothing.
			if(buttons == null || buttons.Length == 0)
			{
				return;
			}

			// イベントデータで指定したボタンを絞り込む
			Button button = buttons.FirstOrDefault(x => x.name == data.eventName);
			// Only the first Button whose name matches is disabled.
			if(null == button)
			{
				return;
			}

			// ボタンを非表示化する
			button.enabled = false;
		}
	}
}
