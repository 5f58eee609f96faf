/*
 * Drives the ship skill enhancement screen: the player picks a skill slot, and an occupied slot is
 * levelled up while an empty one is filled by learning from a skill book. OnAwake wires the
 * buttons once, and OnInitialize must then supply a model before any display or click code reads
 * it. Each OK click passes through CheckWarning, then a confirm popup, then a model load whose
 * success callback plays an animation and refreshes the view. The model, the selected slot, the
 * selected book index and the book id kept for a retry are shared by all of these paths.
 */
using DG.Tweening;
using Marine.Menu.Enhance.Popup;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using System.Collections.Generic;
using VELBEVEX.Text;

namespace Marine.Menu.Enhance
{
	public abstract class EnhanceSkillBase : EnhancePresenterBase
	{
		[SerializeField]
		EnhanceSkillView view;
		[SerializeField]
		SkillLevelupConfirmPresenter levelupConfirmPrefab;
		[SerializeField]
		SkillMasteryConfirmPresenter masteryConfirmPrefab;
		[SerializeField]
		SkillMasteryResultPresenter masteryResultPrefab;
		[SerializeField]
		SkillMasteryFailedPopupPresenter masteryFailedPrefab;
		[SerializeField]
		SkillRemoveConfirmPresenter removePrefab;

		/// <summary>
		/// Set by OnInitialize and read by every display and click path, so it is null until the
		/// first OnInitialize.
		/// </summary>
		EnhanceSkillModelBase model;
		/// <summary>
		/// Index into both model.Skill and view.Skill; OnInitialize resets it to 0.
		/// </summary>
		int selectedSkill;
		/// <summary>
		/// Index into model.LearnSkillList; UpdateSkillBookList resets it to 0 whenever the list is
		/// rebuilt.
		/// </summary>
		int selectedBook;
		/// <summary>
		/// Kept when a learn attempt is sent, because the book list is rebuilt after it and
		/// selectedBook no longer points at that book when LoadLearnRetry needs the id again.
		/// </summary>
		int selectedBookId;

		protected override EnhanceViewBase BaseView => view;


		public abstract void InitIcon();


		public void OnAwake()
		{
			view.Common.OnAwake(true);
			for (var n = 0; n < view.Skill.Length; n++)
			{
				var skill = view.Skill[n];
				// Copies the counter so each subscription keeps its own slot index; all closures
				// share the for-loop variable itself.
				var idx = n;
				skill.Button.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
				{
					// Unfocuses the previous slot before moving the selection, so only one slot is
					// focused at a time.
					view.Skill[selectedSkill].SetForcus(false);
					selectedSkill = idx;
					view.Skill[selectedSkill].SetForcus(true);
					UpdateEnhanceDisp(idx);
				});
			}
			view.ReleaseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				ShowRemovePopup();
			});
			view.Common.OkButton.Button().OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				if (CheckWarning() != WarningType.None)
				{
					// Holds one cost item: the slot's worker cost in level-up mode, or the
					// selected book's screw cost in learn mode.
					var list = new List<ItemModel>();
					if (IsLevelup())
					{
						var num = model.Skill[selectedSkill].NeedWorker;
						list.Add(ItemManager.CreateImportantItem(ImportantItem.ResourceWorker, num));
					}
					else
					{
						// Guards the LearnSkillList[selectedBook] read below, which would be out
						// of range on an empty list.
						if (model.LearnSkillList.Length == 0)
						{
							PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.Enhance.NotHaveSkillBook));
							return;
						}
						var num = model.LearnSkillList[selectedBook].NeedScrew;
						list.Add(ItemManager.CreateImportantItem(ImportantItem.ResourceScrew, num));
					}
					// After the warning popup the display for the current mode is refreshed.
					ShowWarningPopup(list, () =>
					{
						if (IsLevelup())
						{
							UpdateSkillDisp();
						}
						else
						{
							UpdateSkillBookList();
						}
					});
				}
				else if (IsLevelup())
				{
					// Sends the slot's current Level along with the slot index.
					var skillId = model.Skill[selectedSkill].Level;
					ShowLevelupConfirmPopup(() =>
					{
						model.LoadLevelup(selectedSkill, skillId, () =>
						{
							view.Anime.LevelUp();
							UpdateSkillDisp();
						}, (result) =>
						{
							// ShipNotHave leaves the menu; every other code, listed or not,
							// reloads info and re-runs OnInitialize, or leaves the menu if that
							// reload fails.
							switch(result)
							{
								case VELBEVEX.Network.NetworkResultCode.ShipNotHave:
									MenuManager.Instance.BackMenu();
									break;
								case VELBEVEX.Network.NetworkResultCode.ShipSkillAlreadyLearn:
								case VELBEVEX.Network.NetworkResultCode.ShipSkillIngotShort:
								case VELBEVEX.Network.NetworkResultCode.ShipSkillLevelLimited:
								case VELBEVEX.Network.NetworkResultCode.ShipSkillInvalidLevel:
								case VELBEVEX.Network.NetworkResultCode.ShipMaterialShort:
								case VELBEVEX.Network.NetworkResultCode.ShipCurrencyShort:
								default:
									model.LoadInfo(
										() =>
										{
											OnInitialize(model);
										},
										() =>
										{
											MenuManager.Instance.BackMenu();
										}
									);
									break;
							}
						});
					});
				}
				else
				{
					if (model.LearnSkillList.Length == 0)
					{
						PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.Enhance.NotHaveSkillBook));
						return;
					}
					ShowMasteryConfirmPopup();
				}
			});
		}

		public void OnInitialize(EnhanceSkillModelBase model)
		{
			this.model = model;
			selectedSkill = 0;
			view.Common.OnInitialize();
			InitIcon();
			// Runs before UpdateSkillDisp because that call reaches CheckWarning, which reads
			// LearnSkillList[selectedBook] for an empty slot and needs selectedBook reset first.
			UpdateSkillBookList();
			UpdateSkillDisp();
		}

		void UpdateSkillBookList()
		{
			selectedBook = 0;
			view.CreateSkillBookList(selectedBook, model.LearnSkillList,
				(index) =>
				{
					// Passes the old and new index before selectedBook is overwritten, so the view
					// can move the focus.
					view.SetBookForcus(selectedBook, index);
					selectedBook = index;
					view.SetLearnStatus(model.Screw, model.LearnSkillList[index]);
				}
			);
		}

		public void UpdateSkillDisp()
		{
			for (var n = 0; n < view.Skill.Length; n++)
			{
				// Hides view slots the model has no entry for; with three view slots and two model
				// slots the third is hidden.
				view.Skill[n].gameObject.SetActive(n < model.Skill.Length);
				if (n < model.Skill.Length)
				{
					var data = model.Skill[n];
					view.Skill[n].SetData(data);
					view.Skill[n].SetForcus(n == selectedSkill);
					// Only the focused slot refreshes the enhance panel; if selectedSkill is past
					// the model's length, the panel is not updated.
					if (selectedSkill == n)
					{
						UpdateEnhanceDisp(n);
					}
				}
			}
		}

		public void UpdateEnhanceDisp(int index)
		{
			var data = model.Skill[index];
			// A null slot is empty, so the view shows learn status instead of level-up status.
			view.SwitchEnhanceStatus(data != null);
			if (data != null)
			{
				view.SetLevelupStatus(model.Worker, data);
			}
			// The OK button is enabled only when CheckWarning finds nothing.
			SetOKButtonState(CheckWarning() == WarningType.None);
		}


		public void ShowLevelupConfirmPopup(Action onCompleted)
		{
			var popup = Instantiate(levelupConfirmPrefab);
			// Confirm and cancel both close the window, and the close callback runs either way;
			// this flag lets only confirm call onCompleted.
			bool isPlay = false;
			var window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
				if (isPlay)
				{
					onCompleted();
				}
			});
			popup.Init(
				model.Skill[selectedSkill],
				view.LevelupMaterialList,
				() =>
				{
					isPlay = true;
					window.Close();
				},
				() =>
				{
					window.Close();
				}
			);
		}

		public void ShowMasteryConfirmPopup()
		{
			var popup = Instantiate(masteryConfirmPrefab);
			bool isDo = false;
			// Captured before the request because the success path rebuilds the book list and
			// resets selectedBook, while the result popups still need this entry.
			var learnModel = model.LearnSkillList[selectedBook];
			var window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
				if (isDo)
				{
					// Taps stay blocked for the whole animation and are released in its callback
					// just before the next popup opens.
					view.SetTapBlock(true);
					if (model.LearnResult.IsSucceeded)
					{
						view.Anime.SkillMasterySuccess(() =>
						{
							view.SetTapBlock(false);
							ShowMasteryResultPopup(learnModel);
						});
					}
					else
					{
						view.Anime.SkillMasteryFailed(() =>
						{
							view.SetTapBlock(false);
							ShowMasteryFailedPopup(learnModel);
						});
					}
				}
			});
			popup.Init(
				learnModel,
				() =>
				{
					var book = model.LearnSkillList[selectedBook].NeedSkillBook;
                    // Stored for ShowMasteryFailedPopup, whose retry needs the same book after the
                    // list has been rebuilt.
                    selectedBookId = book.Id;
					model.LoadLearnPlay(selectedSkill, book.Id, () =>
					{
						isDo = true;
						// The learn spends the book, so the list is rebuilt before closing; the
						// close callback then plays the result animation.
						UpdateSkillBookList();
						window.Close();
					}, (result) =>
					{
						switch(result)
						{
							case VELBEVEX.Network.NetworkResultCode.ShipNotHave:
								MenuManager.Instance.BackMenu();
								break;
							case VELBEVEX.Network.NetworkResultCode.ShipSkillAlreadyLearn:
							case VELBEVEX.Network.NetworkResultCode.ShipSkillIngotShort:
							case VELBEVEX.Network.NetworkResultCode.ShipSkillLevelLimited:
							case VELBEVEX.Network.NetworkResultCode.ShipSkillInvalidLevel:
							case VELBEVEX.Network.NetworkResultCode.ShipMaterialShort:
							case VELBEVEX.Network.NetworkResultCode.ShipCurrencyShort:
							default:
								model.LoadInfo(
									() =>
									{
										OnInitialize(model);
									},
									() =>
									{
										MenuManager.Instance.BackMenu();
									}
								);
								break;
						}
						// The window is also closed on error, but isDo stays false, so no
						// animation or result popup follows.
						window.Close();
					});
				},
				() =>
				{
					window.Close();
				}
			);
		}

		public void ShowMasteryResultPopup(LearnSkillModel model)
		{
			var popup = Instantiate(masteryResultPrefab);
			var window = PopupWindowManager.Open(popup, () =>
			{
				// Refreshes the slots so the learned skill appears once the result popup is
				// dismissed.
				UpdateSkillDisp();
				Destroy(popup.gameObject);
			});
			string str = string.Format(TextManager.Get(VELBEVEX.Text.Enhance.SkillMasteryResult), CreateTargetText());
			popup.Init(str, model.Skill.Name, () =>
			{
				window.Close();
			});
		}

		public void ShowMasteryFailedPopup(LearnSkillModel model)
		{
			var popup = Instantiate(masteryFailedPrefab);
			// Same flag pattern as isDo: only a successful retry request sets it before closing.
			var isRetry = false;
			var window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
				if (isRetry)
				{
					view.SetTapBlock(true);
					// A successful retry reuses the success animation and then shows the same
					// result popup as a first-time success.
					view.Anime.SkillMasterySuccess(() =>
					{
						view.SetTapBlock(false);
						ShowMasteryResultPopup(model);
					});
				}
			});
			popup.Init(
				model.Skill.Name,
				this.model.LearnResult,
				view.Common,
				() =>
				{
					// Uses the stored book id and the CostType chosen when the failed LearnResult
					// was built.
					this.model.LoadLearnRetry(selectedSkill, selectedBookId, this.model.LearnResult.CostType, () =>
					{
						isRetry = true;
						window.Close();
					}, (result) =>
					{
						switch(result)
						{
							case VELBEVEX.Network.NetworkResultCode.ShipNotHave:
								MenuManager.Instance.BackMenu();
								break;
							case VELBEVEX.Network.NetworkResultCode.ShipSkillAlreadyLearn:
							case VELBEVEX.Network.NetworkResultCode.ShipSkillIngotShort:
							case VELBEVEX.Network.NetworkResultCode.ShipSkillLevelLimited:
							case VELBEVEX.Network.NetworkResultCode.ShipSkillInvalidLevel:
							case VELBEVEX.Network.NetworkResultCode.ShipMaterialShort:
							case VELBEVEX.Network.NetworkResultCode.ShipCurrencyShort:
							default:
								this.model.LoadInfo(
									() =>
									{
										OnInitialize(this.model);
									},
									() =>
									{
										MenuManager.Instance.BackMenu();
									}
								);
								break;
						}
						window.Close();
					});
				},
				() =>
				{
					window.Close();
				}
			);
		}

		void ShowRemovePopup()
		{
			var popup = Instantiate(removePrefab);
			var window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
			});
			var data = model.Skill[selectedSkill];
			// For a skill at level 3 the label reads "<name> Lv.3".
			string nameLevel = $"{data.Name} Lv.{data.Level}";
			popup.Init(nameLevel, () =>
			{
				// 放出処理
				model.LoadRelase(selectedSkill, () =>
				{
					view.Anime.SkillRemove(TextManager.Get(VELBEVEX.Text.Enhance.SkillRemoveEffect));
					UpdateSkillDisp();
				});
				// The window closes as soon as the request starts; the animation and refresh
				// happen later in the completion callback.
				window.Close();
			},
			() =>
			{
				window.Close();
			});
		}

		protected override WarningType CheckWarning()
		{
			// Checks run in order and the first failure is returned, so a capped skill reports
			// LevelLimit even when materials are also short.
			if (IsLevelup())
			{
				var levelupInfo = model.Skill[selectedSkill];
				if (levelupInfo.Level == levelupInfo.MaxLevel)
				{
					return WarningType.LevelLimit;
				}
				foreach (var material in levelupInfo.NeedMaterialList)
				{
					if (material.Item.Quantity < material.NeedQuantity)
					{
						// Any single material below its need is enough; with needs 5 and 5 and
						// holdings 5 and 4, this returns.
						return WarningType.ShortMaterialCantBuy;
					}
				}
				// With 80 workers and NeedWorker 100 this returns ShortMaterial.
				if (model.Worker < levelupInfo.NeedWorker)
				{
					return WarningType.ShortMaterial;
				}
			}
			else
			{
				if (model.LearnSkillList.Length == 0)
				{
					return WarningType.ShortSkillBook;
				}
				var learnInfo = model.LearnSkillList[selectedBook];
				// With 50 screws and NeedScrew 100 this returns ShortMaterial.
				if (model.Screw < learnInfo.NeedScrew)
				{
					return WarningType.ShortMaterial;
				}
			}
			return WarningType.None;
		}

		bool IsLevelup()
		{
			// An occupied slot means level-up mode; a null slot means learn mode, and every mode
			// branch in this class depends on it.
			return model.Skill[selectedSkill] != null;
		}
	}
}
