/*
 * Fills the symbol facility's info popup after the base setup. It writes a localized description
 * formatted with the current town's name, and it adds a next-release entry when one exists. The
 * move-contents button does nothing for this facility.
 */
using System.Linq;
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public class SymbolInfomationPopupPresenter : FacilityInfomationPopupPresenterBase
    {
        [SerializeField] private RectTransform nextReleaseContentHolderTr;
        [SerializeField] private FacilityNextReleaseContentsController nextContentsPrefab;

        public override void SetupView(FacilityModel model)
        {
            base.SetupView(model);
            var playerModel = GameModel.Instance.PlayerModel;
            // The view content is only filled when viewBase is a SymbolInfomationPopupView.
            // Unity's bool conversion treats a null or destroyed object as false.
            var symbolInfomationPopupView = viewBase as SymbolInfomationPopupView;
            if (symbolInfomationPopupView)
            {
                var townName = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets
                    .GetCountryResource(TownModel.Instance.TownId).Name;
                symbolInfomationPopupView.DscriptionText.text =
                    string.Format(TextManager.Get(VELBEVEX.Text.Town.SymbolDescription), townName);

                // Only the first next-release entry is shown. An empty list adds nothing to the
                // holder.
                var nextReleaseContentModel = model.NextReleaseContentList.FirstOrDefault();
                if (nextReleaseContentModel != null)
                {
                    var c = Instantiate(
                        nextContentsPrefab,
                        nextReleaseContentHolderTr,
                        false
                    );
                    c.Setup(nextReleaseContentModel);
                }
            }
        }

        public override void OnClickMoveContentsButton(FacilityModel model)
        {
        }
    }
}
