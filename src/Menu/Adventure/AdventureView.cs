/*
 * Holds the adventure scene's serialized UI references and exposes them read-only to the
 * presenter, along with helpers for character focus and the wait icon. Init has to run before any
 * character is used, because it passes the shared capture component to each character presenter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Adventure
{
	public class AdventureView : MonoBehaviour
	{
		[SerializeField]
		private Button skipButton = null;
		public Button SkipButton
		{
			get { return skipButton; }
		}

		[SerializeField]
		private Text topText = null;
		public Text TopText
		{
			get { return topText; }
		}

		[SerializeField]
		private Text nameText = null;
		public Text NameText
		{
			get { return nameText; }
		}

		[SerializeField]
		private Text talkText = null;
		public Text TalkText
		{
			get { return talkText; }
		}

		/// <summary>
		/// Slot indexes 0 to 3 come from the presenter, so this array needs at least four entries.
		/// </summary>
		[SerializeField]
		private AdventureCharacterPresenter[] characters = null;
		public AdventureCharacterPresenter[] Characters
		{
			get { return characters; }
		}

		[SerializeField]
		private Image backgroundFront = null;
		public Image BackgroundFront
		{
			get { return backgroundFront; }
		}

		[SerializeField]
		private Image backgroundBack = null;
		public Image BackgroundBack
		{
			get { return backgroundBack; }
		}

		[SerializeField]
		private Animator mainAnime = null;
		public Animator MainAnime
		{
			get { return mainAnime; }
		}

		[SerializeField]
		private Animator topBarAnime = null;
		public Animator TopBarAnime
		{
			get { return topBarAnime; }
		}

		/// <summary>
		/// Has no getter; it is shown and hidden only through SetWaitIcon.
		/// </summary>
		[SerializeField]
		private GameObject waitIcon = null;

		[SerializeField]
		private Image blackOutImage = null;
		public Image BlackOutImage
		{
			get { return blackOutImage; }
		}

		/// <summary>
		/// Used only to hand to each character in Init.
		/// </summary>
		[SerializeField]
		private CharacterCapture capture;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			foreach (var character in characters)
			{
				character.Init(capture);
			}
		}

		/// <summary>
		/// Caracterのフォーカス処理
		/// </summary>
		/// <param name="b"></param>
		public void SetCharacterForcus(bool b)
		{
			// Applies the same focus to every slot through the per-index overload.
			for(int i = 0; i < characters.Length; i++)
			{
				SetCharacterForcus(i, b);
			}
		}

		/// <summary>
		/// Charaterのフォーカス処理
		/// </summary>
		/// <param name="id"></param>
		/// <param name="b"></param>
		public void SetCharacterForcus(int id, bool b)
		{
			// id must be within Characters; the presenter passes 0 to 3.
			characters[id].SetForcus(b);
		}

		/// <summary>
		/// 待機アイコンをつける
		/// </summary>
		/// <param name="isWait"></param>
		public void SetWaitIcon(bool isWait)
		{
			waitIcon.SetActive(isWait);
		}
	}
}
