/*
 * View for a skill row made of an icon, a name/type label, a description and two alternative level
 * texts. InitCommon hides both level texts and resets the description color. Callers run it first,
 * then turn on whichever level text they need.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class DetailSkillButtonView : MonoBehaviour 
	{
		[SerializeField]
		Button button;
		[SerializeField]
		Transform iconLayer;
		[SerializeField]
		Text skillNameAndType;
		[SerializeField]
		Text description;
		[SerializeField]
		Text levelCurrentOnly;
		[SerializeField]
		Text levelCurrentAndMax;
        [SerializeField]
        SkillIcon iconPrefab;

        /// <summary>
        /// Created from iconPrefab on the first InitCommon call and reused on every later call.
        /// </summary>
        SkillIcon icon;

		public Button Button
		{
			get { return button; }
		}

		public void InitCommon(SkillModel model)
		{
			levelCurrentOnly.gameObject.SetActive(false);
			levelCurrentAndMax.gameObject.SetActive(false);

            description.color = MenuConfig.DefaultColor;

			//説明文の設定
			if (model != null)
			{
				description.text = model.Description;
			}
			else
			{
				description.text = "-";
			}
            //アイコンの設定
            if (icon == null)
            {
                icon = Instantiate(iconPrefab, iconLayer, false);
            }
            icon.Init(model, true);
		}

        /// <summary>
        /// 現在レベルと最大レベルを表示
        /// </summary>
        public void SetLevel(int level, int maxLevel)
        {
            levelCurrentAndMax.gameObject.SetActive(true);
            levelCurrentAndMax.text = string.Format("Lv.{0}/{1}", level, maxLevel);
        }

        /// <summary>
        /// 現在のレベルのみを表示
        /// </summary>
        public void SetLevel(int level)
        {
            levelCurrentOnly.gameObject.SetActive(true);
            levelCurrentOnly.text = string.Format("Lv.{0}", level);
        }

        /// <summary>
        /// 強化先のレベルを表示
        /// </summary>
        public void SetLevelUp(int level)
        {
            levelCurrentOnly.gameObject.SetActive(true);
            // The new level is wrapped in a color tag that uses the highlight color.
            levelCurrentOnly.text = string.Format("Lv.<color=\"{0}\">{1}</color>", MenuConfig.HighColorCode, level); 
        }

        /// <summary>
        /// 装備なし
        /// </summary>
        public void SetLevelEmpty()
        {
            levelCurrentAndMax.gameObject.SetActive(true);
            // The placeholder uses the current-and-max text, so it takes that text's layout.
            levelCurrentAndMax.text = "Lv.--/--"; 
        }

        /// <summary>
        /// 装備が置換不可
        /// </summary>
        public void SetLevelDisable()
        {
            levelCurrentAndMax.gameObject.SetActive(false);
        }

        /// <summary>
        /// スキル名とスキルタイプの表示
        /// </summary>
        public void SetNameAndType(string name)
        {
            skillNameAndType.text = name;
        }

        /// <summary>
        /// 強化制限のメッセージを表示
        /// </summary>
        public void SetLevelLimitDescription(string message)
        {
            // Replaces the description set by InitCommon and switches it to the low color. The
            // next InitCommon call restores the default color.
            description.color = MenuConfig.LowColor;
            description.text = message;
        }

	}
}
