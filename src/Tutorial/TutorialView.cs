/*
 * Drives the on-screen side of a tutorial. It fades in a full-screen blocker and a dialogue panel,
 * dims every character portrait except the one speaking, and lifts named scene objects above the
 * blocker by giving them a Canvas with override sorting on the "Front" layer. An arrow can also be
 * pointed at a highlighted button. OnInit runs first to hide everything and start a per-frame
 * check that hides the arrow while a popup error is showing. OnStart then resets the view for a
 * new run. Callers react to the skip and blocker buttons through the two observables.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using GameObjectExtension;
using Marine.Battle.Result;
namespace Marine.Tutorial {
    public class TutorialView : MonoBehaviour {
        [SerializeField]private Canvas blocker;
        [SerializeField]private Button blockerButton;
        [SerializeField]private CanvasGroup blockerGroup;
        [SerializeField]private CanvasGroup canvasGroup;
        [SerializeField]private Transform movable;
        [SerializeField]private CanvasGroup characterAndTextGroup;
        [SerializeField]private Text nameText;
        [SerializeField]private Text messageText;
        [SerializeField]private Button skipButton;
        /// <summary>
        /// Portraits indexed by the speaker id used in SetMessage, DispCharacter and
        /// SetCharacterSprite.
        /// </summary>
        [SerializeField] private Character[] characters;
        [SerializeField] private GameObject waitIcon;
        [SerializeField] private GameObject arrow;
        [SerializeField] private CharacterCapture capture;
        /// <summary>
        /// Objects lifted by SetHighLightObject, keyed by name. A null is stored when no object was
        /// found, so lookups must check for it.
        /// </summary>
        private Dictionary<string, GameObject> focusObjectList = new Dictionary<string, GameObject>();
        /// <summary>
        /// Target state of the last SetDisp call. It lets repeated calls be ignored and tells the
        /// fade's completion whether to deactivate the canvases.
        /// </summary>
        private bool isDisp;
        private GameObject highLightedButton;
        /// <summary>
        /// Whether the arrow should be shown at all. SetEnableArrow can only hide it further, never
        /// show it on its own.
        /// </summary>
        private bool arrowEnable;
        /// <summary>
        /// Pending delayed arrow placement. It is disposed before a new one starts so an earlier
        /// highlight cannot move the arrow later.
        /// </summary>
        private IDisposable arrowDelayDisposable;
        private IDisposable dispFadeDisposable;
        [Serializable]public struct Character{
            public GameObject   obj;
            public RenderTexture    rt;
            public RawImage img;
        }
        public IObservable<UniRx.Unit> SkipObserver { get { return skipButton.OnClickAsObservableWithTime(0.5f); } }
        public IObservable<UniRx.Unit> BlockerObserver { get { return blockerButton.OnClickAsObservable(); } }
        public void OnInit(){
            blockerGroup.alpha=0;
            blockerGroup.blocksRaycasts=false;
            canvasGroup.alpha=0;
            DispWaitIcon(false);
            SetActiveArrow(false);
            blockerGroup.gameObject.SetActive(false);
            canvasGroup.gameObject.SetActive(false);
            focusObjectList.Clear();
            // Runs every frame for this component's lifetime. An error popup hides the arrow, and
            // it comes back once the error clears if arrowEnable is still set.
            this.UpdateAsObservable().Subscribe(_ => {
                SetEnableArrow(!PopupWindowManager.IsError);
            });
        }
        public void OnStart(){
            blockerGroup.gameObject.SetActive(true);
            canvasGroup.gameObject.SetActive(true);
            nameText.text="";
            messageText.text="";
            DispWaitIcon(false);
            // Points the blocker at the start camera, which is the battle result UI camera when
            // that manager exists.
            SetBlocker(ButtonEventId.Start);
            SetActiveArrow(false);
            highLightedButton = null;
            focusObjectList.Clear();
            foreach(var c in characters){
                if(c.obj != null)
                    c.obj.SetActive(false);
            }
        }
        public void SetName(string name)
        {
            nameText.text=name;
        }
        public void SetMessage(int id,string message)
        {
            // The speaker is drawn at full colour and the others at 70% grey. An id outside the
            // array dims every portrait.
            for(int i=0; i<characters.Length; i++)
            {
                Character c=characters[i];
                if(c.img != null)
                    c.img.color=(id==i?Color.white:new Color(0.7f,0.7f,0.7f));
            }
            messageText.text=message;
        }
        public void DispWaitIcon(bool bDisp)
        {
            waitIcon.SetActive(bDisp);
        }
        public void DispCharacter(int id,bool bDisp)
        {
            Character c=characters[id];
            c.obj.SetActive(bDisp);
        }
        public void SetCharacterSprite(int id,Sprite main,Sprite face,Vector2 facePos)
        {
            Character chara=characters[id];
            // The portrait is composed into the character's RenderTexture, and the RawImage is
            // pointed at the result once the capture calls back.
            capture.Render(chara.rt,main,face,facePos,img =>{
                chara.img.texture= img;
            });
        }
        public GameObject SetHighLightButton(string name,float angle, bool isButton,float arrowDelay)
        {
            // Searches Button components only and sorts the match at order 2 on "Front", below
            // objects lifted with order 3.
            var obj = HighlightObject(name, true,isButton,2);
            if(obj==null)
                return null;
            highLightedButton = obj;
            if(arrowDelayDisposable != null) arrowDelayDisposable.Dispose();
            arrowDelayDisposable = this.DelayTime(arrowDelay).Subscribe(_=>{
                SetActiveArrow(true);
                // The arrow sits 1.5 world units from the button, on the side the angle points to.
                // For angle 0 the offset is (0, 1.5, 0), directly above. For 90 it is (-1.5, 0,
                // 0), to the left, and the arrow is also turned 90 degrees about Z.
                float angleRad= Mathf.Deg2Rad * (angle);
                float posZ = 1.5f;
                var xOffset = -Mathf.Sin(angleRad);
                var yOffset = Mathf.Cos(angleRad);
                var offset = new Vector3(xOffset, yOffset, 0) * posZ;
                arrow.transform.position = obj.transform.position+offset;
                arrow.transform.rotation = Quaternion.Euler(0,0,angle);
            });
            return obj;
        }
        public void SetHighLightObject(string name){
            var obj = HighlightObject(name,false,false,3);
            // Searches all GameObjects and adds no GraphicRaycaster, so the object is drawn in
            // front but gets no raycaster from this call.
            focusObjectList[name] = obj;
        }
        public void UnSetHighLightButton()
        {
            if(arrowDelayDisposable != null) arrowDelayDisposable.Dispose();
            arrowDelayDisposable = null;
            SetActiveArrow(false);
            if(highLightedButton == null) return;
            // The raycaster is removed before the Canvas because a GraphicRaycaster requires a
            // Canvas on the same object.
            var g = highLightedButton.GetComponent<GraphicRaycaster>();
            if(g != null){
                UnityEngine.Object.Destroy(g);
            }
            var c = highLightedButton.GetComponent<Canvas>();
            if(c != null){
                c.overrideSorting = false;
                UnityEngine.Object.Destroy(c);
            }
        }
        public void UnSetHighLightObject(string name){
            GameObject obj;
            // Only drops the override sorting and leaves the Canvas and the dictionary entry in
            // place. A second SetHighLightObject with the same name re-enables the same Canvas.
            if(focusObjectList.TryGetValue(name,out obj) && obj != null){
                var c = obj.GetComponent<Canvas>();
                if(c != null){
                    c.overrideSorting = false;
                }
            }
        }
        public void SetDisp(bool bDisp){
            if(bDisp==isDisp) return;
            isDisp=bDisp;
            // Input is blocked as soon as showing starts and released as soon as hiding starts,
            // without waiting for the fade.
            blockerGroup.blocksRaycasts=bDisp;
            if(dispFadeDisposable != null) dispFadeDisposable.Dispose();
            // Any running fade is cancelled so two fades never write alpha together. The rate is
            // used as fade progress over 0.2 s: showing sets both alphas to the rate, and hiding
            // sets them to 1 minus the rate.
            dispFadeDisposable = this.CountupAsObservable(0.2f).Subscribe(rate => {
                    canvasGroup.alpha=bDisp?(rate):(1-rate);
                    blockerGroup.alpha=bDisp?(rate):(1-rate);
                }, () =>
                {
                    canvasGroup.alpha=(bDisp?1:0);
                    blockerGroup.alpha=(bDisp?1:0);
                    // Both objects are deactivated only when the view is still meant to be hidden.
                    if(!isDisp)
                    {
                        blockerGroup.gameObject.SetActive(false);
                        canvasGroup.gameObject.SetActive(false);
                    }
                });
        }
        public void SetCharacterAnsTextDisp(bool bDisp){
            // Fades from whatever alpha the group has now, so an interrupted fade continues
            // smoothly. For example, going from 0.4 toward 1 at rate 0.5 gives 0.7.
            float startAlpha=characterAndTextGroup.alpha;
            float endAlpha=(bDisp?(1.0f):(0.0f));
            this.CountupAsObservable(0.2f).Subscribe(
                rate=>{ characterAndTextGroup.alpha=(startAlpha+(endAlpha-startAlpha)*rate); }, 
                ()=>{ characterAndTextGroup.alpha=(endAlpha);});
        }

        public void SetBlocker(ButtonEventId id)
        {
            // The layer is reset to UI on every call, because only the Popup case moves the
            // blocker to the Popup layer.
            this.blocker.SetLayer("UI", true);
            switch (id)
            {
                case ButtonEventId.Start:
                    if(SingletonMonoBehaviour<BattleResultManager>.Instance != null)
                        this.blocker.worldCamera = SingletonMonoBehaviour<BattleResultManager>.Instance.UICamera;
                    else
                        this.blocker.worldCamera = SingletonMonoBehaviour<GameManager>.Instance.CameraUI;
                    break;
                case ButtonEventId.Normal:
                case ButtonEventId.Enhance:
                case ButtonEventId.DockButton:
                    this.blocker.worldCamera = SingletonMonoBehaviour<GameManager>.Instance.CameraUI;
                    break;
                case ButtonEventId.Popup:
                    this.blocker.SetLayer("Popup", true);
                    this.blocker.worldCamera = PopupWindowManager.PopupCamera;
                    break;
                case ButtonEventId.BattleResult:
                    this.blocker.worldCamera = SingletonMonoBehaviour<BattleResultManager>.Instance.UICamera;
                    break;                
            }
        }

        /***
        * ボタンのハイライトする
        * @param name 名称
        * @param isButton Buttonかどうか
        */
        private GameObject HighlightObject(string name, bool isButton,bool raycast ,int order)
        {
            // Matches by exact GameObject name and takes the first hit. An existing Canvas is
            // reused; otherwise one is added.
            GameObject obj=null;
            if(isButton){
                var buttons = UnityEngine.Object.FindObjectsOfType<Button> ();
                if(buttons==null || buttons.Length == 0)
                    return null;
                Button target=buttons.FirstOrDefault(x=>x.name==name);
                if(target==null)
                    return null;
                obj=target.gameObject;
            } else {
                var objs = UnityEngine.Object.FindObjectsOfType<GameObject> ();
                if(objs==null || objs.Length == 0)
                    return null;
                obj=objs.FirstOrDefault(x=>x.name==name);
                 if(obj==null)
                    return null;
            }
            var canvas = obj.GetComponent<Canvas>();
            if(canvas == null)
            {
                canvas = obj.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Front";
            canvas.sortingOrder = order;
            
            if(isButton){
                var graphicRaycaster = obj.GetComponent<GraphicRaycaster>() ?? obj.AddComponent<GraphicRaycaster>();
                // The raycaster lets the lifted button take clicks through its own Canvas while
                // the blocker covers everything else.
                graphicRaycaster.ignoreReversedGraphics = !raycast;
            }
            return obj;
        }
        private void SetActiveArrow(bool active){
            arrow.SetActive(active);
            arrowEnable = active;
        }
        public void SetEnableArrow(bool enable){
            // Shows the arrow only when both the caller and arrowEnable allow it.
            arrow.SetActive(enable && arrowEnable);
        }        
	}
}
