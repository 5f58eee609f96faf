/*
 * Binds one CollectionStoryModel to its thumbnail view. Init sets the label at once and sets the
 * picture when the model's asynchronous thumbnail load calls back. SetObserver forwards clicks
 * from a click stream built with a 0.5 time argument to the given action, and SetSelectFrame
 * toggles the highlight.
 */
using Marine.Menu.Collection.StoryList;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Collection.StoryList
{
    public class MovieThumbnail : MonoBehaviour
    {
        [SerializeField]
        private MovieThumbnailView view;

        public bool IsAlreadyRead { get; private set; }

        public void Init(CollectionStoryModel data)
        {
            IsAlreadyRead = data.IsAlreadyRead;
            view.SetLabel(data.Name, data.IsAlreadyRead);

            data.LoadThumbnail(() =>
                {
                    view.SetThumbnail(data.Thumbnail, data.IsAlreadyRead);
                });
        }

        public void SetObserver(System.Action onClick)
        {
            view.Button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClick());
        }

        public void SetSelectFrame(bool isSelect)
        {
            view.SetSelectFrame(isSelect);
        }
    }
}
