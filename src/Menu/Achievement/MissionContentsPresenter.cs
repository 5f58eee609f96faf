/*
 * Binds one mission row: it stores the row's mission id, fills the view, and on click runs the
 * caller's selectCallback and then shows this row's selection outline.
 */
namespace Marine.Menu.Achievement
{
    using UnityEngine;
    using UniRx;

    public class MissionContentsPresenter : MonoBehaviour
    {
        [SerializeField]
        private MissionContentsView view = null;

        private System.IDisposable clickSubscription = null;

        public int MissionId { get; private set; }

        public void Init(MissionModel model, System.Action selectCallback)
        {
            this.MissionId = model.Id;

            this.view.SetData(model);

            // A row can be initialised again with another mission, so the previous click
            // subscription is disposed first. Without this, one click would also run the old
            // callback.
            if (this.clickSubscription != null)
            {
                this.clickSubscription.Dispose();
            }

            this.clickSubscription = this.view.Button.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    // The callback runs before this row's outline is switched on, so anything the
                    // callback does to clear selections does not hide this row's outline.
                    selectCallback.Invoke();
                    this.SetSelect(true);
                });
        }

        public void SetSelect(bool isSelect)
        {
            this.view.SelectOutline.gameObject.SetActive(isSelect);
        }
    }
}
