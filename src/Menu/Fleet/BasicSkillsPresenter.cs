/*
 * Writes skill names into the view's text slots from a ship, crew or parts model, putting a dash
 * in any slot without a skill, and in every slot when the model is null.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet
{
    public class BasicSkillsPresenter : MonoBehaviour
    {
        [SerializeField]
        BasicSkillsView view;
        /// <summary>
        /// 初期化
        /// </summary>
        public void SetData(ShipModel model)
        {
            // Ships reserve slot 0 for the flagship skill, so list skill i goes to slot i+1; with
            // four slots and two skills, slots 1 and 2 get names and slot 3 gets a dash.
            this.view.Skills[0].text = model != null ? model.FlagshipSkill.Name : "-";
            for(int i = 0; i < view.Skills.Length-1; i++)
            {
                if (model != null && i < model.SkillList.Length)
                {
                    this.view.Skills[i + 1].text = model.SkillList[i].Name;
                }
                else
                {
                    this.view.Skills[i + 1].text = "-";
                }            
            }
        }

        public void SetData(CrewModel model)
        {
            // Crew and parts have no flagship slot, so their skill i maps straight to slot i, and
            // skills beyond the slot count are not shown.
            for (int i = 0; i < view.Skills.Length; i++)
            {
                if (model != null && i < model.SkillModels.Length)
                {
                    this.view.Skills[i].text = model.SkillModels[i].Name;
                }
                else
                {
                    this.view.Skills[i].text = "-";
                }
            }
        }

        public void SetData(PartsModel model)
        {
            for (int i = 0; i < view.Skills.Length; i++)
            {
                if (model != null && i < model.SkillModels.Length)
                {
                    this.view.Skills[i].text = model.SkillModels[i].Name;
                }
                else
                {
                    this.view.Skills[i].text = "-";
                }
            }
        }
    }
}
