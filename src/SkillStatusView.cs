using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			/// <summary>
			/// Name, unique mark, level and selection frame of one skill slot row.
			/// </summary>
			public class SkillStatusView : MonoBehaviour
			{
				[SerializeField]
				private Button button;
				[SerializeField]
				private Text skillName;
				[SerializeField]
				private Text level;
				[SerializeField]
				private GameObject uniqueMark;
				[SerializeField]
				private GameObject selectionFrame;
				[SerializeField]
				private Color skillColor = Color.white;
				[SerializeField]
				private Color emptyColor = Color.gray;

				public Button Button { get { return button; } }

				public void SetSkillName(string name)
				{
					skillName.text = name;
				}

				/// <summary>
				/// A slot that holds a skill shows its name in the skill colour, an empty slot in the
				/// empty colour.
				/// </summary>
				public void SetSkillColor(bool hasSkill)
				{
					skillName.color = hasSkill ? skillColor : emptyColor;
				}

				public void SetType(bool isUnique)
				{
					uniqueMark.SetActive(isUnique);
				}

				/// <summary>
				/// A max level of 0 (empty slot) shows dashes.
				/// </summary>
				public void SetLevel(int level, int maxLevel)
				{
					this.level.text = maxLevel == 0 ? "Lv.--/--" : string.Format("Lv.{0}/{1}", level, maxLevel);
				}

				public void SetSelectionFrame(bool isSelected)
				{
					selectionFrame.SetActive(isSelected);
				}
			}
		}
	}
}
