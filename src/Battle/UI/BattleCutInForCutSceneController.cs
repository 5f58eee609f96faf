/*
 * Shows a crew cut-in during a battle cut scene. SetAppearance stores the sprites, name and voice
 * parameters. ShowCutIn then plays the voice line, displays the text it returns and starts "Show".
 * CloseCutIn plays "Close" and passes it to DestroyWhenFinished.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UniRx.Triggers;

namespace Marine.Battle.UI
{
	public class BattleCutInForCutSceneController : MonoBehaviour
	{
		[SerializeField, Header("クルーImage")]
		private Image crewImage;

		[SerializeField, Header("セリフText")]
		private Text messageText;

		[SerializeField, Header("クルーの国籍旗画像")]
		private Image crewCountryFlagImage;

		[SerializeField, Header("クルーの名前Text")]
		private Text crewNameText;

		private Animator animator;

		private int crewId;

		private int seed;

		private BattleCutSceneType cutSceneType;

		private void Start()
		{
			this.animator = base.GetComponent<Animator>();
		}

		public void SetAppearance(Sprite crewIconSprite, Sprite countryFlagSprite, string crewName, int crewId, BattleCutSceneType cutSceneType, int seed)
		{
			this.crewImage.sprite = crewIconSprite;
			this.crewCountryFlagImage.sprite = countryFlagSprite;
			this.crewNameText.text = crewName;
			this.crewId = crewId;
			this.seed = seed;
			this.cutSceneType = cutSceneType;
		}

		public void ShowCutIn()
		{
			// Start may not have run yet if this is called right after instantiation, so the
			// Animator is fetched here too.
			if (null == this.animator)
			{
				this.animator = base.GetComponent<Animator>();
			}
			// The crew id, type and seed come from SetAppearance; without that call, all three are
			// still zero.
			this.messageText.text = SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayCutsceneVoice(this.crewId, this.cutSceneType, this.seed);
			this.animator.Play("Show");
		}

		public void CloseCutIn()
		{
			if (null == this.animator)
			{
				this.animator = base.GetComponent<Animator>();
			}
			this.animator.Play("Close");
			this.animator.DestroyWhenFinished("Close");
		}
	}
}
