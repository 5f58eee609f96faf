/*
 * Declares a base for confirm popup presenters that exposes their view, plus an empty
 * MonoBehaviour base for those views.
 */
using UnityEngine;

namespace Marine.Menu.Enhance.Popup
{
    public abstract class EnhanceConfirmPresenterBase : PopupPresenterBase
    {
        public abstract EnhanceConfirmViewBase BaseView { get; }
    }

    public class EnhanceConfirmViewBase : MonoBehaviour
    {

    }
}
