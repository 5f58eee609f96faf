/*
 * Shows one rendered character and animates its state. Focus and enable animations play on
 * separate animator layers, so one does not interrupt the other. Focusing moves the object last
 * among its siblings so it draws on top, and unfocusing moves it to sibling index 2.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Adventure
{
    public class AdventureCharacterView : MonoBehaviour
    {
        [SerializeField] private Animator anime;
        [SerializeField] private RawImage img;
        private const int CharacterNum = 4;
        private const int ForcusLayer = 0;
        private const int EnableLayer = 1;

        public void SetForcus(bool forcus)
        {
            if (forcus)
            {
                transform.SetAsLastSibling();
                anime.Play("Forcus", ForcusLayer);
            }
            else
            {
                transform.SetSiblingIndex(2);
                anime.Play("UnForcus", ForcusLayer);
            }
        }

        public void Enable(bool enable)
        {
            if (enable)
            {
                anime.Play("Enable", EnableLayer);
            }
            else
            {
                anime.Play("Disable", EnableLayer);
            }
        }

        //RenderTextureの描画結果に切り替える。
        public void SetSprite(RenderTexture tex)
        {
            img.texture = tex;
        }
    }
}
