/*
 * Drives the skill enhancement screen through two panels: level-up (worker cost, material slots,
 * skill before and after) and learn (a scroll of skill books with screw cost and success rate).
 * SwitchEnhanceStatus picks the panel, and the caller then fills it with SetLevelupStatus or
 * CreateSkillBookList. CreateSkillBookList hands the selected index back through onClick so the
 * caller can call SetLearnStatus. bookScroll keeps the built book icons, which SetBookForcus later
 * indexes.
 */
using VELBEVEX.Text;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class EnhanceSkillView : EnhanceViewBase
			{
				[Serializable]
				private struct Levelup
				{
					public GameObject Top;
					public MaterialBoardMini Worker;
					public MaterialIconPresenter[] materialList;
					public DetailSkillButton Before;
					public DetailSkillButton After;
				}
				[Serializable]
				private struct Learn
				{
					public GameObject Top;
					public ScrollRect SkillBookScroll;
					public MaterialBoardMini Screw;
					public Text Rate;
					public DetailSkillButton LearnSkill;
					public SkillBookIcon iconPrefab;
					public Text NoneText;
				}
				[SerializeField]
				private SkillStatusPresenter[] skill;
				[SerializeField]
				private PopupAlert anime;
				[SerializeField]
				private Levelup levelup;
				[SerializeField]
				private Learn learn;
				[SerializeField]
				private Button releaseButton;
				[SerializeField]
				private Image tapBlocker;
				[SerializeField]
				private GameObject vipButton;
				/// <summary>
				/// Holds the book icons built by CreateSkillBookList; Clear is called at the start
				/// of each rebuild.
				/// </summary>
				ScrollAssistant<SkillBookIcon> bookScroll = new ScrollAssistant<SkillBookIcon>();
				public SkillStatusPresenter[] Skill { get { return skill; } }
				public PopupAlert Anime { get { return anime; } }
				public Button ReleaseButton { get { return releaseButton; } }
				public MaterialIconPresenter[] LevelupMaterialList { get { return levelup.materialList; } }
				public void SwitchEnhanceStatus(bool isLevelup)
				{
					levelup.Top.SetActive(isLevelup);
					learn.Top.SetActive(!isLevelup);
					// The extra button is shown only while the learn panel is up.
					vipButton.SetActive(!isLevelup);
				}
				public void CreateSkillBookList(int selected, LearnSkillModel[] models, Action<int> onClick)
				{
					bookScroll.Clear();
					learn.NoneText.gameObject.SetActive(models.Length == 0);
					// An empty models array shows the none text and puts the learn panel in its
					// empty state instead of building icons.
					if (models.Length == 0)
					{
						SetLearnStatusNone();
						return;
					}
					bookScroll.Init(learn.SkillBookScroll, learn.iconPrefab);
					bookScroll.Load(models.Length, (icon, index) =>
					{
						var model = models[index];
						icon.Init(model.NeedSkillBook);
						icon.SetForcus(selected == index);
						// Calling onClick when the selected icon is set up lets the caller fill
						// the learn panel for the initial selection without a tap.
						if (selected == index) { onClick.Invoke(index); }
						icon.Button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClick.Invoke(index));
					});
				}
				public void SetLearnStatus(int screw, LearnSkillModel model)
				{
					learn.Screw.Setup(ItemManager.CreateImportantItem(ImportantItem.ResourceScrew, model.NeedScrew));
					learn.Rate.text = string.Format(TextManager.Get(VELBEVEX.Text.Enhance.SkillLearnRatio), model.SuccessRate);
					learn.LearnSkill.gameObject.SetActive(true);
					learn.LearnSkill.SetData(DetailSkillButton.Type.Learn, model.Skill);
				}
				void SetLearnStatusNone()
				{
					learn.Screw.SetEmpty(true);
					learn.Rate.text = string.Format(TextManager.Get(VELBEVEX.Text.Enhance.SkillLearnRatio), 0);
					learn.LearnSkill.gameObject.SetActive(true);
					learn.LearnSkill.SetData(DetailSkillButton.Type.Empty, null);
				}

				public void SetBookForcus(int prev, int select)
				{
					// Both indices must be within the loaded icons; prev is unfocused first, so
					// when prev equals select that icon still ends focused.
					bookScroll.Items[prev].SetForcus(false);
					bookScroll.Items[select].SetForcus(true);
				}
				public void SetLevelupStatus(int worker, EnhanceSkillLevelupModel model)
				{
					var isMax = (model.Level == model.MaxLevel);
					levelup.Worker.Setup(ItemManager.CreateImportantItem(ImportantItem.ResourceWorker, model.NeedWorker));
					// Slots past the needed count are hidden: with four slots and two needed
					// materials, slots 0 and 1 are filled and slots 2 and 3 are turned off.
					for (int i = 0; i < levelup.materialList.Length; ++i)
					{
						var material = levelup.materialList[i];
						material.gameObject.SetActive(i < model.NeedMaterialList.Length);
						if (i < model.NeedMaterialList.Length)
						{
							material.Init(model.NeedMaterialList[i], isMax);
						}
					}
					levelup.Before.SetData(DetailSkillButton.Type.Levelup, model);
					// At max level the after card shows the limit view for the same model;
					// otherwise it shows the next level's skill.
					if (isMax)
					{
						levelup.After.SetData(DetailSkillButton.Type.LevelupLimit, model);
					}
					else
					{
						levelup.After.SetData(DetailSkillButton.Type.LevelupAfter, model.AfterSkill);
					}
					// Unique skills hide the release button.
					releaseButton.gameObject.SetActive(!model.IsUnique);
				}

				public void SetTapBlock(bool isBlock)
				{
					tapBlocker.enabled = isBlock;
				}
			}
		}
	}
}
