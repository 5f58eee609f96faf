/*
 * Shows a skill effect description by writing the given string into its assigned Text.
 */
namespace Marine.Battle.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class BattleShipSkillEffectDescriptionController : MonoBehaviour
    {
        [SerializeField]
        Text descriptionText = null;

        public void Setup(string description)
        {
            descriptionText.text = description;
        }
    }
}
