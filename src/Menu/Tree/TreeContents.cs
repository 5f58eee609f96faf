/*
 * Builds a scrollable tree of ship icons for the selected country, linked by lines and join
 * markers, and pans an orthographic camera over it with drag and inertia. When the tree model
 * reports a country change, OnChangeCountry destroys the previous objects and creates one icon per
 * part. It marks the just-cleared part and the parts it opens, then loads sprites whose callbacks
 * draw the links. CalcAspectRate turns the screen aspect into the camera viewport, the touch
 * rectangle and the camera bounds, which a LateUpdate step clamps to and mirrors into the
 * scrollbars. OnInitialize must run before the first country change, since it registers that
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using System;
using System.Collections.Generic;
using System.Linq;
using Marine.Menu.Tree.Popup;
namespace Marine.Menu.Tree
{
    /// <summary>
    /// After a transition, OnTransitionAnimeCompleted chains the release message, the clear
    /// animation, a reward popup, the line growth and the icon release animations, blocking UI
    /// input during each stage.
    /// </summary>
    public class TreeContents : MonoBehaviour
    {
        /// <summary>
        /// アスペクト比16:9基準の調整
        /// </summary>
        private const float DefaultAspect = 16f / 9f;
        /// <summary>初回表示かどうか</summary>
        private bool isInit = true;

        /// <summary>
        /// shipIconBase is the icon factory: GetPrefab returns a new icon under iconTarget for each
        /// part, and OnRelease unloads everything it loaded.
        /// </summary>
        [SerializeField]
        private TreeShipIcon shipIconBase;
        [SerializeField]
        private UnityEngine.UI.TreeLine lineBase;
        [SerializeField]
        private Image joinBase;
        [SerializeField]
        private Sprite joinOnSprite;
        [SerializeField]
        private Sprite joinOffSprite;
        [SerializeField]
        private Transform iconTarget;
        [SerializeField]
        private Transform lineTarget;
        [SerializeField]
        private Transform joinTarget;
        [SerializeField]
        private Camera treeCamera;
        [SerializeField]
        private Scrollbar verticalScrollBar;
        [SerializeField]
        private Scrollbar horizontalScrollBar;
        [SerializeField]
        private TreeRewardPopupPresenter treeRewardPopupPrefab;
        [SerializeField]
        private TreeReleasePopupPresenter treeReleasePopupPrefab;
        [SerializeField]
        private ReleaseMessageView messageView;
        [SerializeField]
        private CanvasGroup treeCanvasGroup;

        /// <summary>移動可能範囲</summary>
        private Rect cameraMovableRect;
        /// <summary>
        /// Screen-pixel rectangle covered by the camera viewport; a press must land inside it to
        /// start a drag, and its size sets the scrollbar handle size.
        /// </summary>
        private Rect scrollRangeRect;
        /// <summary>
        /// Grid positions are scaled by spacingX and spacingY, so PosX 2, PosY 1 lands at (680,
        /// -150); the negative Y spacing places higher rows lower on screen. iconSizeX moves line
        /// ends from icon centres to their edges.
        /// </summary>
        private float iconSizeX = 130f;
        private float spacingX = 340f;
        private float spacingY = -150f;
        /// <summary>4:3側マージンX起点値</summary>
        private float minAspectMarginX = -255f;
        /// <summary>16:9側マージンX起点値</summary>
        private float maxAspectMarginX = -395f;
        /// <summary>4:3側マージンY起点値</summary>
        private float minAspectMarginY = -120f;
        /// <summary>16:9側マージンY起点値</summary>
        private float maxAspectMarginY = -200f;

        /// <summary>カメラサイズ計算</summary>
        private float cameraSize = 375f;
        /// <summary>対象の最大アスペクト比</summary>
        private float maxAspect = 16f / 9f;
        /// <summary>対象の最小アスペクト比</summary>
        private float minAspect = 4f / 3f;
        /// <summary>カメラのY方向Rect設定が4:3表示の数値（カメラサイズ調整用）</summary>
        private float minAspectCameraRect = 0.215f;
        /// <summary>カメラのY方向Rect設定が16:9表示の数値（カメラサイズ調整用）</summary>
        private float maxAspectCameraRect = 0.12f;
        /// <summary>
        /// Extra fraction removed from the viewport height on top of the symmetric top and bottom
        /// inset.
        /// </summary>
        private float topDiffHeight = 0.005f;
        /// <summary>カメラ移動速度</summary>
        private Vector2 cameraMoveVelocity = default(Vector2);
        /// <summary>減速係数</summary>
        private float cameraReduceRate = 3f;

        /// <summary>選択されている国</summary>
        private TreeCountryModel selectedCountryModel;
        /// <summary>選択されているパーツ</summary>
        private TreePartsModel selectedPartsModel;
        /// <summary>生成されたパーツに紐づくシップIcon</summary>
        private List<TreeShipIcon> createdIconList = new List<TreeShipIcon>();
        /// <summary>生成されたパーツを繋ぐ作ったライン</summary>
        private List<UnityEngine.UI.TreeLine> createdLineList = new List<UnityEngine.UI.TreeLine>();
        /// <summary>生成されたパーツを紐付けするジョインによるライン</summary>
        private List<Image> createdJoinList = new List<Image>();
        /// <summary>解放されたパーツに紐づくシップIcon</summary>
        private List<TreeShipIcon> openedShipIconList = new List<TreeShipIcon>();
        /// <summary>クリアパーツに紐づくシップアイコン</summary>
        private TreeShipIcon clearShipIcon;
        /// <summary>カメラのキャッシュ</summary>
        private Dictionary<int, Vector3> cachedCameraPos = new Dictionary<int, Vector3>();
        /// <summary>Joint紐付けパーツアニメーション用リスト</summary>
        private Dictionary<int, List<TreeShipIcon>> animationLinkList;

        /// <summary>
        /// Sets the viewport before any country is shown; the camera bounds stay unset until icons
        /// exist.
        /// </summary>
        private void Awake()
        {
            shipIconBase.SetParentObj(iconTarget);
            CalcAspectRate((float)Screen.width / Screen.height);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="selectStageEvent"></param>
        /// <returns></returns>
        public void OnInitialize(SelectStageDelegate selectStageEvent)
        {
            //画面の回転などにより、ゲーム内のアスペクト比が変化したら演出、レイアウトを修正
            this
                .ObserveEveryValueChanged(_ => (float)Screen.width / Screen.height)
                .Subscribe(aspect =>
                {
                    //ツリーのレイアウトをアスペクト比によって変更
                    CalcAspectRate(aspect);
                });

            //カメラの座標補正は必ずフレームの一番最後で行う
            this
                .LateUpdateAsObservable()
                .Subscribe(_ =>
                {
                    //範囲外の場合は補正
                    Vector3 treeCameraVector3 = treeCamera.transform.localPosition;
                    // Rect x and y are the minimum corner, so each axis is held between x and x +
                    // width.
                    treeCameraVector3.x = Mathf.Clamp(treeCameraVector3.x, cameraMovableRect.x, cameraMovableRect.x + cameraMovableRect.width);
                    treeCameraVector3.y = Mathf.Clamp(treeCameraVector3.y, cameraMovableRect.y, cameraMovableRect.y + cameraMovableRect.height);
                    treeCamera.transform.localPosition = treeCameraVector3;
                    //カメラポジションを現在の国マスタのIDでキャッシュ
                    cachedCameraPos[this.selectedCountryModel.Id] = treeCameraVector3;
                    //スクロールバー位置設定
                    verticalScrollBar.size = scrollRangeRect.height / (cameraMovableRect.height + scrollRangeRect.height);
                    // A zero-height movable range leaves the value at zero when the tree fits the
                    // view.
                    verticalScrollBar.value = 0f < cameraMovableRect.height ? (treeCameraVector3.y - cameraMovableRect.y) / cameraMovableRect.height : 0f;
                    // Handle size is visible pixels over movable range plus visible pixels: with a
                    // 600-pixel view and a 400-unit range it is 0.6.
                    horizontalScrollBar.size = scrollRangeRect.width / (cameraMovableRect.width + scrollRangeRect.width);
                    horizontalScrollBar.value = 0f < cameraMovableRect.width ? (treeCameraVector3.x - cameraMovableRect.x) / cameraMovableRect.width : 0f;
                });

            //ハンドルエリア内ならハンドルタッチ判定を開始
            this
                .UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0) && scrollRangeRect.Contains(Input.mousePosition) && !PopupWindowManager.IsOpened)
                .Subscribe(_ => OnPressTouchTarget());

            //タッチしていない状態で方向ベクトルが進行方向の速度より上の場合、
            this
                .UpdateAsObservable()
                .Where(_ => !VELBEVEX.InputManager.IsSingleTap && 0.01f < cameraMoveVelocity.magnitude)
                .Subscribe(_ =>
                {
                    // Inertia adds the velocity each frame, then scales it by 1 - 3 × deltaTime
                    // (about 0.95 at 60 fps) until its length drops to 0.01 or less or a touch
                    // resumes.
                    Vector3 cameraPos = this.treeCamera.transform.localPosition;
                    cameraPos += new Vector3(cameraMoveVelocity.x, cameraMoveVelocity.y);
                    this.treeCamera.transform.localPosition = cameraPos;
                    cameraMoveVelocity *= 1f - (cameraReduceRate * Time.deltaTime);
                });

            // Country changes drive all rebuilding; AddTo ties this subscription to the
            // component's lifetime.
            SingletonClass<TreeModel>.Instance.OnChangedModelAsObservable
                .Subscribe(model => OnChangeCountry(model, selectStageEvent))
                .AddTo(this);
        }

        /// <summary>
        /// トランジション終了時にイベント開始
        /// </summary>
        public void OnTransitionAnimeCompleted()
        {
            // The clear animation starts only after any release message has finished, and only
            // when a cleared icon was found in the last rebuild.
            GetShipMessageAnimation(() =>
            {
                if (null == clearShipIcon)
                {
                    return;
                }

                // Input stays blocked until the clear animation calls back.
                UIManager.ForceBlock(true);
                clearShipIcon.PlayClear(() =>
                {
                    UIManager.ForceBlock(false);
                    if (clearShipIcon.ShipModel != null)
                    {
                        // With a ship model, the reward popup's close starts the line growth, and
                        // the icon release animation follows the line; without one, the icons
                        // animate at once.
                        TreeRewardPopupPresenter.Show(treeRewardPopupPrefab, clearShipIcon.ShipModel, () => LineReleaseAnime(() => TreeIconReleaseAnime()));
                    }
                    else
                    {
                        TreeIconReleaseAnime();
                    }
                });
                // Runs as soon as PlayClear starts, not when it ends.
                SingletonClass<TreeModel>.Instance.ReleaseCompletedModel();
            });
        }

        /// <summary>
        /// Shows the release message for the opened rarity when the tree model reports a release,
        /// and calls onComplete when the message animation ends; otherwise it calls onComplete at
        /// once.
        /// </summary>
        private void GetShipMessageAnimation(Action onComplete)
        {
            if (SingletonClass<TreeModel>.Instance.IsReleased)
            {
                UIManager.ForceBlock(true);
                messageView.gameObject.SetActive(true);
                messageView.SetTreeMessage(SingletonClass<TreeModel>.Instance.OpenedRarity);
                messageView.Anime.EndAsObservable().Subscribe(_ =>
                {
                    UIManager.ForceBlock(false);
                    messageView.gameObject.SetActive(false);
                    onComplete();
                });
            }
            else
            {
                onComplete();
            }
        }

        /// <summary>
        /// Each icon animates at once; a shared counter opens the release popup, listing the ship
        /// model of every opened icon, when the last animation reports back.
        /// </summary>
        private void TreeIconReleaseAnime()
        {
            if (openedShipIconList.Count > 0)
            {
                int openedShipCount = 0;
                UIManager.ForceBlock(true);
                foreach (TreeShipIcon icon in openedShipIconList)
                {
                    icon.PlayRelease(() =>
                    {
                        openedShipCount++;
                        if (openedShipCount == openedShipIconList.Count)
                        {
                            UIManager.ForceBlock(false);
                            TreeReleasePopupPresenter.Show(treeReleasePopupPrefab, openedShipIconList.Select(shipIcon => shipIcon.ShipModel).ToArray());
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Only the first opened icon receives onComplete, so the chain continues when that icon's
        /// line finishes growing.
        /// </summary>
        private void LineReleaseAnime(Action onComplete)
        {
            if (openedShipIconList.Count > 0)
            {
                int showCount = 0;
                foreach (TreeShipIcon icon in openedShipIconList)
                {
                    if (showCount == 0)
                    {
                        IconLineAnimation(icon, animationLinkList, onComplete);
                    }
                    else
                    {
                        IconLineAnimation(icon, animationLinkList);
                    }
                    showCount++;
                }
                // The cleared icon is never in openedShipIconList, so for it IconLineAnimation can
                // only add the join toward its opened successors.
                IconLineAnimation(clearShipIcon, animationLinkList);
            }
            else
            {
                onComplete();
            }
        }

        /// <summary>
        /// Rebuilds the whole tree for countryModel; the links and states computed here are read
        /// later by the animation methods.
        /// </summary>
        private void OnChangeCountry(TreeCountryModel countryModel, SelectStageDelegate selectStageEvent)
        {
            selectedCountryModel = countryModel;
            //生成された紐付きIcon、Lineを削除
            foreach (TreeShipIcon iconObj in createdIconList)
            {
                // Icons go back through Release, while lines and joins are destroyed outright; all
                // three lists are then emptied so no stale reference reaches the bounds or link
                // lookups.
                iconObj.Release();
            }
            foreach (UnityEngine.UI.TreeLine line in createdLineList)
            {
            	GameObject.Destroy(line.gameObject);
            }
            foreach (Image join in createdJoinList)
            {
			GameObject.Destroy(join.gameObject);
            }

            createdIconList.Clear();
            createdLineList.Clear();
            createdJoinList.Clear();
            clearShipIcon = null;

            openedShipIconList.Clear();
            //パーツリスト生成
            selectedPartsModel = selectedCountryModel.GetPartsModel();
            Dictionary<int, List<TreeShipIcon>> linkList = new Dictionary<int, List<TreeShipIcon>>();

            // The cleared part is found by matching grid position with the tree model's completed
            // model, not by Id.
            TreePartsModel clearPartsModel = (SingletonClass<TreeModel>.Instance.CompleteModel != null) ?
                                              selectedCountryModel.PartsList.FirstOrDefault(l =>
                                                                                            SingletonClass<TreeModel>.Instance.CompleteModel.PosX == l.PosX
                                                                                            && SingletonClass<TreeModel>.Instance.CompleteModel.PosY == l.PosY) : null;

            // Sorting by rarity fixes creation order, and so the order of createdIconList and
            // openedShipIconList and which opened icon's line drives LineReleaseAnime.
            IOrderedEnumerable<TreePartsModel> partsList = selectedCountryModel.PartsList.OrderBy(l => l.ShipMaster.Rarity);

            foreach (TreePartsModel parts in partsList)
            {
                // A new icon for every part.
                TreeShipIcon iconObj = shipIconBase.GetPrefab(iconTarget);//必ず毎回newする

                iconObj.transform.localPosition = new Vector3(parts.PosX * spacingX, parts.PosY * spacingY, 0f);
                //解放状態を考慮し、アイコン背景を選択
                if (clearPartsModel != null)
                {
                    // The cleared part is flagged as cleared; a part whose predecessor is the
                    // cleared part and which is still NotCleared is flagged as newly opened and
                    // collected for the release animations.
                    if (clearPartsModel.Id == parts.Id)
                    {
                        //クリアしたアイコンを登録
                        iconObj.SetData(parts, true, false);
                        clearShipIcon = iconObj;
                    }
                    else if (clearPartsModel.Id == parts.PreviousId && parts.State == TreeState.NotCleared)
                    {
                        //解放したアイコンを登録
                        iconObj.SetData(parts, false, true);
                        openedShipIconList.Add(iconObj);//解放したアイコン
                    }
                    else
                    {
                        iconObj.SetData(parts);
                    }
                }
                else
                {
                    iconObj.SetData(parts);
                }
                //今選択されているパーツと一致した場合選択状態にする
                iconObj.IsFocus = parts.Id == selectedPartsModel.Id;

                // A tap on any icon goes to OnSelectShipIcon with the stage callback passed to
                // OnInitialize.
                iconObj.OnSelectAsObservable
                    .Subscribe(i => OnSelectShipIcon(i, selectStageEvent));

                createdIconList.Add(iconObj);

                //繋がるリストを生成
                if (0 < parts.PreviousId)
                {
                    // linkList maps each predecessor Id to its successor icons; parts with
                    // PreviousId of zero or less are roots and have no entry.
                    if (!linkList.ContainsKey(parts.PreviousId))
                    {
                        linkList.Add(parts.PreviousId, new List<TreeShipIcon>());
                    }

                    linkList[parts.PreviousId].Add(iconObj);
                }
            }

            // On the first display with newly opened parts, selection moves to the tree model's
            // TempPartsModelId and focus is reapplied to match.
            if (isInit && 0 < openedShipIconList.Count)
            {
                selectedCountryModel.SelectPartsId(SingletonClass<TreeModel>.Instance.TempPartsModelId);
                selectedPartsModel = selectedCountryModel.GetPartsModel();

                foreach (TreeShipIcon iconObj in createdIconList)
                {
                    iconObj.IsFocus = iconObj.PartsModel.Id == selectedPartsModel.Id;
                }
            }

            // Kept for IconLineAnimation, which runs after this method has returned.
            this.animationLinkList = linkList;

            //シップ２Dスプライト読み込み
            foreach (TreeShipIcon iconObj in createdIconList)
            {
                // Sprites load asynchronously; each callback draws that icon's incoming line and
                // any join.
                LoadIconSprite(iconObj, linkList);
            }

            // Recomputed now that icons exist, so the camera bounds cover this country's tree.
            CalcAspectRate((float)Screen.width / Screen.height);

            //カメラ位置調整
            if (!cachedCameraPos.ContainsKey(selectedCountryModel.Id))
            {
                // A country seen for the first time centres the camera on the selected icon at z
                // -10 and caches that spot; a revisit restores the last clamped position.
                TreeShipIcon selectedIcon = createdIconList.FirstOrDefault(l => l.PartsModel.Id == selectedPartsModel.Id);
                treeCamera.transform.localPosition = new Vector3(selectedIcon.transform.localPosition.x, selectedIcon.transform.localPosition.y, -10f);
                cachedCameraPos.Add(selectedCountryModel.Id, treeCamera.transform.localPosition);
            }
            else
            {
                treeCamera.transform.localPosition = cachedCameraPos[selectedCountryModel.Id];
            }

            // Clears leftover inertia so it does not carry into the new tree.
            cameraMoveVelocity = Vector2.zero;
            //一度表示したことを記憶
            isInit = false;

        }

        /// <summary>
        /// After the sprite arrives, draws the line from the predecessor and, for a part with two
        /// or more successors, a join marker.
        /// </summary>
        private void LoadIconSprite(TreeShipIcon icon, Dictionary<int, List<TreeShipIcon>> linkList)
        {
            int partsId = icon.PartsModel.Id;
            icon.ShipModel.LoadIconMiddle(gameObject, sp =>
            {
                icon.SetIconSprite(sp);
                if (0 < icon.PartsModel.PreviousId)
                {
                    //読み込み完了した時点でラインの生成が可能となる
                    bool isIconReleased = openedShipIconList.Any(l => l.PartsModel.Id == icon.PartsModel.Id)
                                          && icon.PartsModel.PreviousId == selectedPartsModel.Id && selectedPartsModel.State == TreeState.Cleared;
                    // The predecessor is looked up by Id among this rebuild's icons; if none is
                    // found, no line is drawn.
                    TreeShipIcon souce = createdIconList
                                         .FirstOrDefault(l => l.PartsModel.Id == icon.PartsModel.PreviousId);
                    if (null != souce)
                    {
                        // The line runs from 130 units right of the predecessor's centre to 130
                        // units left of this icon's centre.
                        Vector3 prevPos = souce.transform.localPosition + (Vector3.right * iconSizeX);
                        Vector3 nextPos = icon.transform.localPosition + (Vector3.left * iconSizeX);
                        UnityEngine.UI.TreeLine line = Instantiate(lineBase, lineTarget, false);
                        // A newly opened icon gets an unlit line here; IconLineAnimation later
                        // lays a lit, growing one over it.
                        if (isIconReleased)
                        {
                            line.SetPosition(prevPos, nextPos, false);
                        }
                        else
                        {
                            // Otherwise the line is lit when the predecessor is cleared.
                            line.SetPosition(prevPos, nextPos, souce.PartsModel.State == TreeState.Cleared);
                        }

                        createdLineList.Add(line);

                        // Fades the line in over 0.2 seconds and leaves it fully white when done
                        // or disabled.
                        this.CountupAsObservable(0.2f)
                            .TakeUntilDisable(line.gameObject)
                            .Subscribe(rate => line.color = new Color(1f, 1f, 1f, rate), () => line.color = Color.white);
                    }
                }

                // The join sits halfway between this icon and its successor on the same row;
                // without a same-row successor none is drawn.
                if (linkList.ContainsKey(partsId) && 2 <= linkList[partsId].Count)
                {
                    bool isLeftJoinersReleased = openedShipIconList.Any(l => l.PartsModel.PreviousId == icon.PartsModel.Id);
                    List<TreeShipIcon> list = linkList[partsId];//一度変数に挿して見やすくする
                    TreeShipIcon dest = list.FirstOrDefault(l => l.PartsModel.PosY == icon.PartsModel.PosY);
                    if (null != dest)
                    {

                        Image joint = Instantiate(joinBase, joinTarget, false);
                        joint.transform.localPosition = Vector3.Lerp(icon.transform.localPosition, dest.transform.localPosition, 0.5f);
                        // Lit only when this part is cleared and none of its successors was just
                        // opened; those joins are drawn lit and animated by IconLineAnimation.
                        joint.sprite = icon.PartsModel.State == TreeState.Cleared && !isLeftJoinersReleased ? joinOnSprite : joinOffSprite;

                        createdJoinList.Add(joint);

                        UnityEngine.UI.TreeJoin uvAnime = joint.gameObject.GetComponentInChildren<UnityEngine.UI.TreeJoin>();
                        if (null != uvAnime)
                        {
                            uvAnime.gameObject.SetActive(icon.PartsModel.State == TreeState.Cleared && !isLeftJoinersReleased);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// どのシップアイコンを押して次の画面に行くか
        /// </summary>
        private void OnSelectShipIcon(TreeShipIcon selectedIcon, SelectStageDelegate selectStageEvent)
        {
            //選択解除
            if (selectedCountryModel.SelectedPartsModel.Id != selectedIcon.PartsModel.Id)
            {
                // A first tap moves focus and selection to the icon; a tap on the already selected
                // icon calls selectStageEvent.
                foreach (TreeShipIcon iconObj in createdIconList)
                {
                    iconObj.IsFocus = iconObj.PartsModel.Id == selectedIcon.PartsModel.Id;
                }

                selectedCountryModel.SelectPartsId(selectedIcon.PartsModel.Id);
            }
            else
            {
                selectStageEvent();
            }
        }

        /// <summary>
        /// 現時点の縦横比に応じた各パンシングエフェクトを実行する座標の計算
        /// </summary>
        private void CalcAspectRate(float aspect)
        {
            // Aspect is capped at 16:9 and mapped to a 0–1 rate. At 4:3 the rate is 0: inset
            // 0.215, viewport height 0.565, orthographic size about 211.9. At 16:9 the rate is 1:
            // inset 0.12, height 0.755, size about 283.1. Narrower screens give a negative rate
            // and extrapolate.
            aspect = Mathf.Min(aspect, DefaultAspect);
            float calcRate = (aspect - minAspect) / (maxAspect - minAspect);
            float targetRectY = minAspectCameraRect - ((minAspectCameraRect - maxAspectCameraRect) * calcRate);
            treeCamera.rect = new Rect(0f, targetRectY, 1f, 1f - (targetRectY * 2) - topDiffHeight);
            // Converted to screen pixels with a bottom-left origin, the same space as
            // Input.mousePosition.
            scrollRangeRect = new Rect(treeCamera.rect.x * Screen.width, treeCamera.rect.y * Screen.height,
                                     treeCamera.rect.width * Screen.width, treeCamera.rect.height * Screen.height);
            treeCamera.orthographicSize = cameraSize * treeCamera.rect.height;

            if (0 < createdIconList.Count)
            {
                float xMinPosition = createdIconList.Min(l => l.transform.localPosition.x);
                float xMaxPosition = createdIconList.Max(l => l.transform.localPosition.x);
                float yMinPosition = createdIconList.Min(l => l.transform.localPosition.y);
                float yMaxPosition = createdIconList.Max(l => l.transform.localPosition.y);
                // The margins are negative, so the bounds shrink. At 16:9 icons spanning x 0 to
                // 1360 give a range starting at 395 with width 570; a span under 790 gives width 0
                // and pins the camera on that axis.
                float calcMarginX = minAspectMarginX - ((minAspectMarginX - maxAspectMarginX) * calcRate);
                float calcMarginY = minAspectMarginY - ((minAspectMarginY - maxAspectMarginY) * calcRate);
                cameraMovableRect = new Rect(xMinPosition - calcMarginX, yMinPosition - calcMarginY,
                                                 Mathf.Max(0f, xMaxPosition - xMinPosition + (calcMarginX * 2)), Mathf.Max(0f, yMaxPosition - yMinPosition + (calcMarginY * 2)));
            }
        }

        /// <summary>
        /// Fades the tree canvas from 1 to 0 over 0.25 seconds, forces alpha to 0 at the end, then
        /// calls onComplete if one is given.
        /// </summary>
        public void FadeOut(Action onComplete)
        {
            this.NumberCountAsObservable(1f, 0f, 0.25f)
            .Subscribe(rate => treeCanvasGroup.alpha = rate, () =>
            {
                treeCanvasGroup.alpha = 0f;
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }

        /// <summary>
        /// Frees what shipIconBase loaded.
        /// </summary>
        public void OnRelease()
        {
            shipIconBase.UnloadAll();
        }

        /// <summary>
        /// Draws new, animated lines and joins over the ones from LoadIconSprite. The part states
        /// are already known, so no sprite load is needed.
        /// </summary>
        private void IconLineAnimation(TreeShipIcon icon, Dictionary<int, List<TreeShipIcon>> linkList, Action onComplete = null)
        {
            int partsId = icon.PartsModel.Id;
            //管理クラスで状態を確認してるので、ファイル読み込みせずとも処理可能
            if (0 < icon.PartsModel.PreviousId)
            {
                //読み込み完了した時点でラインの生成が可能となる
                bool isIconReleasedNow = openedShipIconList.Any(l => l.PartsModel.Id == icon.PartsModel.Id)
                                         && icon.PartsModel.PreviousId == selectedPartsModel.Id && selectedPartsModel.State == TreeState.Cleared;
                // A source is found only for an icon that has just opened and whose predecessor is
                // the selected, cleared part.
                TreeShipIcon souce = createdIconList.FirstOrDefault(l => l.PartsModel.Id == icon.PartsModel.PreviousId && isIconReleasedNow);

                if (null != souce)
                {
                    Vector3 prevPos = souce.transform.localPosition + (Vector3.right * iconSizeX);
                    Vector3 nextPos = icon.transform.localPosition + (Vector3.left * iconSizeX);
                    UnityEngine.UI.TreeLine completeline = Instantiate(lineBase, lineTarget, false);
                    completeline.name = "completeLine";
                    completeline.SetPosition(prevPos, nextPos, true);
                    // Starts at zero length and grows to full length over one second; onComplete
                    // runs when the growth finishes.
                    completeline.SetLength(0f);
                    completeline.color = Color.white;
                    createdLineList.Add(completeline);

                    this.CountupAsObservable(1f)
                        .TakeUntilDisable(completeline.gameObject)
                        .Subscribe(rate => completeline.SetLength(rate), () =>
                        {
                            completeline.SetLength(1f);
                            if (onComplete != null)
                            {
                                onComplete();
                            }
                        });
                }
            }

            if (linkList.ContainsKey(partsId) && 2 <= linkList[partsId].Count)
            {
                bool isLeftJoinersReleased = openedShipIconList.Any(l => l.PartsModel.PreviousId == icon.PartsModel.Id);
                List<TreeShipIcon> list = linkList[partsId];//一度変数に挿して見やすくする
                TreeShipIcon dest = list.FirstOrDefault(l => l.PartsModel.PosY == icon.PartsModel.PosY);
                // Drawn only when a same-row successor exists and at least one successor of this
                // icon was just opened; it fades in over one second.
                if (null != dest && isLeftJoinersReleased)
                {

                    Image completejoint = Instantiate(joinBase, joinTarget, false);
                    completejoint.name = "completeJoint";
                    completejoint.transform.localPosition = Vector3.Lerp(icon.transform.localPosition, dest.transform.localPosition, 0.5f);
                    completejoint.sprite = joinOnSprite;
                    createdJoinList.Add(completejoint);

                    UnityEngine.UI.TreeJoin uvAnime = completejoint.gameObject.GetComponentInChildren<UnityEngine.UI.TreeJoin>();
                    if (null != uvAnime)
                    {
                        uvAnime.gameObject.SetActive(true);
                        this.CountupAsObservable(1f)
                            .TakeUntilDisable(uvAnime.gameObject)
                            .Subscribe(rate =>
                            {
                                uvAnime.color = new Color(1f, 1f, 1f, rate);
                                completejoint.color = new Color(1f, 1f, 1f, rate);
                            }, () =>
                            {
                                uvAnime.color = Color.white;
                                completejoint.color = Color.white;
                            });
                    }
                }
            }
        }

        /// <summary>
        /// On a press, inertia stops and a per-frame drag runs while a single tap holds, moving the
        /// camera by the pointer's pixel change.
        /// </summary>
        public void OnPressTouchTarget()
        {
            cameraMoveVelocity = Vector2.zero;
            Vector3 previousTouchPos = Input.mousePosition;
            this
                .UpdateAsObservable()
                .TakeWhile(_ => VELBEVEX.InputManager.IsSingleTap)
                .Subscribe(_ =>
                {
                    Vector3 touchMove = Input.mousePosition - previousTouchPos;
                    previousTouchPos = Input.mousePosition;
                    float sqrX = Mathf.Abs(touchMove.x);
                    float sqrY = Mathf.Abs(touchMove.y);

                    // Axis lock: if one axis moves more than three times the other, the smaller
                    // one is dropped, so a move of (2, 9) becomes (0, 9).
                    if ((sqrX * 3) < sqrY)
                    {
                        touchMove.x = 0f;
                    }
                    else if ((sqrY * 3) < sqrX)
                    {
                        touchMove.y = 0f;
                    }
                    Vector3 cameraPos = this.treeCamera.transform.localPosition;
                    // The camera moves against the finger, so the content follows it.
                    cameraPos += new Vector3(-touchMove.x, -touchMove.y, 0f);
                    this.treeCamera.transform.localPosition = cameraPos;
                    // The last frame's movement becomes the inertia velocity after release.
                    this.cameraMoveVelocity = -touchMove;
                });
        }
    }
}
