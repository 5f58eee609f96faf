/*
 * Displays a production facility's stock as a tappable balloon and handles collecting it.
 * Initialize must run first, since it stores the model that Refresh and CollectMaterial read. For
 * a facility that does not produce, it deactivates the object and stops. Otherwise it sets the
 * gauge icon, refreshes, and wires two streams. A button click sends a collect request. A
 * per-frame timer calls ProduceMaterial and then Refresh.
 */
using System;
using VELBEVEX.Network;
using static VELBEVEX.Network.TownMaterialCollect.ResponseBody;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class ProductionBalloon : MonoBehaviour
    {
        [SerializeField] private Button button = null;
        [SerializeField] private CanvasGroup canvasGroup = null;

        [SerializeField] private ProductionGauge productionGauge;
        [SerializeField] private CollectedMaterialInfoController collectedMaterialInfoPrefab;
        [SerializeField] private RectTransform productBalloonEffectTr;

        private FacilityModel facilityModel;

        private int timerCounter = 0;

        public void Initialize(FacilityModel facilityModel)
        {
            this.facilityModel = facilityModel;

            if (!facilityModel.IsProductionFacility())
            {
                gameObject.SetActive(false);
                return;
            }
            
            productionGauge.SetIcon(facilityModel.Production.Item.Icon);

            Refresh();

            button.OnClickAsObservableWithTime(0.5f).Subscribe(x =>
            {
                CollectMaterial();
            });


            // ThrottleFirst lets at most one frame per second through, so timerCounter counts
            // roughly in seconds. The stream only advances while production is enabled. For
            // example, at 59 the next tick makes 60, which resets the counter to 0, produces and
            // refreshes. A completed production forces 60, so the produce step runs on that same
            // tick.
            this.UpdateAsObservable().Where(_ => this.facilityModel.IsProductionEnabled())
                .ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ =>
                {
                    timerCounter++;
                    
                    if (this.facilityModel.Production.IsCompleted)
                    {
                        timerCounter = 60;
                    }
                    
                    if (timerCounter >= 60)
                    {
                        timerCounter = 0;
                        this.facilityModel.ProduceMaterial();
                        Refresh();
                    }
                });
        }

        /// <summary>
        /// Visibility is driven through the CanvasGroup instead of SetActive. This keeps the
        /// GameObject active, so the Update-driven timer stream keeps firing while the balloon is
        /// hidden.
        /// </summary>
        private void Show()
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }

        private void Hide()
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0;
        }

        /// <summary>
        /// The balloon is hidden when production is disabled or the stock is empty. The gauge is
        /// updated only while production is enabled.
        /// </summary>
        public void Refresh()
        {
            if (facilityModel.IsProductionEnabled())
            {
                if (facilityModel.Production.IsEmpty())
                {
                    Hide();
                }
                else
                {
                    Show();
                }
                
                productionGauge.SetGaugeValue(
                    facilityModel.Production.CurrentQuantity,
                    facilityModel.Production.MaxQuantity
                );
            }
            else
            {
                Hide();
            }
        }
        
        private void CollectMaterial()
        {
            // On success the view refreshes first. A Status other than 1 shows the capacity-limit
            // error popup. Any positive acquired quantity spawns an info effect at the origin of
            // the effect transform.
            facilityModel.SendTownMaterialCollectRequest((BasicData data) =>
            {
                Refresh();

                if (data.Status != 1)
                {
                    PopupWindowManager.Error("所持量上限に達したため、\n全てを受け取れませんでした", null);
                }

                if (data.UpdateItem.AcquiredQuantity > 0)
                {
                    var c = Instantiate(
                        collectedMaterialInfoPrefab,
                        productBalloonEffectTr, false
                    );
                    c.transform.localPosition = Vector3.zero;
                    c.Setup(facilityModel.Production.Item.Icon, data.UpdateItem.AcquiredQuantity, () => { });
                }
            },
            (NetworkException ex) =>
            {
                // Only Others-level network errors show a popup here; other levels are not handled
                // in this callback.
                if (ex.ErrorLevel == ErrorLevel.Others)
                {
                    PopupWindowManager.NetworkError(ex.Message, () =>
                    {
                    });
                }
            });         
        }
    }
}
