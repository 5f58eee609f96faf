/*
 * Holds the three sally buttons and their particle effects, and finds each button by its position
 * in the ButtonType order. The manager reads the button properties to subscribe to clicks. It then
 * calls Init with badge data, StartButton after its delay, and OnEndAnimation to switch every
 * effect off.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Sally
{
    public class SallyTopView : MonoBehaviour
    {
        /// <summary>
        /// Values are array positions: the serialized buttons must be ordered Story, Tree, Event
        /// and hold at least three entries.
        /// </summary>
        enum ButtonType
        {
            Story,
            Tree,
            Event
        }

        /// <summary>
        /// ボタン一覧
        /// </summary>
        [SerializeField]
        private SallyTopButton[] buttons;

        /// <summary>
        /// エフェクト一覧
        /// </summary>
        [SerializeField]
        private ParticleSystem[] effects;

        private SallyTopButton Story
        {
            get
            {
                // GetHashCode on an int-backed enum returns its value, so Story reads buttons[0];
                // an array shorter than three throws IndexOutOfRangeException.
                return this.buttons[SallyTopView.ButtonType.Story.GetHashCode()];
            }
        }

        private SallyTopButton Tree
        {
            get
            {
                return this.buttons[SallyTopView.ButtonType.Tree.GetHashCode()];
            }
        }

        private SallyTopButton Event
        {
            get
            {
                return this.buttons[SallyTopView.ButtonType.Event.GetHashCode()];
            }
        }

        /// <summary>
        /// 期間限定作戦のボタン
        /// </summary>
        public Button ToStoryButton
        {
            get
            {
                return this.Story.Button;
            }
        }

        /// <summary>
        /// 作戦ツリーのボタン
        /// </summary>
        public Button ToTreeButton
        {
            get
            {
                return this.Tree.Button;
            }
        }

        /// <summary>
        /// イベント作戦のボタン
        /// </summary>
        public Button ToEventButton
        {
            get
            {
                return this.Event.Button;
            }
        }

        /// <summary>
        /// 作戦出撃トップの初期化.
        /// </summary>
        /// <param name="model"></param>
        public void Init(Home.SallyBadgeModel model)
        {
            // With no badge data, every badge gets an empty string, which SetBadge treats as
            // hidden.
            if (model == null)
            {
                this.Story.SetBadge(string.Empty);
                this.Tree.SetBadge(string.Empty);
                this.Event.SetBadge(string.Empty);
                return;
            }

            // A null title from the model also hides its badge, since SetBadge checks for null as
            // well as empty.
            this.Story.SetBadge(model.QuestCampaignTitle);
            this.Tree.SetBadge(model.TreeCampaignTitle);
            this.Event.SetBadge(model.EventCampaignTitle);
        }

        /// <summary>
        /// ボタンの動作を開始.
        /// </summary>
        public void StartButton()
        {
            // Walks the whole array, so any entries past the three named buttons are enabled too.
            foreach (var button in this.buttons)
            {
                button.StartButton();
            }
        }

        public void OnEndAnimation()
        {
            foreach (var effect in this.effects)
            {
                // Deactivates each effect's GameObject rather than stopping the particle system.
                effect.gameObject.SetActive(false);
            }
        }
    }
}
