/*
 * Base for the ship lists where an enhance target is picked. OnAwake sets up sorting keyed on the
 * current enhance type. OnInitialize loads the list through the subclass, then builds the items
 * with the current filter, sets the header and resets the display before reporting completion.
 * Picking an item stores the target in the shared EnhanceModel and changes to the scene for that
 * type.
 */
using Marine.Menu.Enhance.Popup;
using UnityEngine;

namespace Marine.Menu.Enhance
{
    public abstract class EnhanceSelectPresenterBase : MonoBehaviour
    {
        [SerializeField]
        private EnhanceSelectView view = null;
        [SerializeField]
        private EnhanceResultPopupPresenter resultPopupPrefab = null;

        protected SortingOrderType defaultSortOrder;

        protected EnhanceSelectView View { get { return view; } }

        public abstract void LoadList(System.Action completedEvent, System.Action errorEvent);

        public abstract void CreateItem(ListFilterData data);

        public abstract void ResetItemDisp();

        public abstract ListFilterData GetDefaultSortType(EnhanceType type);

        public void OnAwake()
        {
            // Each sort change passes its filter data to CreateItem, which rebuilds the list.
            view.SortStatus.Init(SingletonClass<EnhanceModel>.Instance.EnhanceType.ToString(), GetDefaultSortType(SingletonClass<EnhanceModel>.Instance.EnhanceType),
                (data) => { CreateItem(data); },
                false);
        }

        public void OnInitialize(CompletedDelegate completedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // completedEvent runs only after the items and header are in place. A load failure
            // skips them and calls errorEvent instead.
            LoadList(() =>
            {
                CreateItem(view.SortStatus.FilterData);
                view.HeaderLabel.text = this.GetHeaderTitle();
                ResetItemDisp();
                completedEvent();
            },
            () =>
            {
                errorEvent();
            });
        }

        public void OnClickItemCommon(long enhanceTarget)
        {
            // 女神化選択を考慮して、あったあったら怖いのでクリアしておく
            SingletonClass<EnhanceModel>.Instance.ClearBeforeEnhance();

            SingletonClass<EnhanceModel>.Instance.EnhanceTargetId = enhanceTarget;
            // ShipLevelUp and any other unlisted type store the target but change no scene.
            switch (SingletonClass<EnhanceModel>.Instance.EnhanceType)
            {
                case EnhanceType.ShipOverLimit:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EnhanceShipOverLimit", null, null, false, TransitionType.Loading);
                    break;
                case EnhanceType.ShipEvolution:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EnhanceShipEvolution", null, null, false, TransitionType.Loading);
                    break;
                case EnhanceType.ShipSkill:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EnhanceShipSkill", null, null, false, TransitionType.Loading);
                    break;
                default:
                    break;
            }
        }

        private string GetHeaderTitle()
        {
            // A type outside the switch leaves the literal "none" in the formatted title. The type
            // comes before the target in the format arguments.
            string target = "none";
            string type = "none";
            target = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.Ship);

            switch (SingletonClass<EnhanceModel>.Instance.EnhanceType)
            {
                case EnhanceType.ShipLevelUp:
                    type = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.LevelUp);
                    break;
                case EnhanceType.ShipOverLimit:
                    type = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.OverLimit);
                    break;
                case EnhanceType.ShipEvolution:
                    type = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.Evolution);
                    break;
                case EnhanceType.ShipSkill:
                    type = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.SkillEnhance);
                    break;
                default:
                    break;
            }

            return string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.SelectTitle), type, target);
        }
    }
}
