/*
 * Fills the naval port popup with the town's expedition fleet and area counts. The move-contents
 * button opens the expedition scene, or shows an error when no expedition fleets exist.
 */
using VELBEVEX.Text;
using Marine.Menu.Home.Port.Expedition;
using MsgPack.Serialization;
using UniRx;

namespace Marine.Menu.Home.Port
{
    public class NavalPortInfomationPopupPresenter : FacilityInfomationPopupPresenterBase
    {
        public override void SetupView(FacilityModel model)
        {
            base.SetupView(model);

            var playerModel = SingletonClass<GameModel>.Instance.PlayerModel;
            var view = viewBase as NavalPortInfomationPopupView;
            if (view)
            {
                // Both counts come from the town model; the player model fetched above is not read
                // here.
                view.ExpeditionFleetLimitText.text = $"{TownModel.Instance.ExpeditionFleetCount}";
                view.ExpeditionSeaLimitText.text = $"{TownModel.Instance.ExpeditionAreaCount}";
            }
        }

        public override void OnClickMoveContentsButton(FacilityModel model)
        {
            // 解放済み遠征があるとき
            if (TownModel.Instance.ExpeditionFleetCount > 0)
            {
                // The expedition group is set to the current town id before the scene change.
                ExpeditionModel.Instance.SetSelectedGroupId(TownModel.Instance.TownId);
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Expedition");
            }
            else
            {
                // With a fleet count of zero the scene is not changed and only the error popup
                // opens.
                PopupWindowManager.Open("エラー","遠征可能な海域が開放されていません");
            }
        }
    }
}
