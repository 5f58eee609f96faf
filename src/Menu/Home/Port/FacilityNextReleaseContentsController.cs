/*
 * Shows one upcoming unlock for a facility: the level that releases it, its name, and an icon
 * whose source depends on the kind of content.
 */
using VELBEVEX.Text;
using Marine;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class FacilityNextReleaseContentsController : MonoBehaviour
    {
        // ---------------------
        // インスペクタアタッチ
        // ---------------------
        [SerializeField] private Image nextContentsIconImage;
        [SerializeField] private Text nextReleaseLevelText;
        [SerializeField] private Text contentsNameText;

        public void Setup(FacilityModel.NextReleaseContent content)
        {
            nextReleaseLevelText.text = $"Lv.{content.NextLevel} 達成で獲得できます";
            contentsNameText.text = content.Name;

            // ContentId names the specific target (formation, recipe, ship, crew or parts), while
            // Id selects which kind it is.
            var targetId = content.ContentId;
            // An Id matching no case leaves the icon sprite unchanged.
            switch (content.Id)
            {
            case (int)FacilityModel.ReleaseContentId.Formation:
                // Formation and recipe icons are set at once from already loaded data.
                nextContentsIconImage.sprite = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetFormation(targetId).IconSmall;
                break;
            case (int)FacilityModel.ReleaseContentId.Recipe:
                nextContentsIconImage.sprite = ItemModel.GetIconData(ItemType.Recipe.GetHashCode(), targetId).Icon;
                break;
            case (int)FacilityModel.ReleaseContentId.GetShip:
                // Ship, crew and parts icons load asynchronously and are set in the callback, so
                // the old sprite shows until the load completes.
                IconLoader.LoadShipIconSmall(gameObject, targetId, s => nextContentsIconImage.sprite = s);
                break;
            case (int)FacilityModel.ReleaseContentId.GetCrew:
                IconLoader.LoadCrewIconSmall(gameObject, targetId, s => nextContentsIconImage.sprite = s);
                break;
            case (int)FacilityModel.ReleaseContentId.GetParts:
                IconLoader.LoadPartsIconSmall(gameObject, targetId, s => nextContentsIconImage.sprite = s);
                break;
            }
        }
    }
}
