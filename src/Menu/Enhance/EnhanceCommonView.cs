/*
 * Holds the serialized header object, title text and OK button of the shared enhancement screen
 * and exposes them read-only to the presenter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance
{
  public class EnhanceCommonView : MonoBehaviour {
    [SerializeField]
    private GameObject header;
    [SerializeField]
    private Text title;

    [SerializeField]
    private CommonButton okButton;

    public GameObject Header { get { return header; } }
    public Text Title { get { return title; } }
    public CommonButton OkButton { get { return okButton; } }
  }
}
