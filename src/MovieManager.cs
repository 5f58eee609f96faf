/*
 * Plays a streamed video full screen through a VideoPlayer and RawImage, created lazily from a
 * Resources prefab. StreamingPlay sets the URL and calls Play, which silences the BGM, blocks the
 * back button, hooks error retry and tap-to-skip, and starts the PlayMovie coroutine. PlayMovie
 * waits for preparation and the first frame, shows the texture, and waits until the last frame or
 * a skip. It then runs the end callback and destroys the object, and OnDestroy clears the
 * singleton so the next Instance access loads a fresh one.
 */
using UnityEngine;
using UnityEngine.Video;
using VELBEVEX;
using System.Collections;
using System;
using UniRx;
using UnityEngine.UI;
using VELBEVEX.Sound;

namespace Marine
{

    public class MovieManager : MonoBehaviour
    {
        private static MovieManager instance = null;
        public static MovieManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Loads and clones the MovieManager prefab from Resources on first access, or
                    // after the previous instance was destroyed.
                    instance = Instantiate(Resources.Load<MovieManager>("MovieManager"));
                }

                return instance;
            }
        }

        [SerializeField] private VideoPlayer player = null;
        [SerializeField] private Button button = null;
        [SerializeField] private RawImage rawImage = null;
        [SerializeField] private Shader androidShader = null;

        /// <summary>
        /// Wraps the caller's callback with BGM and back-button restoration; PlayMovie invokes it
        /// once playback ends or is skipped.
        /// </summary>
        private Action EndCallback = null;
        private Coroutine coroutine;
        private bool isSkip = false;
        private bool isOpenPopup = false;

        public void StreamingPrepare(string url)
        {
            player.source = VideoSource.Url;
            player.url = url;
            player.Prepare();
        }

        public void StreamingPlay(string url, Action endCallback = null)
        {
            if (!string.IsNullOrEmpty(url))
            {
                // The URL is reassigned only when it differs, so a clip already set by
                // StreamingPrepare is not reset. An empty URL plays whatever is already set.
                if (player.url.CompareTo(url) != 0)
                {
                    player.source = VideoSource.Url;
                    player.url = url;
                }
            }
            Play(endCallback);
        }

        /// <summary>
        /// 再生
        /// </summary>
        /// <param name="endCallback"></param>
        private void Play(Action endCallback)
        {
            //BGMのボリュームを消しておく
            SoundManager.Instance.FadeBgmVolume(0.0f, 0.5f);

            // 強制的に再生中は戻るボタンを抑止(フリーズするため)
            BackButtonManager.isForceBlock = true;

            // 終了時処理
            EndCallback = () =>
            {
                if (endCallback != null)
                {
                    endCallback();
                }

                //BGMのボリュームをもとに戻す
                SoundManager.Instance.FadeBgmVolume(1.0f, 0.5f);


                // 戻るボタン再開
                BackButtonManager.isForceBlock = false;
            };

            // 読み込みエラー時処理
            player.errorReceived += (source, message) =>
            {
                player.Stop();
                // Stops the running coroutine before the retry starts a new one, so two PlayMovie
                // loops do not run together.
                StopCoroutine(coroutine);

                PopupWindowManager.Error("動画の読み込みに失敗しました。\nリトライします。", () =>
                {
                    coroutine = StartCoroutine(PlayMovie());
                });
            };


            // 再生（コルーチン内で読込可能になるまで待
            coroutine = StartCoroutine(PlayMovie());

            // タップされたらスキップ確認
            this.ObserveEveryValueChanged(_ => InputManager.IsBeganSingleTap)// 指押下
                .Where(x => x)                              // Trueのみ通過
                .Where(_ => !isOpenPopup)                   // isOpenPopupがfalse時のみ通過
                .Subscribe(_ =>
                {
                    // isOpenPopup gates the tap stream, so further taps are ignored until the
                    // player answers. Confirming sets isSkip, which ends both wait loops in
                    // PlayMovie.
                    isOpenPopup = true;

                    player.Pause();
                    PopupWindowManager.OpenSelect("確認", "動画をスキップしてよろしいですか？",
                        () =>
                        {
                            player.Stop();
                            isSkip = true;
                            isOpenPopup = false;
                            button.interactable = false;
                        },
                        () =>
                        {
                            player.Play();
                            isOpenPopup = false;
                        });
                });
        }

        /// <summary>
        /// 動画再生
        /// </summary>
        /// <returns></returns>
        private IEnumerator PlayMovie()
        {
            player.Play();

            // readyになるまで待機0
            yield return new WaitUntil(() => player.isPrepared);

            // 最初のframeを取得するまで待機
            yield return new WaitWhile(() => player.frameCount == 0);

            // 黒いうちに先に最初のframeを表示（そうしないと先頭が真っ黒になる）
            rawImage.texture = player.texture;
            rawImage.color = Color.white;

            // Captures the frame count once the first frame is available; playback counts as
            // finished when the current frame reaches this value.
            var frameCount = player.frameCount;

            // 再生開始するまで待つ
            yield return new WaitWhile(() => player.frame <= 0 && !isSkip);

            // frameが最後まで行ったら終了
            yield return new WaitWhile(() => (ulong)player.frame < frameCount && !isSkip);

            // Runs before the object is destroyed, restoring the BGM volume and the back button.
            if (EndCallback != null)
            {
                EndCallback();
            }

            // 1フレーム待機
            yield return new WaitForEndOfFrame();

            // VideoPlayerは使い回しによる動画切り替え時の挙動が怪しいため、毎回destroyしています
            Destroy(this.gameObject);
        }

        // Use this for initialization
        void Start()
        {
            // 画面の端に動画が来る時黒になってしまうのを防ぐため、画面全体を黒く塗っておく
            rawImage.color = Color.black;
        }

        private void Update()
        {
            // Logs VideoPlayer state every frame, but only in debug builds.
            if (Debug.isDebugBuild)
            {
                Func<string, string> str = key => string.Format("VideoPlayer.{0}", key);
                LHDebug.LogKey(key: str("isPrepared"), value: player.isPrepared);
                LHDebug.LogKey(key: str("isPlaying"), value: player.isPlaying);
                LHDebug.LogKey(key: str("isSkip"), value: this.isSkip);
                LHDebug.LogKey(key: str("canStep"), value: player.canStep);
                LHDebug.LogKey(key: str("frame"), value: player.frame);
                LHDebug.LogKey(key: str("skipOnDrop"), value: player.skipOnDrop);
                LHDebug.LogKey(key: str("canSetSkipOnDrop"), value: player.canSetSkipOnDrop);
            }
        }

        void OnDestroy()
        {
            // Clearing the static reference lets Instance create a new manager after this one
            // destroys itself.
            instance = null;
        }
    }

}
