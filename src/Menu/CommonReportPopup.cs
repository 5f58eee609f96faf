/*
 * Shows a report popup with a title, an area name and result rows built from
 * CommonReportItemGroup. The list overloads give the scroll helper a row count and set up each row
 * from the model at the same index. The single-model overload clones one row into singleItemGroup
 * instead. Each overload wires the close button to the caller's onClose, which leaves closing and
 * cleanup to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Menu
{
    using Port = Marine.Menu.Home.Port;
    using Consecutive = Marine.Menu.Sally.Consecutive;

    public class CommonReportPopup : PopupPresenterBase
    {
        [SerializeField] private Text title;
        [SerializeField] private Text areaName;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private RectTransform singleItemGroup;
        [SerializeField] private CommonReportItemGroup itemGroupPrefab;
        [SerializeField] private Button closeButton;

        private ScrollAssistant<CommonReportItemGroup> scroll = new ScrollAssistant<CommonReportItemGroup>();

        public void Init(string areaName, Port.Expedition.Reward.ExpeditionResultModel[] modelList, System.Action onClose)
        {
            this.title.text = TextManager.Get(Town.ExpeditionReport);
            this.areaName.text = areaName;

            this.scroll.Init(this.scrollRect, this.itemGroupPrefab, true);
            // The row count must match modelList so that every index handed to ForLoop has a
            // model.
            this.scroll.Add(modelList.Length);

            this.scroll.ForLoop((item, index) =>
            {
                item.Setup(index, modelList[index]);
            });

            this.closeButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                onClose();
            });
        }

        public void Init(string areaName, Port.Expedition.Reward.ExpeditionResultModel model, System.Action onClose)
        {
            this.title.text = TextManager.Get(Town.ExpeditionReport);
            this.areaName.text = areaName;

            var item = Instantiate(this.itemGroupPrefab, this.singleItemGroup, false);
            // -1 tells the row to show its single-result label rather than a numbered header.
            item.Setup(-1, model);

            this.closeButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                onClose();
            });
        }

        public void Init(string areaName, List<Consecutive.ConsecutiveResultModel> modelList, System.Action onClose)
        {
            // This overload uses a fixed literal title rather than the TextManager lookup used by
            // the expedition overloads.
            this.title.text = "戦果報告";
            this.areaName.text = areaName;

            this.scroll.Init(this.scrollRect, this.itemGroupPrefab, true);
            this.scroll.Add(modelList.Count);

            this.scroll.ForLoop((item, index) =>
            {
                item.Setup(index, modelList[index]);
            });

            this.closeButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                onClose();
            });
        }
    }
}
