/*
 * Holds the Inspector-assigned parts of a fleet-edit ship detail panel. It exposes the skill
 * presenter and both detail buttons read-only so outside code can wire them, and writes a power
 * number into its text label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Edit
{
    //フリートViewクラス
	public class ShipDetailInfoView : MonoBehaviour
    {
        [SerializeField]
        BasicSkillsPresenter skill = default;
		[SerializeField]
        Button graphDetailButton = default;
		[SerializeField]
        Button skillDetailButton = default;
		[SerializeField]
		UnityEngine.UI.Text power = default;

        public BasicSkillsPresenter Skill
        {
            get { return skill; }
        }

        public Button GraphDetailButton
        {
            get { return graphDetailButton; }
        }

        public Button SkillDetailButton
        {
            get { return skillDetailButton; }
        }

        /// <summary>
        /// The number is formatted with "{0}", so 1250 shows as "1250" with no grouping separators.
        /// </summary>
        public void SetPower(int no)
        {
            power.text = string.Format("{0}", no);
        }
    }


}
