/*
 * Draws the gacha pickup carousel: page dots copied from the first child of pageArea, the ship's
 * rarity stars, category, name, skills and flag, and two RawImages showing ships rendered into a
 * pair of render textures. After each load the two textures swap roles: the one just filled
 * becomes Prev and the other is free for the next ship. OnInitialize must run before
 * InitShipRender or SetRenderTextureImageId, because it supplies the simulator and the textures.
 * OnDestroy releases both textures.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{


    public class GachaItemInfoView : MonoBehaviour
    {
        [SerializeField]
        private Button toRightButton;
        [SerializeField]
        private Button toLeftButton;
        [SerializeField]
        private RawImage iconRight;
        [SerializeField]
        private RawImage iconLeft;
        [SerializeField]
        private Transform pageArea;
        [SerializeField]
        private GraphicCast swipeArea;

        [Header("アニメーター")]
        [SerializeField]
        private Animator shipAnime;

        [Header("ステータス")]
        [SerializeField]
        private Image nationFlag;
        [SerializeField]
        private Image[] stars;
        [SerializeField]
        private Sprite starSprite;
        [SerializeField]
        private Sprite blankSprite;
        [SerializeField]
        private Image shipCategory;
        [SerializeField]
        private Text shipName;
        [SerializeField]
        private Text flagshipSkill;
        [SerializeField]
        private Text[] skills;
        [SerializeField]
        private DesignNumber capability;

        [SerializeField]
        private Sprite[] nationFlags;

        [SerializeField]
        private RenderTexture prevTexture;
        [SerializeField]
        private RenderTexture nextTexture;

        //現在使われているRenderTexture
        bool bRenderTextureSwitch = false;
        RenderTexture renderTexturePrev;
        RenderTexture renderTextureNext;

        //ガチャのUI用インスタンス
        //これを呼ぶ参照をPresenterクラスから始める
        ShipModelSimulator shipModelSimulator;
        public Button ToRightButton
        {
            get { return this.toRightButton; }
        }

        public Button ToLeftButton
        {
            get { return this.toLeftButton; }
        }

        public RawImage IconRight
        {
            get { return this.iconRight; }
        }

        public RawImage IconLeft
        {
            get { return this.iconLeft; }
        }

        public GraphicCast SwipeArea
        {
            get { return this.swipeArea; }
        }

        public Animator ShipAnime
        {
            get { return this.shipAnime; }
        }

        public void OnAwake()
        {
            //最初は非表示
            this.IconRight.gameObject.SetActive(false);
            this.IconLeft.gameObject.SetActive(false);
        }

        public void OnInitialize(ShipModelSimulator shipModelSimulator)
        {
            // Only the first call stores the simulator and textures. Later calls keep those first
            // values, because renderTextureNext is already set.
            if (this.renderTextureNext == null)
            {
                this.shipModelSimulator = shipModelSimulator;
                this.renderTexturePrev = prevTexture;
                this.renderTextureNext = nextTexture;
            }
        }

        /// <summary>
        /// ページアイコンを作る
        /// </summary>
        public void CreatePageIcon(int page)
        {
            //初期の1枚目以外をDestoryする
            for (int i = 1; i < this.pageArea.childCount; i++)
            {
                // Child 0 is kept as the template for the copies below, so pageArea must have at
                // least one child.
                Destroy(this.pageArea.GetChild(i).gameObject);
            }
            //1枚目をコピー
            Transform target = pageArea.GetChild(0);
            // Adds page - 1 copies of child 0; for example, 4 pages add 3 copies, and 0 or 1 pages
            // add none.
            for (int i = 1; i < page; i++)
            {
                Instantiate(target, pageArea, false);
            }
            //countはpageMaxが入ってくるので、最初の1枚を除いてcount-1回繰り返す
        }

        /// <summary>
        /// ページ設定
        /// </summary>
        /// <param name="page">ページ</param>
        public void SetPage(int page)
        {
            for (int i = 0; i < this.pageArea.childCount; i++)
            {
                Transform target = pageArea.GetChild(i);
                // Each dot's first child holds the highlight image, enabled only for the current
                // page index.
                Image childImage = target.GetChild(0).GetComponent<Image>();
                childImage.enabled = (i == page);
            }
        }

        /// <summary>
        /// 艦船ステータスを設定
        /// </summary>
        /// <param name="model">艦船モデル</param>
        public void SetShipStatus(ShipModel ship, GachaShipMasterModel master)
        {
            for (int i = 0; i < this.stars.Length; i++)
            {
                Image star = stars[i];
                // Stars beyond MaxRarity are hidden, and the shown ones are filled up to Rarity.
                // For example, MaxRarity 5 with Rarity 3 shows five stars: three filled and two
                // blank.
                star.gameObject.SetActive(i < master.MaxRarity);
                star.sprite = i < master.Rarity ? this.starSprite : this.blankSprite;
            }
            this.capability.SetNo(master.MaxRarityParam.MaxCapability);
            this.shipCategory.sprite = ship.CategoryIconMiddle;
            this.shipName.text = master.Name;

            this.flagshipSkill.text = GetSkillText(master.MaxRarityParam.FlagshipSkill);

            for (int i = 0; i < this.skills.Length; i++)
            {
                // Visibility follows the length of the master's SkillList, while the text comes
                // from MaxRarityParam.SkillList at the same index.
                bool isActive = (i < master.SkillList.Length);
                this.skills[i].gameObject.SetActive(isActive);
                if (isActive == true)
                    this.skills[i].text = GetSkillText(master.MaxRarityParam.SkillList[i]);
            }

            // A CountryId with no matching flag sprite returns early and leaves the previous flag
            // in place.
            if (this.nationFlags.Length <= ship.CountryId) return;


            this.nationFlag.sprite = this.nationFlags[ship.CountryId];
        }

        /// <summary>
        /// スキルの表示テキストを取得
        /// </summary>
        /// <param name="model">スキルモデル</param>
        /// <returns></returns>
        private string GetSkillText(SkillModel model)
        {
            return model.Name;
        }

        /// <summary>
        /// 艦船のRenderTexture初期化
        /// </summary>
        /// <param name="imageId"></param>
        public void InitShipRender(int imageId)
        {
            //imageIdを艦船オブジェクトに指定してからRenderTexture設定
            if (this.bRenderTextureSwitch)
                this.SwitchTexture();

            // The swap above restores the serialized order after an odd number of turns, so the
            // first ship always renders into the texture that started as prevTexture. The arrow
            // icons appear only once that load completes.
            this.shipModelSimulator.Load(
                imageId,
                renderTexturePrev,
                () =>
                {
                    this.IconRight.gameObject.SetActive(true);
                    this.IconLeft.gameObject.SetActive(true);
                });

            this.shipAnime.Play("Idle");

            //比較用に既に提示している部分を画面にセットしておく
            this.iconLeft.texture = renderTextureNext;
            // The right icon shows the freshly loaded texture; the left holds the other texture,
            // which the next turn overwrites.
            this.iconRight.texture = renderTexturePrev;
        }

        /// <summary>
        /// RenderTextureをSwitchして指定のGachaShipModelをセット
        /// </summary>
        /// <param name="image"></param>
        /// <param name="imageId"></param>
        public void SetRenderTextureImageId(int imageId, bool bToRight, System.Action onLoadCompleted)
        {
            // The new ship always renders into renderTextureNext. On completion the icons are
            // assigned by direction, then the roles swap so that texture becomes Prev. For
            // example, a turn with bToRight puts the new ship on the left icon and the current one
            // on the right before the animation plays.
            this.shipModelSimulator.Load(imageId, this.renderTextureNext,
                () =>
                {
                    if (bToRight)
                    {
                        this.iconLeft.texture = this.renderTextureNext;
                        this.iconRight.texture = this.renderTexturePrev;
                    }
                    else
                    {
                        this.iconLeft.texture = this.renderTexturePrev;
                        this.iconRight.texture = this.renderTextureNext;
                    }

                    // The swap happens before onLoadCompleted, so the caller already sees the new
                    // ship as renderTexturePrev.
                    this.SwitchTexture();
                    onLoadCompleted();
                });
        }

        /// <summary>
        /// Texture切り替え
        /// </summary>
        private void SwitchTexture()
        {
            RenderTexture temp = this.renderTexturePrev;
            this.renderTexturePrev = this.renderTextureNext;
            this.renderTextureNext = temp;
            this.bRenderTextureSwitch = !this.bRenderTextureSwitch;
        }

        /// <summary>
        /// Destroy時の開放
        /// </summary>
        public void OnDestroy()
        {
            // Checking only Next is enough, because OnInitialize sets both textures together.
            if(renderTextureNext != null)
            {
                renderTextureNext.Release();
                renderTextureNext = null;

                renderTexturePrev.Release();
                renderTexturePrev = null;
            }
        }
    }
}
