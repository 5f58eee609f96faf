/*
 * Fills the job center popup from the town model: a description naming the town's country, the
 * recruit list size, rarity stars and the time until the list updates. The move-contents button
 * opens the employment scene.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public class JobCenterInfomationPopupPresenter : FacilityInfomationPopupPresenterBase
    {
        public override void SetupView(FacilityModel facilityModel)
        {
            base.SetupView(facilityModel);

            var playerModel = SingletonClass<GameModel>.Instance.PlayerModel;
            var view = viewBase as JobCenterInfomationPopupView;
            if (view)
            {
                view.SetVipIconEnable();
                // The country resource is looked up by the current town id and only its name is
                // used, as the format argument.
                var countryResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetCountryResource(TownModel.Instance.TownId);
                view.DscriptionText.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Town.JobcenterDescription), countryResource.Name);
                view.RecruitLimitText.text = $"{TownModel.Instance.CrewListCount}";
                view.SetRarity(TownModel.Instance.CrewRarity);
                // CrewListUpdateTime is read as seconds. Hours come from TotalHours cast to int,
                // so they can exceed 24: 3725 s shows 1:02:05 and 90000 s shows 25:00:00.
                TimeSpan t = TimeSpan.FromSeconds(TownModel.Instance.CrewListUpdateTime);
                view.UpdateTimeText.text = string.Format("{0}:{1:00}:{2:00}",(int)t.TotalHours, t.Minutes, t.Seconds);
            }
        }

        public override void OnClickMoveContentsButton(FacilityModel model)
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("TownEmployment");
        }
    }
}
