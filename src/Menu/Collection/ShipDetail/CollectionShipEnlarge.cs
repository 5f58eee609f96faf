/*
 * Shows an enlarged ship model. Initialize asks the simulator to load the model into a render
 * texture; when loading finishes, it activates this panel and fades its canvas in. The isOpening
 * flag blocks another Initialize until the back button clears it. Button handlers are rebuilt on
 * each Initialize. Back fades the canvas out and deactivates the object when the fade ends, and
 * the other two buttons pass through to the simulator's rotation and camera methods.
 */
namespace Marine.Menu.Collection.ShipDetail
{
	using DG.Tweening;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;

	public class CollectionShipEnlarge : MonoBehaviour 
	{
		[SerializeField]
		private CollectionShipModelSimulator simulator;
		[SerializeField]
		private RenderTexture renderTexture;
		[SerializeField]
		private CanvasGroup canvas;

		// 演出の所要時間
		[SerializeField]
		private float fadeTime;

		// クロースボタン
		[SerializeField]
		private Button backButton;

		// 自転ボタン
		[SerializeField]
		private Button autoRotateButton;

		// カメラ変更ボタン
		[SerializeField]
		private Button changeCameraButton;

		// 現在表示しているモデル
		private GameObject currentShipModel;

		// 演出用変数
		private Tweener inAnim;
		private Tweener outAnim;
		private bool isOpening;
		private readonly CompositeDisposable buttonSubscriptions = new CompositeDisposable();

		public void Initialize(int imageId)
		{
			// 開き終わってない場合は動かない
			if (this.isOpening)
			{
				// A repeat call while the panel is open returns before loading or resubscribing,
				// so the buttons keep their earlier handlers.
				return;
			}

			// 演出開始
			this.isOpening = true;

			// シミュレータをロードして初期化
			this.simulator.Load(imageId, this.renderTexture, () =>
			{
				// 画面を変更&フェード開始
				this.gameObject.SetActive(true);
				this.canvas.alpha = 0.0f;
				this.inAnim = this.canvas.DOFade(1f, this.fadeTime)
					.OnStart(() => { this.canvas.interactable = true; })
					.SetEase(Ease.Linear);

				// 画面タッチに反応するようにする
				this.simulator.PrepareTouchable();

				// 演出中に読み込み完了したらこの場で演出破棄
				if (this.outAnim != null)
				{
					// If a fade-out is still running when the load finishes, it is stopped without
					// completing, so its OnComplete never runs and the fade-in above keeps the panel shown.
					this.outAnim.Kill(false);
				}
			});

			// Clearing disposes the previous handlers, so repeated openings do not pile up
			// duplicate click reactions.
			this.buttonSubscriptions.Clear();
			// 戻るボタンを押したらフェードアウトして戻ったあとにActive落とす
			this.backButton.OnClickAsObservableWithTime().Subscribe(c =>
			{
				// Clearing the flag at once lets the next Initialize run while this fade-out is
				// still playing; that load's callback then kills the fade-out.
				this.isOpening = false;
				// Kill(true) jumps the fade-in to its end before fading out, so the two tweens
				// never drive the alpha at the same time.
				this.inAnim.Kill(true);
				this.outAnim = this.canvas.DOFade(0f, this.fadeTime)
					.OnComplete(() =>
					{
						this.gameObject.SetActive(false);
						this.canvas.interactable = false;
					})
					.SetEase(Ease.Linear);
			}).AddTo(this.buttonSubscriptions);

			// 自転ボタンを押したら自転再開
			this.autoRotateButton.OnClickAsObservableWithTime().Subscribe(_ =>
			{
				this.simulator.Rerotate();
			}).AddTo(this.buttonSubscriptions);

			// カメラ角度変更ボタンを押したらカメラを回す
			this.changeCameraButton.OnClickAsObservableWithTime().Subscribe(_ =>
			{
				this.simulator.ChangeCamera();
			}).AddTo(this.buttonSubscriptions);
		}
	}
}
