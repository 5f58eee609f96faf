/*
 * Demo that waits for GameManager to report initialization, preloads ship models 1 to 7, and
 * renders ship 1 into one of two render textures. Each button press loads the next ship id into
 * the other texture. It then slides the two RawImages across each other with a curve-driven fade
 * and releases the outgoing texture. isUseA picks which texture and image pair is incoming, and
 * isAnimation blocks further presses until the slide ends.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
    public class ShipModelSimulatorDemo : MonoBehaviour
    {
		[SerializeField]
		private global::Marine.Menu.ShipModelSimulator simulator;
		[SerializeField]
		private RawImage imageA;
		[SerializeField]
		private RawImage imageB;
		[SerializeField]
		private Button changeButton;
		[SerializeField]
		private float moveDistance;
		[SerializeField]
		private float moveTime;
		[SerializeField]
		private AnimationCurve curve;

		private bool isUseA = true;
		private bool isAnimation;

		private RenderTexture texA;
		private RenderTexture texB;

		private int currentShipId = 1;

        void Start()
        {
			// All setup is deferred to the GameManager initialized event rather than done in
			// Start.
			SingletonMonoBehaviour<GameManager>.Instance.InitializedEvent += OnInitialize;
        }

		private void OnInitialize()
		{
			// テクスチャ生成.
			texA = new RenderTexture(800, 400, 24);
			texA.antiAliasing = 2;

			texB = new RenderTexture(800, 400, 24);
			texB.antiAliasing = 2;
	
			// モデルのプリロード.
			simulator.PreloadModels(new int[]{ 1, 2, 3, 4, 5, 6, 7 }, () =>
			{
				// モデルを読み込む.
				simulator.Load(currentShipId, texA, () =>
				{
					imageA.texture = texA;
				});

				// The button is subscribed only after preloading finishes, so presses before that
				// do nothing.
				changeButton.OnClickAsObservable().Subscribe(_ =>
				{
					Change();
				});
			});
		}

		private void Change()
		{
			if (isAnimation)
			{
				return;
			}

			isAnimation = true;

			// The flag is flipped first, so tex is the texture not currently shown; the first
			// press switches from A to B.
			isUseA = !isUseA;

			var tex = isUseA ? texA : texB;
			
			// Cycles the id through 1 to 7: from 7, 7 % 7 + 1 = 1, and from 1 it goes to 2.
			currentShipId = (currentShipId % 7) + 1;
				
			// モデルを読み込む.
			simulator.Load(currentShipId, tex, () =>
			{
				// The incoming image matches the flipped flag, and the outgoing image is the other
				// one.
				var toImage = isUseA ? imageA : imageB;
				var fromImage = !isUseA ? imageA : imageB;

				toImage.texture = tex;

				var fromGroup = fromImage.gameObject.GetComponent<CanvasGroup>();
				var toGroup = toImage.gameObject.GetComponent<CanvasGroup>();

				// 1フレーム待機.
				Observable
					.TimerFrame(1, FrameCountType.Update)
					.Subscribe(_ =>
				{
					// アニメーション開始.
					this.CountupAsObservable(moveTime)
						.Select(rate => curve.Evaluate(rate))
						.Subscribe(rate =>
						{
							// rate runs from CountupAsObservable through curve. At 0 the outgoing
							// image sits at its origin and is opaque, while the incoming one is
							// moveDistance to the right and transparent; at 1 the two have
							// swapped.
							fromImage.transform.localPosition = Vector3.left * moveDistance * rate;
							fromGroup.alpha = 1f - rate;

							toImage.transform.localPosition = -Vector3.left * moveDistance * (1f - rate);
							toGroup.alpha = rate;
						},
						() =>
						{
							// After the slide, the outgoing image's render texture is released and
							// unassigned. isAnimation is cleared last so the next press can start.
							if (null != fromImage.texture)
							{
								var rt = fromImage.texture as RenderTexture;
								rt.Release();
								fromImage.texture = null;
							}

							isAnimation = false;
						});
				}).AddTo(gameObject);
			});
		}
    }
}
