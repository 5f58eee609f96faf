/*
 * Shows a header plus rows of label and value. SetLabel and SetText pick a row by its index in
 * datas, so an index outside the serialized array throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Factory
{
  public class FactoryStatus : MonoBehaviour
  {
    [SerializeField]
    private Text header;
    [System.Serializable]
    public struct Data
    {
      public Text label;
      public Text text;
    }
    [SerializeField]
    private Data[] datas;

    public void SetHaderText(string text)
    {
      header.text = text;
    }

    public void SetLabel(int i, string text)
    {
      datas[i].label.text = text;
    }

    public void SetText(int i, string text)
    {
      datas[i].text.text = text;
    }
  }
}
