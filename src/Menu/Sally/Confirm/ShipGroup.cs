/*
 * One carousel page showing a fleet's ships. CreateFleet must run once to fill six icon slots
 * under the view's ship base; after that, SetData can be called again and again for different
 * fleets. SetData shows as many slots as the fleet has ships, up to six, and hides the rest. It
 * also covers the page with a band naming why the fleet cannot sortie.
 */
namespace Marine.Menu.Sally.Confirm
{
	using UnityEngine;
	using UnityEngine.UI;
	using DG.Tweening;
	using UniRx;
	using VELBEVEX.Text;

	public class ShipGroup : MonoBehaviour
	{
        [SerializeField]
        private ShipGroupView view;
        [SerializeField]
        private Text disableReasonText;
        [SerializeField]
        private Image disableBand;
        [SerializeField]
        private ShipIconMiddle shipPrefab = null;

        private ShipIconMiddle[] ships = new ShipIconMiddle[6];

        public void CreateFleet()
		{
            for (var i = 0; i < this.ships.Length; i++)
            {
                var instance = Instantiate(shipPrefab, this.view.ShipBase, false);
                this.ships[i] = instance;
            }
		}

		private void RemoveFleet()
		{
			for (var i = 0; i < this.ships.Length; i++)
            {
                if (this.ships[i] != null)
                {
                    Destroy(this.ships[i].gameObject);
                    this.ships[i] = null;
                }
			}
		}

        /// <summary>
        /// Ships beyond the sixth are not shown. Weather state is applied only when a stage model
        /// is given. Cost over means the fleet cost exceeds the player's fleet cost limit, so a
        /// cost equal to the limit passes.
        /// </summary>
        public void SetData(FleetModel model, Marine.Menu.Stage.Area.AreaStageModel areaStageModel)
		{
            // 退避ボタンを押したときのカバーを非表示
            this.view.DisablePannel.enabled = false;

            var count = model.ShipList.Length;

            bool isNoShip = count == 0;
            this.view.NoShipText.gameObject.SetActive(isNoShip);

            bool isCostOver = model.GetCost() > SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.FleetCost;
            bool isExpedition = model.Expedition.IsExpedition;

            this.SetDisableReason(isCostOver, isExpedition);
            
            for (var i = 0; i < this.ships.Length; i++)
            {
                if (i < count)
                {
                    ships[i].Init(model.ShipList[i], IconMiddleBase.DetailButtonMode.LongPress);
                    ships[i].gameObject.SetActive(true);
                    if (areaStageModel != null)
                    {
                        this.ships[i].SetWeatherState(model.ShipList[i], areaStageModel.WeatherType, areaStageModel.TimeType);
                    }
                    this.ships[i].SetActiveBelongArea(false);
                }
                else
                {
                    this.ships[i].gameObject.SetActive(false);
                }
            }
		}

        private void SetDisableReason(bool isCostOver, bool isExpedition)
        {
            // The cover and band share one condition. When both reasons hold, the expedition text
            // wins because it returns first; with neither, the text stays empty.
            this.view.DisablePannel.enabled = isCostOver || isExpedition;
            this.disableReasonText.text = string.Empty;

            this.disableBand.enabled = isCostOver || isExpedition;
            if(isExpedition)
            {
                this.disableReasonText.text = TextManager.Get(VELBEVEX.Text.Sally.IsExpedition);
                return;
            }

            if (isCostOver)
            {
                this.disableReasonText.text = TextManager.Get(VELBEVEX.Text.Fleet.IsCostOver);
                return;
            }
        }
    }
}
