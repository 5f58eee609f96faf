/*
 * Builds one ranking row and its view, plus the model the rows are made from. SetData fills the
 * texts, picks a rank marker by place, loads the user icon asynchronously and creates a flagship
 * icon. SetSelfImage flags the player's row, and OnDestroy removes everything under the marker and
 * ship containers. RankingModel copies one entry from either the live or the previous ranking
 * response.
 */
using VELBEVEX;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class RankingButton : ScrollItemBase
    {
        [SerializeField] private RankingButtonView view;

        [SerializeField] private RankingSymbolPresenter symbolPrefab;
        private RankingSymbolPresenter symbol;

        [SerializeField] private DesignNumber numberPrefab;

        [SerializeField] private ShipIconMini shipPrefab;

        [SerializeField] private RectTransform rect;
        public RectTransform Rect { get { return rect; } }

        /// <summary>
        /// Set only by SetSelfImage; the ranking presenter searches rows by this flag to find where
        /// to scroll.
        /// </summary>
        private bool isPlayer;
        public bool IsPlayer { get { return isPlayer; } }

        public void SetData(RankingModel model)
        {
            var no = model.Ranking;
            view.SetView(no);

            // Places up to 10 get an animated symbol and 11 to 20 a number graphic. Lower places
            // get only the order text, which SetView leaves on above 20. For example, 7 gets a
            // symbol, 15 a number, and 35 shows the text with its unit.
            if (no <= 10)
            {
                CreateSymbol(no);
            }
            else if (10 < no && no <= 20)
            {
                CreateNumber(no);
            }

            view.SetAccountName(model.UserInfo.Name);
            view.SetOrder(no);

            view.SetLevel(model.UserInfo.Level);
            view.SetRankingPt(model.RankingPoint);

            // FadeInIcon is started first, and then the sprite is assigned inside the callback
            // that receives the loaded sprite.
            model.UserInfo.LoadIcon(gameObject, (sp) =>
            {
                IconUtility.FadeInIcon(view.UserIcon);
                view.UserIcon.sprite = sp;
            });
            CreateShip(model);
        }

        private void CreateSymbol(int no)
        {
            symbol = Instantiate(symbolPrefab, view.SymbolBase, false);
            symbol.Init(no);
        }

        /// <summary>
        /// Only rows that created a rank symbol animate; number graphics and plain rows do nothing.
        /// </summary>
        public void PlayAnimation()
        {
            if (symbol != null)
            {
                symbol.Play();
            }
        }

        private void CreateNumber(int no)
        {
            var icon = Instantiate(numberPrefab, view.SymbolBase, false);
            icon.SetNo(no);
        }

        private void CreateShip(RankingModel model)
        {
            var icon = Instantiate(shipPrefab, view.ShipBase, false);
            icon.Init(model.UserInfo.Flagship);
        }

        public void SetSelfImage()
        {
            isPlayer = true;
            view.SetSelfImage();
        }

        /// <summary>
        /// Destroys every child under both containers, not only the objects this row created.
        /// </summary>
        private void OnDestroy()
        {
            foreach (Transform t in view.SymbolBase)
            {
                Destroy(t.gameObject);
            }
            foreach (Transform t in view.ShipBase)
            {
                Destroy(t.gameObject);
            }
        }
    }

    public class RankingButtonView : MonoBehaviour
    {

        [SerializeField] private Text order;

        [SerializeField] private Text accountName;

        [SerializeField] private Text level;

        [SerializeField] private Text rankingPt;

        [SerializeField] private Image userIcon;
        public Image UserIcon { get { return userIcon; } }

        [SerializeField] private GameObject orderArea;

        [SerializeField] private RectTransform symbolBase;
        public RectTransform SymbolBase { get { return symbolBase; } }

        [SerializeField] private RectTransform shipBase;
        public RectTransform ShipBase { get { return shipBase; } }

        [SerializeField] private Image buttonImage;

        [SerializeField] private Sprite selfButtonImage;

        /// <summary>
        /// Hides the order text for places up to 20, where a symbol or number graphic shows the
        /// place instead.
        /// </summary>
        public void SetView(int no)
        {
            var isException = no <= 20;
            order.enabled = !isException;
        }

        public void SetOrder(int no)
        {
            // Appends the localized rank unit to the number.
            order.text = string.Format("{0}{1}", no, TextManager.Get(VELBEVEX.Text.PvP.Unit));
        }

        public void SetAccountName(string str)
        {
            accountName.text = str;
        }

        public void SetLevel(int no)
        {
            level.text = string.Format("Lv.{0}", no);
        }

        public void SetRankingPt(int no)
        {
            rankingPt.text = string.Format("{0}", no);
        }

        public void SetSelfImage()
        {
            buttonImage.sprite = selfButtonImage;
        }
    }


    public class RankingModel
    {
        /// <summary>
        /// A static counter shared by every model. The parameterless constructor increments it, so
        /// successive instances get ranks 1, 2, 3 and so on, and nothing shown here resets it.
        /// </summary>
        static int debugId = 0;   // デバッグ

        public int Ranking { get; private set; }
        public int RankingPoint { get; private set; }
        public FriendModel UserInfo { get; private set; }

        /// <summary>
        /// Both constructors copy the same three fields, each from a different response type: one
        /// from the live ranking and one from the previous ranking.
        /// </summary>
        public RankingModel(VELBEVEX.Network.PvpRankingInfo.ResponseBody.BasicData.RankingInfoData.RankingData data)
        {
            Ranking = data.Ranking;
            RankingPoint = data.RankingPoint;
            UserInfo = new FriendModel(data.UserInfo);
        }

        public RankingModel(VELBEVEX.Network.PvpRankingPrevious.ResponseBody.BasicData.RankingInfoData.RankingData data)
        {
            Ranking = data.Ranking;
            RankingPoint = data.RankingPoint;
            UserInfo = new FriendModel(data.UserInfo);
        }
        // デバッグ用
        public RankingModel()
        {
            Ranking = ++debugId;
            RankingPoint = 10;
            UserInfo = new FriendModel();
        }
    }
}
