/*
 * Shows a competition result popup for either a CompetitionModel or a CompetitionResultModel.
 * Create instantiates the prefab, fills it through Init, opens it with PopupWindowManager and
 * closes the window from the close button. The window's close callback destroys the popup object.
 * Init sets the view texts and result marks, then adds one contribution reward icon, one icon per
 * destroy reward with its quantity, and the contribution point number. OnDestroy removes every
 * child placed under both reward areas.
 */
using VELBEVEX.Network;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    public class CompetitionRewardPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private CompetitionRewardPopupView view = null;
        [SerializeField] private ItemIcon itemPrefab = null;
        [SerializeField] DesignNumber designNumberPrefab = null;

        private DesignNumber totalNumber;
        
        public static void Create(CompetitionRewardPopupPresenter prefab, Menu.Competition.CompetitionModel model)
        {
            var popup = Instantiate(prefab);
            popup.Init(model);
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
                popup = null;
            });
            
            popup.view.CloseButton.OnClickAsObservableWithTime().Subscribe(x =>
            {
                window.Close();
            });
        }
        
        /// <summary>
        /// Works like the other overload, but also invokes onClose, when given, after the window is
        /// closed.
        /// </summary>
        public static void Create(CompetitionRewardPopupPresenter prefab, Menu.Competition.CompetitionResultModel model, System.Action onClose)
        {
            var popup = Instantiate(prefab);
            popup.Init(model);
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
                popup = null;
            });
            
            popup.view.CloseButton.OnClickAsObservableWithTime().Subscribe(x =>
            {
                window.Close();
                onClose?.Invoke();
            });
        }
        
        public void Init(Menu.Competition.CompetitionModel model)
        {
            view.SetData(model);
            
            // Icons are instantiated on every call, so calling Init twice on one popup adds a
            // second set; only the point number is reused.
            var contributionReward = Instantiate(itemPrefab, view.ContributionRewardArea, false);
            contributionReward.Init(model.TotalContributionReward, true);
            
            for (int i = 0; i < model.DestroyRewardList.Length; i++)
            {
                var sucsessReward = Instantiate(itemPrefab, view.SucsessRewardArea, false);
                sucsessReward.Init(model.DestroyRewardList[i], true);
                sucsessReward.SetQuantity(model.DestroyRewardList[i].Quantity);
            }
            
            // Kept while set, so a repeated Init only updates its value.
            totalNumber = totalNumber ?? Instantiate(designNumberPrefab, view.ContributionPointBase,false);
            totalNumber.SetNo(model.ContributionPoint);
        }

        public void Init(Menu.Competition.CompetitionResultModel model)
        {
            view.SetData(model);
            
            var contributionReward = Instantiate(itemPrefab, view.ContributionRewardArea, false);
            contributionReward.Init(model.TotalContributionReward, true);
            
            for (int i = 0; i < model.DestroyRewardList.Length; i++)
            {
                var sucsessReward = Instantiate(itemPrefab, view.SucsessRewardArea, false);
                sucsessReward.Init(model.DestroyRewardList[i], true);
                sucsessReward.SetQuantity(model.DestroyRewardList[i].Quantity);
            }
            
            totalNumber = totalNumber ?? Instantiate(designNumberPrefab, view.ContributionPointBase,false);
            totalNumber.SetNo(model.ContributionPoint);
        }

        private void OnDestroy()
        {
            // Destroys every child of both reward areas, including the icons Init added.
            foreach (Transform tr in view.SucsessRewardArea)
            {
                Destroy(tr.gameObject);
            }
            
            foreach (Transform tr in view.ContributionRewardArea)
            {
                Destroy(tr.gameObject);
            }
        }
    }

    /// <summary>
    /// Popup view holding the close button, texts, result marks and reward containers. SetData
    /// fills in the stage name, the duration between start and end time, and the result state for
    /// either model type.
    /// </summary>
    public class CompetitionRewardPopupView : MonoBehaviour
    {
        [SerializeField] private Button closeButton = null;
        [SerializeField] private Text areaName = null;
        [SerializeField] private Text duration = null;
        [SerializeField] private GameObject successReward = null;
        [SerializeField] private GameObject[] result = null;
        [SerializeField] private RectTransform sucsessRewardArea = null;
        [SerializeField] private RectTransform contributionRewardArea = null;
        [SerializeField] private HorizontalLayoutGroup layoutGroup = null;
        [SerializeField] private RectTransform contributionPointBase = null;
        public Button CloseButton => closeButton;
        public RectTransform ContributionRewardArea => contributionRewardArea;
        public RectTransform SucsessRewardArea => sucsessRewardArea;
        public RectTransform ContributionPointBase => contributionPointBase;

        private void SetResult(bool isSuccess)
        {
            successReward.SetActive(isSuccess);
            // result needs at least two entries: index 0 is shown on success and index 1 on
            // failure. The layout group is enabled only on failure.
            result[0].SetActive(isSuccess);
            result[1].SetActive(!isSuccess);
            layoutGroup.enabled = !isSuccess;
        }

        public void SetData(Menu.Competition.CompetitionModel model)
        {
            areaName.text = model.StageName;
            // The duration text comes from TimeManager's formatting of the start and end times.
            duration.text = SingletonClass<TimeManager>.Instance.GetDurationString(model.StartTime, model.EndTime);
            SetResult(model.IsDestroy);
        }

        public void SetData(Menu.Competition.CompetitionResultModel model)
        {
            areaName.text = model.StageName;
            duration.text = SingletonClass<TimeManager>.Instance.GetDurationString(model.StartTime, model.EndTime);
            SetResult(model.IsDestroy);
        }
    }
}
