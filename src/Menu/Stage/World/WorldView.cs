/*
 * Holds the world screen's scene references and exposes them to WorldPresenter. Each frame it
 * advances the scroll offsets on the frontline images' materials. OnInitialize gives the frontline
 * material WorldModel's mask texture, so WorldModel.LoadWorldData must have completed first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Stage.World
{
	/// <summary>
	/// ワールドビュー
	/// </summary>
	public class WorldView : MonoBehaviour
	{
		[SerializeField]
		Button decisionButton = null;

		public Button DecisionButton { get { return decisionButton; } }

		[SerializeField]
		Image bg = null;

		public Image Bg { get { return bg; } }

		[SerializeField]
		ScrollRect scrollView = null;

		public ScrollRect ScrollView { get { return scrollView; } }

		[SerializeField]
		SeaDescription seaDescription = null;

		public SeaDescription SeaDescription { get { return seaDescription; } }

		[SerializeField]
		Canvas bgCanvas = null;

		public Canvas BgCanvas { get { return bgCanvas; } }

		[SerializeField]
		Image cursor = null;

		public Image Cursor { get { return cursor; } }

		[SerializeField]
		Animator bracketsAnime = null;

		public Animator BracketAnime { get { return bracketsAnime; } }

		[SerializeField]
		Animator worldSeaButtonAnime = null;

		public Animator WorldSeaButtonAnime { get { return worldSeaButtonAnime; } }

		/// <summary>
		/// frontlineImage receives the mask in OnInitialize, while frontlineImages are the images
		/// whose offsets Update scrolls.
		/// </summary>
		[SerializeField]
        Image frontlineImage = null;

        [SerializeField]
        CanvasGroup canvasGroup = null;
        public CanvasGroup CanvasGroup { get { return canvasGroup; }}

		[SerializeField]
		private Image[] frontlineImages = null;

		[SerializeField]
		private float frontlineSpeedX;	// フロントラインスクロール速度X軸

		[SerializeField]
		private float frontlineSpeedY;	// フロントラインスクロール速度Y軸

		private float frontlineOffsetX = 0f; // フロントラインのオフセット
		private float frontlineOffsetY = 0f; // フロントラインのオフセット

		void Update()
		{
			// オフセット計算 
			frontlineOffsetX += Time.deltaTime * frontlineSpeedX;
			// Example: a speed of 0.4 over a 0.5 s frame adds 0.2. The remainder keeps the offset
			// below 1, and since C# keeps the sign, negative speeds give values in (-1, 0].
			frontlineOffsetX %= 1;
			frontlineOffsetY += Time.deltaTime * frontlineSpeedY;
			frontlineOffsetY %= 1;

			// シェーダーにオフセットを送る
			foreach (var image in frontlineImages)
			{
				image.material.SetFloat("_OffsetX", frontlineOffsetX);
				image.material.SetFloat("_OffsetY", frontlineOffsetY);
			}
		}

		public void OnInitialize()
		{
			frontlineImage.material.SetTexture("_MaskTex", SingletonClass<WorldModel>.Instance.MaskTexture);
		}

		public void StartAnimation()
		{

		}

		public void EndAnimation()
		{
		}
	}
}
