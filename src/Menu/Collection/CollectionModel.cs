/*
 * Holds the collection screen's data for ships, crew and stories, plus the current selection in
 * each. Ship and crew entries arrive one page at a time and are cached in dictionaries keyed by
 * page number, counting from 1. Their selection is a page plus an index within that page, while
 * stories are one flat list. Load methods fetch from the server when connected, or fill the page
 * with default models when not, and each path ends with the completion callback. Getters,
 * Next/Previous moves and CheckNearly preloading all read the same page and index fields, so a
 * page must be cached before its entries are read.
 */
using System.Collections.Generic;
using UniRx;
using System;

namespace Marine.Menu.Collection
{
    public class CollectionModel : SingletonClass<CollectionModel>
    {
        //船，船員の画面情報
        private Dictionary<int, List<CollectionShipModel>> shipModel = new Dictionary<int, List<CollectionShipModel>>();
        /// <summary>
        /// Selection is a 1-based page plus a 0-based index within it; the overall position is
        /// (page - 1) * PageShipQuantity + index.
        /// </summary>
        private int selectShipPage = 1;
        private int selectShipIndex = 0;
        private Dictionary<int, List<CollectionCrewModel>> crewModel = new Dictionary<int, List<CollectionCrewModel>>();
        private int selectCrewPage = 1;
        private int selectCrewIndex = 0;

        /// <summary>
        /// Flat story list: SetStoryModelData puts a fixed opening entry at position 0, followed by
        /// the server entries in order.
        /// </summary>
        private List<CollectionStoryModel> storyModel = new List<CollectionStoryModel>();
        private int selectStoryIndex = 0;
        /// <summary>
        /// Counts released entries including the opening one; totalStoryNum counts every entry
        /// including it.
        /// </summary>
        private int releaseStoryNum = 0;
        private int totalStoryNum = 0;


        //タイトル
        public int TotalShipQuantity {get; private set;}
        public int PlayerShipCount {get; private set;}
        /// <summary>
        /// Page size as reported by the latest ship page response; the page arithmetic below
        /// multiplies and divides by it.
        /// </summary>
        public int PageShipQuantity {get; private set;}
        public int SelectShipPage { get { return selectShipPage; } }
        /// <summary>
        /// True while entries remain past the current page: with 10 per page and 28 in total, page
        /// 2 gives 20 &lt; 28 (shown) and page 3 gives 30 &lt; 28 (hidden).
        /// </summary>
        public bool IsShowShipPageRightButton { get { return PageShipQuantity * SelectShipPage < TotalShipQuantity; } }
        public bool IsShowShipPageLeftButton { get { return SelectShipPage > 1; } }
        /// <summary>
        /// Rounds up, so 28 ships at 10 per page give 2.8, which becomes 3 pages.
        /// </summary>
        public int TotalShipPage {  get { return UnityEngine.Mathf.CeilToInt((float)TotalShipQuantity / (float)PageShipQuantity); } }
        
        public bool IsFirstSelectShip { get { return selectShipPage <= 1 && selectShipIndex <= 0; } }
        /// <summary>
        /// Turns page and index into a 1-based position and compares it with the total: page 3,
        /// index 7 at 10 per page gives 20 + 7 + 1 = 28, the last of 28.
        /// </summary>
        public bool IsLastSelectShip { get { return ((selectShipPage - 1) * PageShipQuantity) + selectShipIndex + 1 >= TotalShipQuantity; } }

        public int TotalCrewQuantity { get; private set; }
        public int PlayerCrewCount { get; private set; }
        public int PageCrewQuantity { get; private set; }
        public int SelectCrewPage { get { return selectCrewPage; } }
        /// <summary>
        /// Same arithmetic as the ship properties above, over the crew fields.
        /// </summary>
        public bool IsShowCrewPageRightButton { get { return PageCrewQuantity * SelectCrewPage < TotalCrewQuantity; } }
        public bool IsShowCrewPageLeftButton { get { return SelectCrewPage > 1; } }
        public int TotalCrewPage { get { return UnityEngine.Mathf.CeilToInt((float)TotalCrewQuantity / (float)PageCrewQuantity); } }

        public bool IsFirstSelectCrew { get { return selectCrewPage <= 1 && selectCrewIndex <= 0; } }
        public bool IsLastSelectCrew { get { return ((selectCrewPage - 1) * PageCrewQuantity) + selectCrewIndex + 1 >= TotalCrewQuantity; } }


        public List<CollectionStoryModel> GetStoryModelList { get { return storyModel; } }

        /// <summary>
        /// Indexes the list directly, so LoadStoryModel must have filled storyModel first.
        /// </summary>
        public CollectionStoryModel GetSelectStoryModel { get { return storyModel[selectStoryIndex]; } }
        public int ReleaseStoryNum { get { return releaseStoryNum; } }
        public int TotalStoryNum { get { return totalStoryNum; } }

        

        /// <summary>
        /// Returns the cached list for the selected page, or a new empty list when that page is not
        /// loaded; the empty list is not stored.
        /// </summary>
        public List<CollectionShipModel> GetShipModelInPage()
        {
            List<CollectionShipModel> model;
            if (shipModel.TryGetValue(SelectShipPage, out model))
            {
                return model;
            }

            return new List<CollectionShipModel>();
        }

        public List<CollectionCrewModel> GetCrewModelInPage()
        {
            List<CollectionCrewModel> model;
            if (crewModel.TryGetValue(SelectCrewPage, out model))
            {
                return model;
            }

            return new List<CollectionCrewModel>();
        }

        /// <summary>
        /// Reads the selected entry from the cached page; an unloaded page yields a
        /// default-constructed model instead.
        /// </summary>
        public CollectionShipModel GetSelectShipModel()
        {
            List<CollectionShipModel> model;
            if (shipModel.TryGetValue(SelectShipPage, out model))
            {
                return model[selectShipIndex];
            }

            return new CollectionShipModel();
        }

        public CollectionCrewModel GetSelectCrewModel()
        {
            List<CollectionCrewModel> model;
            if (crewModel.TryGetValue(SelectCrewPage, out model))
            {
                return model[selectCrewIndex];
            }

            return new CollectionCrewModel();
        }

        /// <summary>
        /// Looks one step ahead without changing the selection: inside a page that is index + 1,
        /// and from the last slot it is index 0 of the next page, e.g. page 2 index 9 at 10 per
        /// page gives page 3 index 0. An uncached page yields a default model, which is why
        /// CheckNearlyShipModel preloads neighbours.
        /// </summary>
        public CollectionShipModel GetNextShipModel()
        {
            var selectPage = 1;
            var selectIndex = 0;
            if (selectShipIndex < PageShipQuantity - 1)
            {
                selectPage = selectShipPage;
                selectIndex = selectShipIndex + 1;
            }
            else
            {
                selectPage = selectShipPage + 1;
                selectIndex = 0;
            }

            List<CollectionShipModel> model;
            if (shipModel.TryGetValue(selectPage, out model))
            {
                return model[selectIndex];
            }

            return new CollectionShipModel();
        }

        public CollectionCrewModel GetNextCrewModel()
        {
            var selectPage = 1;
            var selectIndex = 0;

            if (selectCrewIndex < PageCrewQuantity - 1)
            {
                selectPage = selectCrewPage;
                selectIndex = selectCrewIndex + 1;
            }
            else
            {
                selectPage = selectCrewPage + 1;
                selectIndex = 0;
            }

            List<CollectionCrewModel> model;
            if (crewModel.TryGetValue(selectPage, out model))
            {
                return model[selectIndex];
            }

            return new CollectionCrewModel();
        }

        /// <summary>
        /// Mirror of GetNextShipModel: from index 0 it steps to the last slot of the previous page,
        /// e.g. page 3 index 0 at 10 per page gives page 2 index 9.
        /// </summary>
        public CollectionShipModel GetPreviousShipModel()
        {
            var selectPage = 1;
            var selectIndex = 0;

            if (selectShipIndex > 0)
            {
                selectPage = selectShipPage;
                selectIndex = selectShipIndex - 1;
            }
            else
            {
                selectPage = selectShipPage - 1;
                selectIndex = PageShipQuantity - 1;
            }

            List<CollectionShipModel> model;
            if (shipModel.TryGetValue(selectPage, out model))
            {
                return model[selectIndex];
            }

            return new CollectionShipModel();
        }

        public CollectionCrewModel GetPreviousCrewModel()
        {
            var selectPage = 1;
            var selectIndex = 0;
            
            if (selectCrewIndex > 0)
            {
                selectPage = selectCrewPage;
                selectIndex = selectCrewIndex - 1;
            }
            else
            {
                selectPage = selectCrewPage - 1;
                selectIndex = PageCrewQuantity - 1;
            }

            List<CollectionCrewModel> model;
            if (crewModel.TryGetValue(selectPage, out model))
            {
                return model[selectIndex];
            }

            return new CollectionCrewModel();
        }

        /// <summary>
        /// Preloads a neighbouring page only when the selection sits on a page edge. Index 0 loads
        /// the previous page if there is one, and the last slot loads the next page if it is below
        /// TotalShipPage. Every branch calls completeEvent, either directly or through
        /// PreLoadShipModel.
        /// </summary>
        public void CheckNearlyShipModel(Action completeEvent)
        {
            if (selectShipIndex <= 0)
            {
                if (selectShipPage > 1)
                {
                    PreLoadShipModel(selectShipPage - 1, completeEvent);
                }
                else
                {
                    completeEvent();
                }
            }
            else if (selectShipIndex >= PageShipQuantity - 1)
            {
                if (selectShipPage < TotalShipPage)
                {
                    PreLoadShipModel(selectShipPage + 1, completeEvent);
                }
                else
                {
                    completeEvent();
                }
            }
            else
            {
                completeEvent();
            }
        }

        /// <summary>
        /// Crew version of CheckNearlyShipModel, with the same edge rules.
        /// </summary>
        public void CheckNearlyCrewModel(Action completeEvent)
        {
            if (selectCrewIndex <= 0)
            {
                if (selectCrewPage > 1)
                {
                    PreLoadCrewModel(selectCrewPage - 1, completeEvent);
                }
                else
                {
                    completeEvent();
                }
            }
            else if (selectCrewIndex >= PageCrewQuantity - 1)
            {
                if (selectCrewPage < TotalCrewPage)
                {
                    PreLoadCrewModel(selectCrewPage + 1, completeEvent);
                }
                else
                {
                    completeEvent();
                }
            }
            else
            {
                completeEvent();
            }
        }

        /// <summary>
        /// A page counts as loaded once its key is in the cache; failed requests never add the key,
        /// so the page is requested again on the next load.
        /// </summary>
        public bool IsLoadedShipModel(int page)
        {
            return shipModel.ContainsKey(page);
        }

        public bool IsLoadedCrewModel(int page)
        {
            return crewModel.ContainsKey(page);
        }

        /// <summary>
        /// Any content means loaded; after SetStoryModelData the list holds at least the opening
        /// entry.
        /// </summary>
        public bool IsLoadedStoryModel()
        {
            return storyModel.Count > 0;
        }

        /// <summary>
        /// Moves one step forward, rolling from the last slot to index 0 of the next page, and does
        /// nothing on the last entry. It loads nothing, so the target page must already be cached
        /// for the getters to return it.
        /// </summary>
        public void NextSelectShip()
        {
            if (IsLastSelectShip)
            {
                return;
            }

            if (selectShipIndex < PageShipQuantity - 1)
            {
                selectShipIndex++;
            }
            else
            {
                selectShipPage++;
                selectShipIndex = 0;
            }
        }

        /// <summary>
        /// Backward counterpart: from index 0 it moves to the last slot of the previous page, and
        /// does nothing on the first entry.
        /// </summary>
        public void PreviousSelectShip()
        {
            if (IsFirstSelectShip)
            {
                return;
            }
            
            if (selectShipIndex > 0)
            {
                selectShipIndex--;
            }
            else
            {
                selectShipPage--;
                selectShipIndex = PageShipQuantity - 1;
            }
        }

        /// <summary>
        /// Crew counterpart of NextSelectShip, with the same rollover and end rules.
        /// </summary>
        public void NextSelectCrew()
        {
            if (IsLastSelectCrew)
            {
                return;
            }

            if (selectCrewIndex < PageCrewQuantity - 1)
            {
                selectCrewIndex++;
            }
            else
            {
                selectCrewPage++;
                selectCrewIndex = 0;
            }
        }

        public void PreviousSelectCrew()
        {
            if (IsFirstSelectCrew)
            {
                return;
            }

            if (selectCrewIndex > 0)
            {
                selectCrewIndex--;
            }
            else
            {
                selectCrewPage--;
                selectCrewIndex = PageCrewQuantity - 1;
            }
        }

        /// <summary>
        /// Searches only the currently selected page by MasterId, so the page must be set first;
        /// with no match, or an unloaded page, the index falls back to 0.
        /// </summary>
        public void SetSelectShipModel(CollectionShipModel model)
        {
            selectShipIndex = GetShipModelInPage().FindIndex(x => x.MasterId == model.MasterId);

            if (selectShipIndex < 0)
            {
                selectShipIndex = 0;
            }
        }

        public void SetSelectCrewModel(CollectionCrewModel model)
        {
            selectCrewIndex = GetCrewModelInPage().FindIndex(x => x.MasterId == model.MasterId);

            if (selectCrewIndex < 0)
            {
                selectCrewIndex = 0;
            }
        }

        /// <summary>
        /// Matches by Id across the whole list and falls back to the first entry, the opening one,
        /// when nothing matches.
        /// </summary>
        public void SetSelectStoryModel(CollectionStoryModel model)
        {
            selectStoryIndex = storyModel.FindIndex(x => x.Id == model.Id);

            if (selectStoryIndex < 0)
            {
                selectStoryIndex = 0;
            }
        }

        //----------------------
        //モデルセット
        //----------------------

        private void SetShipModelData(int page, VELBEVEX.Network.CollectionShipList.ResponseBody.BasicData data)
        {
            // Totals and page size are overwritten by every page response, so the latest response
            // wins.
            TotalShipQuantity = data.TotalShipQuantity;
            PlayerShipCount = data.PlayerShipCount;
            PageShipQuantity = data.PageQuantity;

            var models = new List<CollectionShipModel>();
            foreach (var ship in data.ShipMasterList)
            {
                models.Add(new CollectionShipModel(ship));
            }

            // Dictionary.Add throws if this page key is already present; the load methods check
            // IsLoadedShipModel before requesting.
            shipModel.Add(page, models);
        }

        private void SetCrewModelData(int page, VELBEVEX.Network.CollectionCrewList.ResponseBody.BasicData data)
        {
            TotalCrewQuantity = data.TotalCrewQuantity;
            PlayerCrewCount = data.PlayerCrewCount;
            PageCrewQuantity = data.PageQuantity;

            var models = new List<CollectionCrewModel>();
            foreach (var ship in data.CrewMasterList)
            {
                models.Add(new CollectionCrewModel(ship));
            }

            crewModel.Add(page, models);
        }

        private void SetStoryModelData(VELBEVEX.Network.CollectionStoryList.ResponseBody.BasicData data)
        {
            // Clearing first makes a repeated load rebuild the list rather than append to it.
            storyModel.Clear();
            var totalChapterNumber = 0;
            var releaseChapterNumber = 0;

            // The fixed opening entry with id 0 always comes first and counts as both total and
            // released, so 5 server stories with 2 read give a total of 6 and 3 released.
            storyModel.Add(new CollectionStoryModel(0, "オープニング", "蒼焔の艦隊オープニング"));
            totalChapterNumber++;
            releaseChapterNumber++;

            foreach (var story in data.StoryList)
            {
                storyModel.Add(new CollectionStoryModel(story));
                totalChapterNumber++;

                if (story.IsAlreadyRead)
                {
                    releaseChapterNumber++;
                }
            }

            releaseStoryNum = releaseChapterNumber;
            totalStoryNum = totalChapterNumber;
        }


        //----------------------
        //モデルのダミーセット
        //----------------------

        private void SetShipModelDummyData(int page)
        {
            // Offline path: fixed totals and ten default models stored under the requested page.
            TotalShipQuantity = 28;
            PlayerShipCount = 12;

            var models = new List<CollectionShipModel>();
            for (var i = 0; i < 10; i++)
            {
                models.Add(new CollectionShipModel());
            }

            shipModel.Add(page, models);
        }

        private void SetCrewModelDummyData(int page)
        {
            TotalCrewQuantity = 27;
            PlayerCrewCount = 11;

            var models = new List<CollectionCrewModel>();
            for (var i = 0; i < 10; i++)
            {
                models.Add(new CollectionCrewModel());
            }

            crewModel.Add(page, models);
        }

        private void SetStoryModelDummyData()
        {
            // Offline story path: twelve default entries with no opening entry; the released count
            // depends on each default model's IsAlreadyRead.
            storyModel.Clear();
            var totalChapterNumber = 0;
            var releaseChapterNumber = 0;

            for (var i = 0; i < 12; i++)
            {
                var story = new CollectionStoryModel();
                storyModel.Add(story);
                totalChapterNumber++;

                if (story.IsAlreadyRead)
                {
                    releaseChapterNumber++;
                }
            }

            releaseStoryNum = releaseChapterNumber;
            totalStoryNum = totalChapterNumber;
        }

        //------------------
        //左右ボタンの処理
        //------------------

        public void NextShipPage(Action completeEvent)
        {
            // Changes the page before loading so that LoadShipModel fetches the new one; bounds
            // are not checked here, and the page button visibility properties describe the valid
            // range.
            selectShipPage++;
            LoadShipModel(completeEvent);
        }

        public void PreviousShipPage(Action completeEvent)
        {
            selectShipPage--;
            LoadShipModel(completeEvent);
        }

        public void NextCrewPage(Action completeEvent)
        {
            selectCrewPage++;
            LoadCrewModel(completeEvent);
        }

        public void PreviousCrewPage(Action completeEvent)
        {
            selectCrewPage--;
            LoadCrewModel(completeEvent);
        }

        //----------------------
        //モデルのロード
        //----------------------

        public void LoadShipModel(Action completeEvent)
        {
            // Pages already in the cache complete immediately, without a request.
            if (!IsLoadedShipModel(SelectShipPage))
            {
                if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer)
                {
                    var requestPage = SelectShipPage;
                    var requestShipList = new VELBEVEX.Network.CollectionShipList(requestPage);

                    //指定ページのModel情報をネットワークから取得
                    requestShipList.OnRequestAsObservable()
                        .Subscribe(result => 
                        {
                            // Uses the page captured at request time, so a page change made in
                            // the meantime does not move the data to the newer page.
                            SetShipModelData(requestPage, result.ResponseData);
                            completeEvent();
                        }, ex => 
                        {
                            // On error nothing is cached and the callback still runs, so the
                            // caller carries on and a later call requests the page again.
                            completeEvent();
                        });
                }
                else
                {
                    SetShipModelDummyData(SelectShipPage);
                    completeEvent();
                }
            }
            else
            {
                completeEvent();
            }
        }

        /// <summary>
        /// Works like LoadShipModel but for an explicit page and leaves the selection untouched;
        /// CheckNearlyShipModel uses it to fill neighbouring pages.
        /// </summary>
        public void PreLoadShipModel(int page, Action completeEvent)
        {
            if (!IsLoadedShipModel(page))
            {
                if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer)
                {
                    var requestShipList = new VELBEVEX.Network.CollectionShipList(page);

                    //指定ページのModel情報をネットワークから取得
                    requestShipList.OnRequestAsObservable()
                        .Subscribe(result =>
                        {
                            SetShipModelData(page, result.ResponseData);
                            completeEvent();
                        }, ex =>
                        {
                            completeEvent();
                        });
                }
                else
                {
                    SetShipModelDummyData(page);
                    completeEvent();
                }
            }
            else
            {
                completeEvent();
            }
        }

        /// <summary>
        /// Crew counterpart of LoadShipModel; requestPage is captured for the same reason as there.
        /// </summary>
        public void LoadCrewModel(Action completeEvent)
        {
            if (!IsLoadedCrewModel(SelectCrewPage))
            {
                if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer)
                {
                    var requestPage = SelectCrewPage;
                    var requestShipList = new VELBEVEX.Network.CollectionCrewList(requestPage);

                    //指定ページのModel情報をネットワークから取得
                    requestShipList.OnRequestAsObservable()
                        .Subscribe(result =>
                        {
                            SetCrewModelData(requestPage, result.ResponseData);
                            completeEvent();
                        }, ex =>
                        {
                            completeEvent();
                        });
                }
                else
                {
                    SetCrewModelDummyData(SelectCrewPage);
                    completeEvent();
                }
            }
            else
            {
                completeEvent();
            }
        }

        public void PreLoadCrewModel(int page, Action completeEvent)
        {
            if (!IsLoadedCrewModel(page))
            {
                if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer)
                {
                    var requestShipList = new VELBEVEX.Network.CollectionCrewList(page);

                    //指定ページのModel情報をネットワークから取得
                    requestShipList.OnRequestAsObservable()
                        .Subscribe(result =>
                        {
                            SetCrewModelData(page, result.ResponseData);
                            completeEvent();
                        }, ex =>
                        {
                            completeEvent();
                        });
                }
                else
                {
                    SetCrewModelDummyData(page);
                    completeEvent();
                }
            }
            else
            {
                completeEvent();
            }
        }

        /// <summary>
        /// Loads the whole story list at once; a list that is already non-empty completes
        /// immediately.
        /// </summary>
        public void LoadStoryModel(Action completeEvent)
        {
            if (!IsLoadedStoryModel())
            {
                if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer)
                {
                    var requestShipList = new VELBEVEX.Network.CollectionStoryList();

                    //Model情報をネットワークから取得
                    requestShipList.OnRequestAsObservable()
                        .Subscribe(result =>
                        {
                            SetStoryModelData(result.ResponseData);
                            completeEvent();
                        }, ex =>
                        {
                            completeEvent();
                        });
                }
                else
                {
                    SetStoryModelDummyData();
                    completeEvent();
                }
            }
            else
            {
                completeEvent();
            }
        }

        //-------------
        //破棄
        //-------------

        public void Release()
        {
            // Only the caches are cleared; selected pages and indices keep their values, so the
            // next load fetches that same page again.
            shipModel.Clear();
            crewModel.Clear();
            storyModel.Clear();
        }
    }
}
