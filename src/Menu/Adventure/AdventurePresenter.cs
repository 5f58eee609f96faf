/*
 * Plays a scripted adventure scene by running a list of command records in order. The records are
 * read through the shared `current` index. OnInitialize subscribes to per-frame updates, and on
 * each frame that is not paused it calls PlayScript in a loop until a command sets isWait. The
 * isWait flag is the handshake between the commands and the code that resumes them: Opening, Talk
 * and End set it, and a timer or a tap observer clears it. When the index passes the script count,
 * or the skip button is pressed, the voice stops and AdventureModel.Next is called, with the
 * shared `stop` subscription making sure only one of those two paths does so.
 */
using DG.Tweening;
using VELBEVEX.Text;
using System;
using UniRx;
using UniRx.Async;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Adventure
{
	public class AdventurePresenter : MonoBehaviour
	{
		/// <summary>
		/// Animator layer indexes: Flash plays on layer 0 and the background cross-fade on layer 1,
		/// matching the literals passed to MainAnime.Play below.
		/// </summary>
		public const int FlashLayer = 0;
		public const int BackGroundLayer = 1;

		//シーン上のビュー
		[SerializeField]
		AdventureView view = null;

		//台詞ビュー
		[SerializeField]
		AdventureCaptionPresenter caption = null;

		//テキスト表示速度
		[SerializeField]
		float textSpeed = 0.3f;

		//シェイク時の移動量
		[SerializeField]
		Vector2 shakePower = new Vector2();

		//ブラックアウト時間
		[SerializeField]
		float blackOutSpeed = 0.3f;

		//冒頭表示スクリプト停止時間
		[SerializeField]
		float openingWaitTime = 1.3f;

		//スクリプトデータ
		AdventureData data = null;

		//オートフラグ
		bool isAuto = false;

		//スクリプトの停止フラグ
		bool isWait = false;

		//現在実行位置
		int current = 0;

		//音声再生オーディオ
		AudioSource voiceAudio = null;

		//各スロットのキャラセット
		AdventureCharacterSet[] characters = new AdventureCharacterSet[4];

		/// <summary>
		/// 特殊エフェクト
		/// </summary>
		private enum SpecialEffect
		{
			/// <summary>
			/// Numbering starts at 1 because CommandSpecialEffect casts script.slot straight to
			/// this enum, so slot 1 to 4 select these effects and any other value does nothing.
			/// </summary>
			Flash = 1,
			Shake,
			BlackOut,
			BlackOutEnd,
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="data">再生データ</param>
		public void OnInitialize(AdventureData data)
		{
			this.data = data;

			//画面上のビューの初期化
			view.Init();

			//スキップボタンのクリックイベント
			IDisposable stop = null;
			// The skip handler shares `stop` with the update subscription below, and whichever
			// path ends the story first disposes it; the null check means a second press, or a
			// press after the natural end, does not call Next again.
			view.SkipButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				StopVoice();
				if (stop != null)
				{
					stop.Dispose();
					stop = null;
					SingletonClass<AdventureModel>.Instance.Next();
				}
			});

			//待機アイコン非表示
			view.SetWaitIcon(false);

			//毎フレーム実行
			stop = this.UpdateAsObservable().TakeWhile(_ =>
			{
				//データのカウントを超えたら終了
				return current < this.data.Scripts.Count;
			})
			.Where(_ =>
			{
				//待ち状態じゃない時のみ有効
				return !isWait;
			}).Subscribe(_ =>
			{
				//スクリプト再生
				isWait = false;
				while (!isWait && current < this.data.Scripts.Count) PlayScript();
			}, () =>
			{
				//ストーリー再生終わった
				StopVoice();
				// Nulling `stop` here also makes the skip handler see null, so a later skip press
				// only stops the voice and does not call Next a second time.
				if (stop != null)
				{
					stop.Dispose();
					stop = null;
				}
				SingletonClass<AdventureModel>.Instance.Next();
			});
		}


		/// <summary>
		/// 指令別処理
		/// </summary>
		void PlayScript()
		{
			// The index is always advanced after the command runs, so a command that pauses is
			// already consumed, and resuming continues with the following record.
			var script = data.Scripts[current];
			switch(script.command)
			{
				case ScriptCommandType.Opening:
					CommandOpening(script);
					break;
				case ScriptCommandType.Talk:
					CommandTalk(script);
					break;
				case ScriptCommandType.CharacterSet:
					CommandCharacterSet(script);
					break;
				case ScriptCommandType.CharacterUnSet:
					CommandCharacterUnSet(script);
					break;
				case ScriptCommandType.SpecialEffect:
					CommandSpecialEffect(script);
					break;
				case ScriptCommandType.PlayBGM:
					PlayBGM(script);
					break;
				case ScriptCommandType.PlaySE:
					PlaySE(script);
					break;
				case ScriptCommandType.End:
					// End pauses without scheduling a resume. Because current is still incremented
					// and TakeWhile is checked before the isWait filter, an End on the last record
					// lets the story complete on the next frame.
					isWait = true;
					break;
			}
			current++;
		}

		/// <summary>
		/// 開始メッセージ表示
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		void CommandOpening(AdventureCommandData script)
		{
			view.TopText.text = script.text;
			//BGM
			PlayBGM(script);
			//背景
			SetSpriteToImage(script, view.BackgroundFront);
			//表示アニメ
			view.TopBarAnime.Play("Opening");
			//一瞬待つ
			isWait = true;
			// Pauses for openingWaitTime seconds (1.3 by default) while the top bar animates;
			// AddTo disposes the timer together with this component.
			Observable.Timer(System.TimeSpan.FromSeconds(openingWaitTime))
			.Subscribe(_ => isWait = false)
			.AddTo(this);
		}

		/// <summary>
		/// 台詞のセットとBG更新
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		void CommandTalk(AdventureCommandData script)
		{
			//キャラクターが発言中キャラクターのフォーカス変更
			view.NameText.text = GetCharacterName(script);
			// Marks which of the four slots are speaking, and every unmarked slot loses focus; for
			// example, slot 13 focuses indexes 0 and 2.
			var f = new bool[4];
			LoopCharacterSlot(script, (idx) =>
			{
				f[idx] = true;
				var character = characters[idx];
				// Relies on an earlier CharacterSet having filled characters[idx]; a negative
				// faceId falls back to face 0 here, while CharacterSet shows no face in that case.
				var npcFace = script.faceId >= 0
					? character.faceList[script.faceId]
					: character.faceList[0];
				var npcFacePos = character.facePos;
				view.Characters[idx].SetSprite(null, npcFace, npcFacePos);
			});
			for (int i = 0; i < f.Length; i++) view.SetCharacterForcus(i, f[i]);

			//音声再生オーディオ
			PlayVoice(script);
			//背景
			SetSpriteToImage(script, view.BackgroundBack);

			//背景入れ替え
			if (script.imgId >= 0)
			{
				//クロスフェードアニメ
				view.MainAnime.Play("CrossFade", 1);
				//フレーム終わったら背景レイヤーを上に転写
				view.MainAnime.WaitAsObservable("CrossFade", 1)
				.Subscribe(x =>
				{
					// Once the cross-fade finishes, the new background loaded on the back image is
					// copied to the front and the back is hidden, so the next cross-fade starts
					// from the current background.
					view.BackgroundFront.sprite = view.BackgroundBack.sprite;
					view.BackgroundFront.color = Color.white;
					view.BackgroundBack.enabled = false;
				});
			}

			//会話開始
			caption.SetText(script.text, textSpeed, () =>
			{
				//待機アイコン
				view.SetWaitIcon(true);
				//タップデータ
				SetTapWaitObserver(() =>
				{
					// Playback resumes only after the caption has finished its text and the player
					// has tapped, or right away on each frame while auto is on, since the tap wait
					// defaults to accepting auto.
					isWait = false;
				});
			});
			// Set after SetText; the tap observer cannot fire before a later update, so this flag
			// is already in place before it can be cleared.
			isWait = true;
		}

		/// <summary>
		/// キャラクターのセットとBG更新
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		void CommandCharacterSet(AdventureCommandData script)
		{
			// Takes script.slot as one 1-based slot, unlike the digit list read by
			// LoopCharacterSlot; imgId indexes data.Characters here rather than data.Sprites.
			var slot = script.slot - 1;
			var character = GetCharacter(script);
			characters[slot] = character;
			var npc = character.img;
			var npcFace = script.faceId >= 0 ? character.faceList[script.faceId] : null;
			var npcFacePos = character.facePos;
			view.Characters[slot].SetSprite(npc, npcFace, npcFacePos);
			view.Characters[slot].Enable(true);
		}

		/// <summary>
		/// キャラクターの削除
		/// </summary>
		/// <param name="script"></param>
		private void CommandCharacterUnSet(AdventureCommandData script)
		{
			// Reads script.slot with the same digit encoding, so one command can hide several
			// slots.
			LoopCharacterSlot(script, (id) =>
			{
				//消去アニメ
				view.Characters[id].Enable(false);
			});
		}

		/// <summary>
		/// 特殊効果
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		private void CommandSpecialEffect(AdventureCommandData script)
		{
			switch ((SpecialEffect)script.slot)
			{
				case SpecialEffect.Flash:
					view.MainAnime.Play("Flash", 0);
					break;
				case SpecialEffect.Shake:
					// Shake jitters the front background every frame until 2 seconds pass or the
					// player taps, whichever comes first; the completion handler then puts it back
					// at the origin.
					var timer = Observable.Timer(System.TimeSpan.FromSeconds(2))
						.Take(1);
					var tap = Observable.EveryUpdate()
						.Where(_ => IsTap())
						.Take(1);
					this.UpdateAsObservable()
						.TakeUntil(timer)
						.TakeUntil(tap)
						.Subscribe(_ =>
						{
							//位置決め直し
							var x = (int)shakePower.x;
							var y = (int)shakePower.y;
							// The shake power is truncated to int, and the int Random.Range
							// excludes its maximum, so x = 5 gives offsets from -5 to 4, and any
							// component below 1 gives no movement.
							var v = new Vector3(
								UnityEngine.Random.Range(-x, x),
								UnityEngine.Random.Range(-y, y),
								0);
							view.BackgroundFront.transform.localPosition = v;
						}
						, () =>
						{
							//位置戻す
							view.BackgroundFront.transform.localPosition = Vector3.zero;
						});
					break;
				case SpecialEffect.BlackOut:
					// The count-up rate becomes the alpha of the black image, and completion
					// forces full opacity. No effect sets isWait, so the script keeps running
					// while it plays.
					view.BlackOutImage.CountupAsObservable(blackOutSpeed, false)
						.Subscribe((rate) =>
						{
							view.BlackOutImage.color = new Color(0, 0, 0, rate);
						},
						() =>
						{
							view.BlackOutImage.color = new Color(0, 0, 0, 1);
						});
					break;
				case SpecialEffect.BlackOutEnd:
					// Mirror of BlackOut, fading the alpha from opaque down to clear.
					view.BlackOutImage.CountupAsObservable(blackOutSpeed, false)
						.Subscribe((rate) =>
						{
							view.BlackOutImage.color = new Color(0, 0, 0, 1 - rate);
						},
						() =>
						{
							view.BlackOutImage.color = new Color(0, 0, 0, 0);
						});
					break;
			}
		}

		/// <summary>
		/// SE取得
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		/// <returns></returns>
		VELBEVEX.Sound.SoundData GetSound(AdventureCommandData script)
		{
			// Indexes without a check; PlaySE and PlayVoice call this only when soundId is not
			// negative.
			return data.Sounds[script.soundId];
		}

		/// <summary>
		/// BGMの取得
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		/// <returns></returns>
		VELBEVEX.Sound.BgmDataScriptableObject GetBgm(AdventureCommandData script)
		{
			return data.BgmList[script.bgmId];
		}

		/// <summary>
		/// BGM再生
		/// </summary>
		/// <param name="script"></param>
		void PlayBGM(AdventureCommandData script)
		{
			// A negative bgmId leaves the current BGM playing; Opening also goes through here.
			if (script.bgmId >= 0) SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.PlayBgm(GetBgm(script));
		}

		/// <summary>
		/// SE再生
		/// </summary>
		/// <param name="script"></param>
		void PlaySE(AdventureCommandData script)
		{
			if (script.soundId >= 0) SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.PlaySe(GetSound(script));
		}

		/// <summary>
		/// Voice再生
		/// </summary>
		/// <param name="script"></param>
		void PlayVoice(AdventureCommandData script)
		{
			// soundId is shared: Talk plays it as a voice and PlaySE plays it as an effect.
			if (script.soundId >= 0)
			{
				// Stops the previous line so voices never overlap, and keeps the returned
				// AudioSource so that StopVoice can halt it on skip or at the end.
				StopVoice();
				voiceAudio = SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.PlayVoice(GetSound(script));
			}
		}

		/// <summary>
		/// Spriteのセット
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		/// <param name="img">セットするImageコンポーネント</param>
		void SetSpriteToImage(AdventureCommandData script, Image img)
		{
			// A negative imgId leaves the image's current sprite unchanged.
			if (script.imgId >= 0)
				img.sprite = data.Sprites[script.imgId];
		}

		/// <summary>
		/// CharacterSetの取得
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		/// <returns></returns>
		AdventureCharacterSet GetCharacter(AdventureCommandData script)
		{
			return data.Characters[script.imgId];
		}

		/// <summary>
		/// キャラクター名称の取得
		/// </summary>
		/// <param name="script">コマンドスクリプト</param>
		/// <returns></returns>
		string GetCharacterName(AdventureCommandData script)
		{
			var name = string.Empty;
			// Slot 0 means no speaker, so the name text is cleared.
			if (script.slot == 0) return string.Empty;
			LoopCharacterSlot(script, (idx) =>
			{
				// Names are joined with a full-width ampersand in the order the digits are read
				// from the lowest; slot 12 gives the name in index 1, then the name in index 0.
				if (name == string.Empty) name = characters[idx].name;
				else name = name + "＆" + characters[idx].name;
			});
			return name;
		}

		/// <summary>
		/// 
		/// 1～[4].ゼロは除く、-1を返す
		/// 
		/// </summary>
		/// <param name="slot"></param>
		/// <param name="action"></param>
		void LoopCharacterSlot(AdventureCommandData script, System.Action<int> action)
		{
			// Each decimal digit is a 1-based slot, read from the lowest digit; zeros are skipped.
			// For example, 31 calls the action with 0, then with 2. Digits must be 1 to 4 to fit
			// the four-slot arrays, and a slot of zero or below calls nothing.
			var slot = script.slot;
			while (slot > 0)
			{
				var n = slot % 10;
				slot = slot / 10;
				if (n == 0) continue;
				action.Invoke(n - 1);
			}
		}
		
		/// <summary>
		/// タップ判定
		/// </summary>
		/// <returns></returns>
		bool IsTap(bool isAutoOK = false)
		{
			// Auto counts as a tap only when the flag and the parameter are both set; otherwise
			// this checks for a left-button press on this frame.
			if (isAuto && isAutoOK) return true;
			return Input.GetMouseButtonDown(0);
		}

		/// <summary>
		/// タップ待機セット
		/// </summary>
		/// <param name="completedEvent"></param>
		void SetTapWaitObserver(System.Action completedEvent, bool isAutoOK = true)
		{
			// A one-shot wait: Take(1) ends the subscription after the first tap, and the wait
			// icon is hidden before the callback resumes the script.
			this.UpdateAsObservable()
			.Where(_ => IsTap(isAutoOK))
			.Take(1)
			.Subscribe(_ =>
			{
				view.SetWaitIcon(false);
				completedEvent.Invoke();
			});
		}

		/// <summary>
		/// 再生ストップ
		/// </summary>
		void StopVoice()
		{
			if(voiceAudio != null) voiceAudio.Stop();
		}
	}
}
