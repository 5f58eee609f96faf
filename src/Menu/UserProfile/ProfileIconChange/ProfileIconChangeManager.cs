using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.UserProfile.ProfileIconChange
{
    /// <summary>
    /// The icon change scene ("UserProfileIconChange"): loads the owned and buyable icons, builds
    /// the list, and takes the decision button once the screen is shown.
    /// </summary>
    public class ProfileIconChangeManager : MenuSceneBase
    {
        [SerializeField]
        private ProfileIconChangePresenter presenter = null;

        private UserIconModel model;

        public override string SceneName { get { return "UserProfileIconChange"; } }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            model = new UserIconModel();
            model.LoadData(() =>
            {
                presenter.Initialize(model, () => loadCompletedEvent());
            }, () =>
            {
                errorEvent();
            });
        }

        protected override void OnLoadCompleted()
        {
            presenter.LoadCompleted();
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.UserProfile), false);
        }
    }
}
