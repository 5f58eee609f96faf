/*
 * Drives one area button on the sea screen. Awake caches the sibling TransColorButton,
 * ButtonActiveState and Animator, which Initialize then uses. Initialize takes the area at the
 * index in the selected difficulty's sorted areas and places and illustrates the button from
 * SeaData at the same index. It then applies the state look, wires the click once and applies the
 * difficulty decorations. A click stores the area as selected in WorldModel's decided sea and
 * passes its id to the callback. The animations wait until the Animator reports it is initialized.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.AssetBundle;
using Marine.Menu.Stage.World;

namespace Marine.Menu.Stage.Sea {
    /// <summary>
    /// ワールドから選択された海域が表示されている
    /// 海域選択画面にある各エリアボタンを制御する
    /// </summary>
    public class SeaButton : MonoBehaviour {
        #region component
        /// <summary>
        /// 敵がいると表示される '!'
        /// </summary>
        [SerializeField]
        private CanvasGroup enemyRing = null;
        [SerializeField]
        private Image seaImage = null;
        [SerializeField]
        private Image seaImageEff = null;
        [SerializeField]
        private Image buttonImage = null;
        [SerializeField]
        private Image[] corners = null;
        #endregion

        #region sp
        [SerializeField]
        private DifficultyResources[] resources = null;
        #endregion

        /// <summary>
        /// 難易度ごとに持たせるスプライト群
        /// </summary>
        [Serializable]
        public struct DifficultyResources {
            public Sprite[] Corners;
            /// <summary>
            /// Footer fills buttonImage, and Corners fills the corner images by matching position.
            /// </summary>
            public Sprite Footer;
        }

        private TransColorButton transColorButton;
        private ButtonActiveState seaButtonActiveState;
        private Animator releaseAnim;
        private Menu.Stage.Area.AreaModel areaModel;
        /// <summary>
        /// Non-null once the click is wired; it stops Initialize from subscribing again.
        /// </summary>
        private IDisposable disposable;

        #region MonoBehaviourMethod
        /// <summary>
        /// All three components come from the same GameObject. Initialize must run after Awake or
        /// they are null.
        /// </summary>
        private void Awake() {
            transColorButton = GetComponent<TransColorButton>();
            seaButtonActiveState = GetComponent<ButtonActiveState>();
            releaseAnim = GetComponent<Animator>();
        }

        #endregion

        #region OriginalMethod
        /// <summary>
        /// 最初の初期化
        /// </summary>
        /// <param name="index">エリアID</param>
        /// <param name="seaModel">SeaModel</param>
        /// <param name="seaData">SeaData</param>
        public void Initialize(int index, SeaModel seaModel, SeaData seaData, SeaButtonAct pushEvent) {

            //難易度（Normal）設定エリアのランクをここで設定する
            areaModel = seaModel.SelectedDifficultyModel.AreaModels[index];

            //座標セット
            transform.localPosition = seaData.AreaPos[index];
            // Position and both illustrations use the same index as the area, so AreaPos and
            // AreaImage need an entry for every area index.
            transform.localScale = Vector3.one;

            //各海域ボタンテキスト
            transColorButton.SetButtonName(areaModel.AreaName);

            //各海域ボタンイラスト
            seaImage.sprite = seaData.AreaImage[index];

            //各海域ボタンイラスト（シークエンスの最後に表示させる用）
            seaImageEff.sprite = seaData.AreaImage[index];

            // Must come after areaModel is assigned, because the state look and the enemy ring
            // read it.
            UpdateButtonState();

            //押されたらこっちに飛ぶよ
            if (disposable == null) {
                // Only the first Initialize subscribes. Later calls, such as after the buttons are
                // rebuilt for a new difficulty, keep this handler. It still reads the areaModel
                // field and so sends the latest area id, but it calls the pushEvent from the first
                // call.
                disposable = transColorButton.Button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
                    //WorldModelの選択している海域（難易度）IDを設定
                    WorldModel.Instance.DecisionSeaModel.SelectedDifficultyModel.SetSelectedAreaId(areaModel.AreaId);
                    //選択された海域IDを送る
                    pushEvent(areaModel.AreaId);
                });
            }

            SetView(seaModel.SelectedDifficulty);
        }

        /// <summary>
        /// ボタンの色・ステートを更新
        /// </summary> 
        private void UpdateButtonState() {
            // A state outside these three cases leaves the badges and color unchanged, though the
            // enemy ring below is still updated.
            switch (areaModel.State) {
                case Marine.Menu.Stage.Area.AreaState.NotCleared:
                    SetFocusAnime();
                    seaButtonActiveState.Active();
                    transColorButton.ChangeColor(Color.white);
                    break;
                case Marine.Menu.Stage.Area.AreaState.Cleared:
                    seaButtonActiveState.Cleared();
                    transColorButton.ChangeColor(Color.white);
                    break;
                case Marine.Menu.Stage.Area.AreaState.Completed:
                    seaButtonActiveState.Completed();
                    transColorButton.ChangeColor(Color.white);
                    break;
            }

            SetEnemyRing(areaModel.State);
        }
        #region Play Anime
        /// <summary>
        /// 順次解放アニメーションを再生
        /// </summary>
        public void PlayReleaseAnime(Action onComplete) {
            // Waits for the first frame in which the Animator is initialized, plays the Opened
            // state, and calls onComplete for each value that PlayAsObservable emits.
            this.UpdateAsObservable()
                .Where(_ => releaseAnim.isInitialized)
                .Take(1)
                .Subscribe(_ => {
                    releaseAnim.PlayAsObservable("Opened").Subscribe(info => {
                        onComplete();
                    });
                });
        }

        /// <summary>
        /// フォーカスアニメーションを再生
        /// </summary>
        private void SetFocusAnime() {
            this.UpdateAsObservable()
                .Where(_ => releaseAnim.isInitialized)
                .Take(1)
                .Subscribe(_ => {
                    // Only NotCleared areas set this, and nothing here sets IsFocus back to false.
                    releaseAnim.SetBool("IsFocus", true);
                });
        }

        #endregion

        /// <summary>
        /// 敵マインシンボル表示
        /// </summary>
        /// <param name="state">エリアの状態</param>
        public void SetEnemyRing(Marine.Menu.Stage.Area.AreaState state) {
            // The '!' ring is shown only for NotCleared areas.
            enemyRing.gameObject.SetActive(Marine.Menu.Stage.Area.AreaState.NotCleared == state);
        }

        /// <summary>
        /// ボタンの押しおす判定設定
        /// </summary>
        public void SetEnable(bool b) {
            transColorButton.SetEnable(b);
        }

        /// <summary>
        /// 難易度ごとの装飾などを設定する
        /// </summary>
        /// <param name="difficulty"></param>
        private void SetView(AreaDifficulty difficulty) {
            // The difficulty's integer value indexes resources. Each entry's Corners array needs
            // at least as many sprites as there are corner images.
            buttonImage.sprite = resources[difficulty.GetHashCode()].Footer;
            for (int i = 0; i < corners.Length; i++) {
                corners[i].sprite = resources[difficulty.GetHashCode()].Corners[i];
            }
        }

        #endregion
    }
}
