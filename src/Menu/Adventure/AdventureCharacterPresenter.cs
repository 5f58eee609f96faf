/*
 * Drives one character slot. It forwards focus and enable state to its view, and it builds the
 * character image by having a CharacterCapture render body and face into this slot's
 * RenderTexture. The view then displays the result; Init must supply the capture before SetSprite
 * is called.
 */
using UnityEngine;

namespace Marine.Menu.Adventure
{
    public class AdventureCharacterPresenter : MonoBehaviour
    {
        [SerializeField] private AdventureCharacterView view;
        [SerializeField] private RenderTexture renderTexture;
        private Sprite main;
        private CharacterCapture capture;
        private bool forcus;

        public void Init(CharacterCapture capture)
        {
            this.capture = capture;
        }

        public void SetForcus(bool forcus)
        {
            // A repeated focus value is ignored, so animations and draw order change only on an
            // actual switch.
            if (this.forcus == forcus)
            {
                return;
            }
            this.forcus = forcus;
            view.SetForcus(forcus);
        }

        public void Enable(bool enable)
        {
            view.Enable(enable);
        }

        public void SetSprite(Sprite main, Sprite face, Vector2 facePos)
        {
            // A null body sprite keeps the previous one, so a face-only update redraws over the
            // last body used.
            if (main != null) { this.main = main; }
            capture.Render(renderTexture, this.main, face, facePos, tex =>
            {
                view.SetSprite(tex); //RenderTextureの描画結果に切り替える。
            });
        }
    }
}
