/*
 * Drives the story list screen. OnInitialize asks the shared CollectionModel to load stories, then
 * builds one MovieThumbnail per story in a scroll list and wires the play button, and only then
 * signals completion. The current selection lives in the CollectionModel singleton. The first item
 * is selected by default; tapping an item moves the selection and the highlight, and enables play
 * only for read stories. The play button streams a movie from the resource server for the selected
 * story.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Collection.StoryList
{
    public class CollectionStoryListPresenter : MonoBehaviour
    {
        [SerializeField]
        private CollectionStoryListView view;
        [SerializeField]
        private MovieThumbnail itemPrefab;

        /// <summary>
        /// Holds the list items that CreateItem builds and ClearSelectItem walks.
        /// </summary>
        private ScrollAssistant<MovieThumbnail> scroll = new ScrollAssistant<MovieThumbnail>();

        public void OnAwake()
        {
        }

        public void OnInitialize(CompletedDelegate completedEvent)
        {
            LoadList(
                ()=>
                {
                    CreateItem();
                    // Subscribed once per OnInitialize call. The handler reads the selection at
                    // click time, so it follows whichever item was last selected.
                    view.PlayButton.OnClickAsObservable().Subscribe(x =>
                        {
                            var model = SingletonClass<CollectionModel>.Instance.GetSelectStoryModel;
                            if (model == null) return;
                            // Id 0 is handled apart: it streams the opening movie regardless of
                            // IsAlreadyRead. Other read stories fill the localized path format
                            // with the server address and the id; unread ones show a warning popup
                            // instead.
                            if (model.Id == 0)
                            {
                                var path = string.Format("{0}movie/opening.mp4", GameManager.ResourceServerAddress);
                                MovieManager.Instance.StreamingPlay(path);
                            }
                            else if (model.IsAlreadyRead)
                            {
                                var path = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Collection.MoviePath), GameManager.ResourceServerAddress, model.Id);
                                MovieManager.Instance.StreamingPlay(path);
                            }
                            else
                            {
                                PopupWindowManager.Warning("未開放です");
                            }
                        });
                    completedEvent();
                });


        }

        public void LoadList(Action completedEvent)
        {
            SingletonClass<CollectionModel>.Instance.LoadStoryModel(completedEvent);
        }

        public void CreateItem()
        {
            // The per-item callbacks below capture this list and index into it by scroll position.
            List<CollectionStoryModel> storyModelList = SingletonClass<CollectionModel>.Instance.GetStoryModelList;
            int count = storyModelList.Count;
            view.SetTitleLabel(SingletonClass<CollectionModel>.Instance.ReleaseStoryNum, SingletonClass<CollectionModel>.Instance.TotalStoryNum);
            // An empty list shows the placeholder text, and the scroll is still loaded with a
            // count of 0.
            view.SetNoneText(count == 0);

            scroll.Init(view.Scroll, itemPrefab);

            scroll.Load(count,
                (item, index) =>
                {
                    var model = storyModelList[index];
                    item.Init(model);
                    // Index 0 starts highlighted and selected, and its read flag sets whether the
                    // play button is enabled.
                    item.SetSelectFrame(index == 0);
                    if (index == 0)
                    {
                        SingletonClass<CollectionModel>.Instance.SetSelectStoryModel(model);
                        view.PlayButton.Enable = model.IsAlreadyRead;
                    }
                    item.SetObserver(()=>
                        {
                            SingletonClass<CollectionModel>.Instance.SetSelectStoryModel(model);
                            // Every frame is cleared before this one is set, so only the tapped
                            // item stays highlighted.
                            ClearSelectItem();
                            item.SetSelectFrame(true);
                            view.PlayButton.Enable = model.IsAlreadyRead;
                        });
                });
        }

        public void ClearSelectItem()
        {
            scroll.ForLoop((item, index) => item.SetSelectFrame(false));
        }

        private IEnumerator PlayMovie(string path)
        {
            Debug.Log("Play Movie Path : " + path);
            Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }
    }
}
