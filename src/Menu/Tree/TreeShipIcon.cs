/*
 * Shows one tree entry as a ship icon. SetData fills in the type name, category, rarity stars and
 * scenario marker, hides the icon, then waits for the animator before posing it by state.
 * SetIconSprite sets the picture and fades the icon in. PlayClear and PlayRelease play Green or
 * Blue on layer 1.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
namespace Marine.Menu.Tree
{
	public class TreeShipIcon : VELBEVEX.PreloadPrefab<TreeShipIcon>
	{
		[SerializeField]
		private Button button;
		[SerializeField]
		private Animator anime;
		[SerializeField]
		private CanvasGroup group;
		[SerializeField]
		private Image iconImage;
		[SerializeField]
		private Rarity rarity;
		[SerializeField]
		private Text typeNameText;
		[SerializeField]
		private Image rarityFrame;
		[SerializeField]
		private Image categoryIcon;
		[SerializeField]
		private GameObject newLabel;
		[SerializeField]
		private GameObject selectionFrame;
		[SerializeField]
		private Image advIcon;

		public TreePartsModel PartsModel{ get; private set; }
		public ShipModel ShipModel
		{
			get
			{
				// Builds a new ShipModel from the entry's master data on every access, and gives
				// null until SetData has run.
				return PartsModel != null ? new ShipModel(PartsModel.ShipMaster) : null;
			}
		}
		public bool IsFocus
		{
			get
			{
				return selectionFrame.activeSelf;
			}
			set
			{
				selectionFrame.SetActive(value);
			}
		}

		public IObservable<TreeShipIcon> OnSelectAsObservable
		{
			get
			{
				// Each access makes a new stream that emits this icon per click and ends when the
				// component is disabled.
				return button.OnClickAsObservable().TakeUntilDisable(this).Select(_ => this);
			}
		}

		public void SetData(TreePartsModel partsModel, bool isCleared = false, bool isOpened = false)
		{
			PartsModel 					= partsModel;
			group.alpha					= 0f;
			typeNameText.text			= partsModel.ShipTypeName;
			categoryIcon.sprite			= ShipModel.CategoryIconMiddle;

			SetRarity(partsModel.ShipMaster.Rarity, partsModel.ShipMaster.MaxRarity);
			ShowADVIcon(partsModel.HasScenario);
			// Skips frames until the animator is initialized, then poses it once; Blue and Green
			// are played at normalized time 1, their end pose, while Idle starts at 0.
			this.UpdateAsObservable()
				.SkipWhile(_ => anime.isInitialized == false)
				.Take(1)
				.Subscribe(_ =>
				{
					switch(partsModel.State)
					{
					case TreeState.Locked:		anime.Play("Idle", 1,0);break;
					case TreeState.NotCleared:	if(isOpened)
													anime.Play("Idle", 1,0);
												else
													anime.Play("Blue", 1,1);
												break;
					case TreeState.Cleared:		if(isCleared)
													anime.Play("Blue", 1,1);
												else
													anime.Play("Green", 1,1);
												break;
					}

					newLabel.SetActive(partsModel.IsNew);
				});
		}
		
		public void PlayClear(Action completedEvent)
		{
			anime.PlayAsObservable("Green", 1)
				.Subscribe(_ => completedEvent());
		}
		
		public void PlayRelease(Action completedEvent)
		{
			anime.PlayAsObservable("Blue", 1)
				.Subscribe(_ => completedEvent());
		}

		public void SetIconSprite(Sprite iconSprite)
		{
			iconImage.sprite = iconSprite;
			// SetData left alpha at 0; here alpha follows each countup rate and is set to 1 when
			// the stream completes, and the fade stops if the icon is disabled.
			this.CountupAsObservable(0.2f)
				.TakeUntilDisable(this)
				.Subscribe(rate => group.alpha = rate, ()=> group.alpha = 1);
		}

		[Serializable]
		public struct Rarity
		{	
			public Image[] blanks;
			public Image[] stars;
		}

		/// <summary>
		/// One frame per possible star and one filled star per actual star: rarity 3 with maxRarity
		/// 5 turns on blanks 0 to 4 and stars 0 to 2, and slots past either array's length are
		/// never reached.
		/// </summary>
		private void SetRarity(int rarity, int maxRarity)
		{
			//--- 枠
			for(int i = 0; i < this.rarity.blanks.Length; ++i)
			{
				this.rarity.blanks[i].gameObject.SetActive(i < maxRarity);
			}

			//--- 星
			for(int i = 0; i < this.rarity.stars.Length; ++i)
			{
				this.rarity.stars[i].gameObject.SetActive(i < rarity);
			}
		}

		public void ShowADVIcon(bool b)
		{
			advIcon.gameObject.SetActive(b);
		}
	}
}
