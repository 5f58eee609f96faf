using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		namespace Popup
		{
			/// <summary>
			/// 戦隊詳細所属艦船リストアイテムクラス
			/// </summary>
			public class ShipDetailBelongListItem : MonoBehaviour
			{
				/// <summary>
				/// スキル情報
				/// </summary>
				[System.Serializable]
				public struct Skill
				{
					/// <summary>
					/// 親オブジェクト
					/// </summary>
					public GameObject parent;
					/// <summary>
					/// アイコン
					/// </summary>
					public Image icon;
				}

				/// <summary>
				/// アイコン名
				/// </summary>
				[SerializeField] private Text iconName = null;
				/// <summary>
				/// レアリティ表示用テキスト
				/// </summary>
				[SerializeField] private Text rarity = null;
				/// <summary>
				/// 艦種アイコン
				/// </summary>
				[SerializeField] private Image typeIcon = null;
				/// <summary>
				/// アイコン
				/// </summary>
				[SerializeField] private Image icon = null;
				/// <summary>
				/// アイコンフレーム
				/// </summary>
				[SerializeField] private Image iconFrame = null;
				/// <summary>
				/// 能力値
				/// </summary>
				[SerializeField] private Text capability = null;
				/// <summary>
				/// スキル
				/// </summary>
				[SerializeField] private Skill[] skillIcons = null;
				/// <summary>
				/// 空データ時に削除するApplicationオブジェクトたち
				/// </summary>
				[SerializeField] private GameObject[] emptyDeleteObjects = null;
				/// <summary>
				/// ロックアイコン
				/// </summary>
				[SerializeField] private GameObject lockIcon = null;
				/// <summary>
				/// 詳細ボタン
				/// </summary>
				[SerializeField] private Button detailButton = null;
				/// <summary>
				/// 乗員詳細
				/// </summary>
				[SerializeField] private DetailCrewPopupPresenter crewDetailPopup = null;
				/// <summary>
				/// パーツ詳細
				/// </summary>
				[SerializeField] private DetailPartsPopupPresenter partsDetailPopup = null;
				/// <summary>
				/// 詳細ボタン押下購読
				/// </summary>
				private readonly SerialDisposable detailSubscription = new SerialDisposable();

				/// <summary>
				/// データのセット
				/// </summary>
				/// <param name="model">モデルデータ</param>
				public void SetData(int index, CrewModel model)
				{
					//解放されていないアイテムコマンドだった場合処理を受けない
					if (index >= SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.AssignCrewCap)
					{
						// A slot at or beyond the player's crew cap shows its unlock level, so
						// ReleaseCrewCapLevels must have an entry for every slot index the list
						// can show.
						SetLimit(SingletonClass<GameModel>.Instance.MasterModel.ReleaseCrewCapLevels[index]);
						return;
					}
					//空だった場合のセット
					if (model == null)
					{
						// A slot that is unlocked but has no crew shows as undeployed; the lock
						// check comes first, so a locked slot never reaches this.
						SetEmpty();
						return;
					}
					//表示するデータをセット
					iconName.text = model.Name;
					rarity.text = model.Rarity.ToString();
					typeIcon.sprite = model.PositionIcon;
					iconFrame.sprite = model.RarityResource.IconSmallBg;
					// The icon loads asynchronously and is tied to this object, so the sprite can
					// appear a frame or more after the texts.
					model.LoadIconSmall(gameObject, (sp) =>
					{
						icon.sprite = sp;
					});
					capability.text = model.Capability.ToString();
					SetSkillIcons(model.SkillModels);

					//詳細ボタン押下処理の追加
					detailSubscription.Disposable = detailButton.OnClickAsObservableWithTime().Subscribe(_ =>
					{
						// Each SetData call replaces the previous click subscription, so reusing
						// this item opens only the popup for the current model.
						DetailCrewPopupPresenter.Show(crewDetailPopup, model);
					});
				}

				/// <summary>
				/// データのセット
				/// </summary>
				/// <param name="model">モデルデータ</param>
				public void SetData(int index, PartsModel model)
				{
					//解放されていないアイテムコマンドだった場合処理を受けない
					if (index >= SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.AssignPartsCap)
					{
						// Same rule as for crew, using the parts cap and the parts unlock level
						// table.
						SetLimit(SingletonClass<GameModel>.Instance.MasterModel.ReleasePartsCapLevels[index]);
						return;
					}
					//空だった場合のセット
					if (model == null)
					{
						SetEmpty();
						return;
					}
					//表示するデータをセット
					iconName.text = model.Name;
					rarity.text = model.Rarity.ToString();
					typeIcon.sprite = model.CategoryIcon;
					iconFrame.sprite = model.RarityResource.IconSmallBg;
					model.LoadIconSmall(gameObject, (Sprite sp) =>
					 {
						 icon.sprite = sp;
					 });
					capability.text = model.Capability.ToString();
					SetSkillIcons(model.SkillModels);

					//詳細ボタン押下処理の追加
					detailSubscription.Disposable = detailButton.OnClickAsObservableWithTime().Subscribe(_ =>
					{
						// As with crew, reuse replaces the subscription on the detail button.
						DetailPartsPopupPresenter.Show(partsDetailPopup, model);
					});
				}

				/// <summary>
				/// レベルセット時用データセット
				/// </summary>
				/// <param name="level">レベル</param>
				public void SetLimit(int level)
				{
					// The hidden objects are never turned back on here, so an item reused for real
					// data keeps them hidden.
					iconName.text = string.Format("Lv.{0}で開放", level);
					foreach (var obj in emptyDeleteObjects) obj.SetActive(false);
				}

				/// <summary>
				/// 空白データセット時セット
				/// </summary>
				public void SetEmpty()
				{
					// The lock icon is hidden only here and never shown again, so an empty item
					// cannot be reused as a locked one.
					iconName.text = "未配備";
					lockIcon.SetActive(false);
					foreach (var obj in emptyDeleteObjects) obj.SetActive(false);
				}

				/// <summary>
				/// スキルアイコンデータのセット
				/// </summary>
				/// <param name="skillModels">スキルモデル</param>
				private void SetSkillIcons(SkillModel[] skillModels)
				{
					for (int i = 0; i < skillIcons.Length; i++)
					{
						Skill data = skillIcons[i];
						// Slots beyond the skill count, or holding null, are hidden; extra models
						// beyond the slot count are ignored.
						if (i < skillModels.Length && skillModels[i] != null)
						{
							var model = skillModels[i];

							model.LoadIcon(gameObject, (sp) =>
							 {
								 // Skill is a struct, but data.icon refers to the same Image
								 // component, so setting it through the copy still updates the UI.
								 data.icon.sprite = sp;
							 });
						}
						//データに無ければ削除
						else data.parent.SetActive(false);
					}
				}

			}
		}
	}
}
