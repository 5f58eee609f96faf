/*
 * Runs the ship model viewer scene: Start initializes the sub-windows, wires the instruction panel
 * buttons, and stores each loaded mesh, texture and null-object asset in the SharedData singleton,
 * which GoToEdit later reads. The edit button is enabled only after a mesh loads; clicking it
 * clones the loaded model, merges the texture into it, adds disabled MeshColliders, hides the main
 * canvas and spawns the edit screen with a fixed environment. OnFinishEdit destroys what GoToEdit
 * created and needs GoToEdit to have run first, while ResetUI shows the canvas again.
 */
using Marine.AssetBundle;
using Marine.AssetBundle.Excel;
using Marine.Battle.Model;
using Marine.Environment;
using Marine.Ship;
using Marine.Weather;
using Marine.Skybox;
using System.Collections.Generic;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.ShipModelViewer
{
    /// <summary>
    /// 艦載モデル編集用マネージャー
    /// </summary>
    public class ShipModelViewerManager : SingletonMonoBehaviour<ShipModelViewerManager>
    {
        /// <summary>
        /// Asset path template whose {0} fills one directory segment below the mesh folder.
        /// </summary>
        public const string MeshAssetInfoPathFormat = "Assets/AssetBundleFromAssets/ByDirectory/Resources/Ships/High/Mesh/{0}/MeshAssetInfo.asset";

        public const string TextureAssetInfoPathFormat = "Assets/AssetBundleFromAssets/ByDirectory/Resources/Ships/High/Texture/{0}/TextureAssetInfo.asset";

        /// <summary>
        /// Here {0} becomes the asset file name itself rather than a folder.
        /// </summary>
        public const string NullObjectAssetInfoPathFormat = "Assets/AssetBundleFromAssets/ByDirectory/Resources/Ships/Null/{0}.asset";

        /// <summary>
        /// デフォルトキャンバス
        /// </summary>
        [SerializeField, Header("Canvas")]
        private Canvas canvas = default;

        /// <summary>
        /// ヌル編集画面プレハブ
        /// </summary>
        [SerializeField, Header("ヌル編集画面")]
        private Transform nullPointEditPrefab = default;

        /// <summary>
        /// ヌル設定用UI
        /// </summary>
        [SerializeField, Header("エディットUI")]
        private NullObjectEditUIPresenter nullObjectEditUI = default;

        /// <summary>
        /// データロードを行うUI
        /// </summary>
        [SerializeField, Header("データロードを行うUI")]
        private DataLoadWindowPresenter dataLoadUI = default;

        /// <summary>
        /// 艦ロード用のプレゼンター
        /// </summary>
        [SerializeField, Header("艦のロードを行うUI")]
        private ShipModelLoadUIPresenter shipModelLoadUI = default;

        /// <summary>
        /// モデル選択ウィンドウ
        /// </summary>
        [SerializeField, Header("モデルの選択を行うウィンドウ")]
        private DataSelectWindowPresenter modelSelectWindow = default;

        /// <summary>
        /// 艦のイメージIDデータベース
        /// </summary>
        [SerializeField, Header("艦イメージIDのマスターデータ")]
        private ShipImageIdExcel shipImageIdExcel = default;

        /// <summary>
        /// 説明を開くボタン
        /// </summary>
        [SerializeField, Header("説明表示を開くボタン")]
        private Button instructionOpenButton = default;

        /// <summary>
        /// 説明を閉じるボタン
        /// </summary>
        [SerializeField, Header("説明表示を閉じるボタン")]
        private Button instructionCloseButton = default;

        /// <summary>
        /// 説明表示用のTransform
        /// </summary>
        [SerializeField, Header("説明表示パネル")]
        private RectTransform instructionTransform = default;

        /// <summary>
        /// 艦の編集画面
        /// </summary>
        private Transform nullPointEdit = default;

        /// <summary>
        /// 現在のモデル
        /// </summary>
        private BattleShipModel currentShipModel = default;

        /// <summary>
        /// 現在のメッシュコライダーのリスト
        /// </summary>
        private List<MeshCollider> currentMeshColliderList = new List<MeshCollider>();

        /// <summary>
        /// 画面起動時に呼ばれるメソッド
        /// </summary>
        void Start()
        {
            // Each sub-window is initialized before its observables are subscribed below; the
            // model select window receives the ship image ID master data.
            modelSelectWindow.Initialize(shipImageIdExcel);
            nullObjectEditUI.Initialize();
            dataLoadUI.Initialize();
            // Points the main camera at the spawn point where GoToEdit places the model.
            Camera.main.transform.LookAt(SharedData.Instance.ShipInstantiateTransform);
            instructionOpenButton.OnClickAsObservable().Subscribe(_ =>
            {
                instructionTransform.gameObject.SetActive(true);
            });
            instructionCloseButton.OnClickAsObservable().Subscribe(_ =>
            {
                instructionTransform.gameObject.SetActive(false);
            });
            //モデルがロードされた時の処理
            dataLoadUI.OnLoadMeshAsObservable().Subscribe((meshInfo) =>
            {
                // GetComponent yields null if the prefab lacks a BattleShipModel, and the
                // null-object handler below then returns without copying anything.
                SharedData.Instance.BattleShipModel = meshInfo.Prefab.GetComponent<BattleShipModel>();
                SharedData.Instance.MeshAssetInfo = meshInfo;
                // Editing becomes possible only once a mesh exists, because GoToEdit instantiates
                // SharedData.BattleShipModel.
                nullObjectEditUI.SetButtonActive(true);
            });
            //テクスチャがロードされた時の処理
            dataLoadUI.OnLoadTextureAsObservable().Subscribe((textureInfo) =>
            {
                // Kept until GoToEdit passes it to ShipModelMerger.Merge.
                SharedData.Instance.TextureAssetInfo = textureInfo;
            });
            //ヌルオブジェクトがロードされた時の処理
            dataLoadUI.OnLoadNullObjectAsObservable().Where((asset) => asset != null).Subscribe((asset) =>
            {
                var shipModel = SharedData.Instance.BattleShipModel;
                // Null data loaded before any mesh has nothing to go into.
                if (shipModel == null)
                {
                    return;
                }
                // Example: an asset with 8 entries and a model with 6 gives count 6, so indexes 0
                // to 5 are overwritten.
                var count = Mathf.Min(asset.NullDataArray.Length, shipModel.NullObjectInfo.NullDataArray.Length);
                //安全のためにクローンにして代入する
                for (int i = 0; i < count; i++)
                {
                    // Elements are copied into the model's existing array, one per loaded entry.
                    // Entries beyond the model's array length are skipped, and nothing is copied
                    // until a mesh has been loaded.
                    shipModel.NullObjectInfo.NullDataArray[i] = asset.NullDataArray[i].Clone();
                }
            });
            //エディット開始
            nullObjectEditUI.OnClickButtonAsObservable().Subscribe(_ =>
            {
                // Builds the edit scene from whatever mesh, texture and null data are in
                // SharedData at the moment of the click.
                GoToEdit();
            });
        }

        /// <summary>
        /// UIを初期状態にリセットする
        /// </summary>
        public void ResetUI()
        {
            // Reverses the canvas hiding done in GoToEdit.
            canvas.gameObject.SetActive(true);
        }

        /// <summary>
        /// コライダーのアクティブを設定する
        /// </summary>
        /// <param name="active">アクティブにするか</param>
        public void SetColliderActive(bool active)
        {
            // Acts only on colliders created by the most recent GoToEdit; before the first edit
            // the list is empty and this does nothing.
            foreach (var item in currentMeshColliderList)
            {
                item.enabled = active;
            }
        }

        /// <summary>
        /// エディットシーンに移るときに呼ばれる
        /// </summary>
        private void GoToEdit()
        {
            //艦のデータをコピーする
            var model = Instantiate(SharedData.Instance.BattleShipModel, SharedData.Instance.ShipInstantiateTransform);
            //テクスチャをマージする
            model = ShipModelMerger.Merge(model, SharedData.Instance.TextureAssetInfo);
            //座標を整備する
            model.transform.position = SharedData.Instance.ShipInstantiateTransform.position;
            // model now refers to Merge's result, so placement is applied to the returned object
            // and matches the spawn transform exactly.
            model.transform.rotation = SharedData.Instance.ShipInstantiateTransform.rotation;
            //全ての子以下のメッシュを持つオブジェクトにコライダーをつける
            currentMeshColliderList.Clear();
            // DescendantsAndSelf includes the root, so a MeshFilter on the model itself also gets
            // a collider.
            model.gameObject.DescendantsAndSelf().OfComponent<MeshFilter>().ForEach((mf) =>
            {
                if (mf == null)
                {
                    return;
                }
                // One new MeshCollider is added per MeshFilter object found.
                MeshCollider mc = mf.gameObject.AddComponent<MeshCollider>();
                // Recorded so SetColliderActive can switch the whole set later.
                currentMeshColliderList.Add(mc);
            });
            // Colliders start disabled; turning them on is left to callers of SetColliderActive.
            SetColliderActive(false);
            //現在のモデルを保存
            currentShipModel = model;
            // The main UI is hidden while editing; OnFinishEdit does not show it again, ResetUI
            // does.
            canvas.gameObject.SetActive(false);
            //エディット画面を出す
            nullPointEdit = Instantiate(nullPointEditPrefab);
            // Activated explicitly so the edit screen shows even if the prefab was saved inactive.
            nullPointEdit.gameObject.SetActive(true);
            //環境設定を行う
            EnvironmentManager.Instance.gameObject.SetActive(true);
            // The edit scene always uses daytime, sunny weather and the HomeIslands field.
            EnvironmentManager.Instance.Setup(SkyboxTime.Daytime, WeatherKind.Sunny, Marine.Environment.Field.FieldType.HomeIslands);
        }

        /// <summary>
        /// エディットを終了するときに呼ばれるメソッド
        /// </summary>
        public void OnFinishEdit()
        {
            //モデルと編集画面を破棄
            Destroy(currentShipModel.gameObject);
            // Both references were set by GoToEdit; calling this without a prior GoToEdit would
            // dereference null.
            Destroy(nullPointEdit.gameObject);
            //環境設定を非表示
            EnvironmentManager.Instance.gameObject.SetActive(false);
        }
    }
}
