using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.UserProfile
{
    /// <summary>
    /// The profile scene ("UserProfile"): loads the player's profile and hands it to the presenter.
    /// If the load fails the scene reports errorEvent and the presenter is not set up.
    /// </summary>
    public class UserProfileSceneManager : MenuSceneBase
    {
        [SerializeField]
        private UserProfilePresenter presenter = null;

        private UserProfileModel model;

        public override string SceneName { get { return "UserProfile"; } }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            model = new UserProfileModel();
            model.LoadData(() =>
            {
                presenter.Initialize(model);
                loadCompletedEvent();
            }, () =>
            {
                errorEvent();
            });
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.UserProfile), false);
        }
    }
}
