/*
 * Turns Escape key presses into a single swappable back action. Initialize subscribes once to the
 * singleton's per-frame updates and runs the static BackEvent when Escape goes down, an action is
 * set and no popup is open. SetEvent, ResetEvent, SetBackMenu and SetBackTop only replace which
 * action that is, so the latest call wins.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System;
using Marine.Menu;

namespace Marine
{
    public class BackButtonManager : SingletonMonoBehaviour<BackButtonManager>
    {
        private static Action BackEvent = null;

        /// <summary>強制的に押せないようにするフラグ</summary>
        public static bool isForceBlock;

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Initialize()
        {
            SingletonMonoBehaviour<BackButtonManager>.CreateInstance();
            BackButtonManager.Instance
            .UpdateAsObservable()
            .Where(_ => Input.GetKeyDown(KeyCode.Escape))
            .Where(_ => BackEvent != null)
            .Where(_ => !PopupWindowManager.IsOpened)
            .Subscribe(_ =>
            {
                BackEvent();
            });
        }

        public static void SetEvent(Action backEvent)
        {
            BackEvent = backEvent;
        }

        public static void ResetEvent()
        {
            BackEvent = null;
        }

        public static void SetBackMenu()
        {
            BackEvent = () =>
            {
                // The press is ignored while UIManager.IsApply is false, the tutorial is
                // unfinished, the previous menu is a CutAnimeBase, or isForceBlock is set.
                if(
                    !UIManager.IsApply
                    || !GameManager.IsTutorialEnd
                    || MenuManager.PreviousMenu is CutAnimeBase
                    || isForceBlock
                )
                {
                    return;
                }
                
                // When the previous menu's scene is Home, the back key asks before logging out;
                // anywhere else it steps back one menu.
                if (MenuManager.PreviousMenu != null && MenuManager.PreviousMenu.SceneName == "Home")
                {
                    PopupWindowManager.OpenSelect("確認", "タイトルへ戻りますか？", () =>
                    {
                        GameManager.Logout();
                    }, null, false);
                }
                else
                {
                    MenuManager.Instance.BackMenu();
                }
            };
        }

        public static void SetBackTop()
        {
            BackEvent = () =>
            {
                PopupWindowManager.OpenSelect("終了確認",
                    "アプリケーションを終了して\nよろしいですか？"
                , () =>
                {
                    Application.Quit();
                }, null, false);
            };
        }
    }
}
