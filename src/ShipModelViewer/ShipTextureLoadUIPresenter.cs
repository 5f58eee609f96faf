/*
 * Lets the user pick a ship texture. The button opens the selection window, which is given a
 * filter that accepts a name only when its TextureAssetInfo can be loaded from Resources. Picking
 * a name shows it in the view and emits the loaded asset to subscribers.
 */
using Marine.Ship;
using UniRx;
using UnityEngine;

namespace Marine.ShipModelViewer
{
    /// <summary>
    /// テクスチャロード用UIのプレゼンター
    /// </summary>
    public class ShipTextureLoadUIPresenter : MonoBehaviour
    {
        /// <summary>
        /// View providing the button and the name text.
        /// </summary>
        [SerializeField]
        private ShipTextureLoadUIView view = default;

        /// <summary>
        /// データ選択ウィンドウ
        /// </summary>
        [SerializeField, Header("データ選択ウィンドウ")]
        private DataSelectWindowPresenter modelSelectWindow = default;

        /// <summary>
        /// 艦モデルロードを呼ぶ際に投げられるサブジェクト
        /// </summary>
        private Subject<TextureAssetInfo> onLoadModelSubject = new Subject<TextureAssetInfo>();

        /// <summary>
        /// モデルがロードされた時に投げられるオブザーバ
        /// </summary>
        /// <returns>Observable</returns>
        public System.IObservable<TextureAssetInfo> OnLoadAsObservable()
        {
            return onLoadModelSubject;
        }

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public void Initialize()
        {
            // 選択した艦のテクスチャ情報をResourcesからロードする.
            System.Func<string, TextureAssetInfo> load = name => Resources.Load<TextureAssetInfo>(string.Format("Ships/High/Texture/{0}/TextureAssetInfo", name));
            // The filter loads each candidate once just to test it exists; names whose asset is
            // missing are rejected.
            view.Button.OnClickAsObservable().Subscribe(_ => modelSelectWindow.Open(name => load(name) != null, name =>
            {
                view.NameText.text = name;
                // The asset is loaded again for the chosen name, and the text updates before
                // subscribers are notified.
                onLoadModelSubject.OnNext(load(name));
            }));
        }
    }
}
