/*
 * Shows one crew skill by writing the skill model's name into a text label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Employment
{
    public class EmploymentCrewSkillController : MonoBehaviour
    {
        [SerializeField]
        Text crewSkillText;

        public void Setup(SkillModel model)
        {
            crewSkillText.text = model.Name;
        }
    }
}
