/*
 * Fills one crew or parts row of a detail popup. SetData writes the name, rarity and category
 * icon, resizing the icon to its native size. It then adds one DetailSkillButton under the given
 * parent for each skill, or a single copy of emptyPrefab when there are none. The spawned objects
 * live under the caller's parent, not under this item. SetDeactive therefore hides this row and
 * its EmptyObject but leaves those objects alone.
 */
using UnityEngine;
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
			public class ShipDetailCrewPartsSkillItem : MonoBehaviour
			{
				/// <summary>
				/// アイコン名
				/// </summary>
				[SerializeField] private UnityEngine.UI.Text iconName = null;
				/// <summary>
				/// レアリティ表示用テキスト
				/// </summary>
				[SerializeField] private UnityEngine.UI.Text rarity = null;
				/// <summary>
				/// 艦種アイコン
				/// </summary>
				[SerializeField] private UnityEngine.UI.Image typeIcon = null;
				/// <summary>
				/// 最後に動的に生成するダマスコのオブジェクト
				/// </summary>
				[SerializeField] private GameObject emptyObject = null;
				public GameObject EmptyObject { get { return emptyObject; } }
				/// <summary>
				/// 装着艦詳細スキルアイテム
				/// </summary>
				[SerializeField] private DetailSkillButton skillPrefab = null;

				/// <summary>
				/// 乗員データセット
				/// </summary>
				/// <param name="model">モデルデータ</param>
				/// <param name="parent">スキル生成時の親transform</param>
				public void SetData(CrewModel model, Transform parent, GameObject emptyPrefab)
				{
					//入力データセット
					iconName.text = model.Name;
					rarity.text = model.Rarity.ToString();
					typeIcon.sprite = model.PositionIcon;
					//艦種画像をアスペクト比をそのまま表示するように上書き
					typeIcon.SetNativeSize();
					//スキルの数を回す
					if (model.SkillModels.Length == 0)
					{
						// Exactly one placeholder for zero skills; the instance is not kept.
						var obj = Instantiate(emptyPrefab, parent, false);
					}
					for (int i = 0; i < model.SkillModels.Length; i++)
					{
						// Nothing here removes buttons from earlier calls; whatever is created
						// under parent is left to the caller.
						var skill = Instantiate(skillPrefab, parent, false);
						//スキルデータを格納する
						skill.SetData(DetailSkillButton.Type.CrewSkillDetail, model.SkillModels[i]);
					}
				}
				/// <summary>
				/// Same as the crew version, except it uses the category icon and tags skills as
				/// PartsSkillDetail.
				/// </summary>
				public void SetData(PartsModel model, Transform parent, GameObject emptyPrefab)
				{
					//入力データセット
					iconName.text = model.Name;
					rarity.text = model.Rarity.ToString();
					typeIcon.sprite = model.CategoryIcon;
					//艦種画像をアスペクト比をそのまま表示するように上書き
					typeIcon.SetNativeSize();
					//スキルの数を回す
					if (model.SkillModels.Length == 0)
					{
						var obj = Instantiate(emptyPrefab, parent, false);
					}
					for (int i = 0; i < model.SkillModels.Length; i++)
					{
						var skill = Instantiate(skillPrefab, parent, false);
						//スキルデータを格納する
						skill.SetData(DetailSkillButton.Type.PartsSkillDetail, model.SkillModels[i]);
					}
				}

				/// <summary>
				/// Hides the row and its EmptyObject together.
				/// </summary>
				public void SetDeactive()
				{
					gameObject.SetActive(false);
					emptyObject.SetActive(false);
				}

			}
		}
	}
}
