/*
 * Header box that shows four collectable materials and opens or closes through an animator.
 * OpenBox marks the box as collecting and plays the open state. After Initialize, a per-frame
 * check closes the box on any frame where neither the box nor any of the four materials reports
 * collecting. Held and maximum counts for each material pass straight through to the matching
 * CollectionMaterial.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu
{
    /// <summary>
    /// ヘッダーの資源持ち物ボックス.
    /// </summary>
    public class HeaderCollectionBox : MonoBehaviour
    {
        [SerializeField]
        Animator animator;
        [SerializeField]
        CollectionMaterial steel;           // 鋼材
        [SerializeField]
        CollectionMaterial rubber;          // ゴム
        [SerializeField]
        CollectionMaterial buildingMaterial; // 建築材
        [SerializeField]
        CollectionMaterial foodstuff; // 食材
        /// <summary>
        /// Set true by OpenBox and false by Initialize. While it is true, the per-frame check does
        /// not close the box.
        /// </summary>
        [SerializeField]
        bool isCollect;

        /// <summary>
        /// 獲得状態.
        /// </summary>
        public bool IsCollect
        {
            get { return this.isCollect; }
            set { this.isCollect = value; }
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize()
        {
            this.isCollect = false;
            // Starts the Close state at normalized time 1, so the box appears closed at once
            // without playing the animation.
            this.animator.Play("Close",0,1);
            this.steel.Initialize();
            this.rubber.Initialize();
            this.buildingMaterial.Initialize();
            this.foodstuff.Initialize();
            // Calling Initialize again adds another per-frame subscription. CloseBox is called on
            // every frame the condition holds, not only when it first becomes true.
            this.UpdateAsObservable()
                .Where(_ => ( !isCollect && !this.steel.IsCollect && !this.rubber.IsCollect && !this.buildingMaterial.IsCollect && !this.foodstuff.IsCollect))
                .Subscribe(_ => this.CloseBox());
        }

        /// <summary>
        /// ボックス開く.
        /// </summary>
        public void OpenBox()
        {
            this.isCollect = true;
            this.animator.Play("Open");
        }

        /// <summary>
        /// ボックス閉じる.
        /// </summary>
        public void CloseBox()
        {
            // Plays Close from its default start, unlike ChangeSceneCloseBox, which jumps straight
            // to the end of Close.
            this.animator.Play("Close");
        }

        /// <summary>
        /// シーン変更時ボックス閉じる.
        /// </summary>
        public void ChangeSceneCloseBox()
        {
            this.animator.Play("Close", 0, 1);
        }

        /// <summary>
        /// 鋼材アイコン座標を取得.
        /// </summary>
        public Vector3 SteelPos()
        {
            // Unlike the other three position getters, this returns the material's transform
            // position rather than calling GetIconPos.
            return this.steel.transform.position;
        }

        /// <summary>
        /// ゴムアイコン座標を取得.
        /// </summary>
        public Vector3 RubberPos()
        {
            return this.rubber.GetIconPos();
        }

        /// <summary>
        /// 建築材アイコン座標を取得.
        /// </summary>
        public Vector3 BuildingMaterialPos()
        {
            return this.buildingMaterial.GetIconPos();
        }

        /// <summary>
        /// 食材アイコン座標を取得.
        /// </summary>
        public Vector3 FoodstuffPos()
        {
            return this.foodstuff.GetIconPos();
        }

        //========注意==============================================
        // 以下永続データの反映
        //===========================================================

        /// <summary>
        /// 鋼材所持数.
        /// </summary>
        public int SteelProssession
        {
            // Each count is stored on its CollectionMaterial, and this box keeps no copy of its
            // own.
            get { return this.steel.Prossession; }
            set { this.steel.Prossession = value; }
        }

        /// <summary>
        /// ゴム所持数.
        /// </summary>
        public int RubberProssession
        {
            get { return this.rubber.Prossession; }
            set { this.rubber.Prossession = value; }
        }

        /// <summary>
        /// 建築材所持数.
        /// </summary>
        public int BuildingMaterialProssession
        {
            get { return this.buildingMaterial.Prossession; }
            set { this.buildingMaterial.Prossession = value; }
        }

        /// <summary>
        /// 食材所持数.
        /// </summary>
        public int FoodstuffProssession
        {
            get { return this.foodstuff.Prossession; }
            set { this.foodstuff.Prossession = value; }  
        }

        /// <summary>
        /// 鋼材最大所持数.
        /// </summary>
        public int SteelMaxProssession
        {
            get { return this.steel.MaxProssession; }
            set { this.steel.MaxProssession = value; }
        }

        /// <summary>
        /// ゴム最大所持数.
        /// </summary>
        public int RubberMaxProssession
        {
            get { return this.rubber.MaxProssession; }
            set { this.rubber.MaxProssession = value; }
        }

        /// <summary>
        /// 建築材最大所持数.
        /// </summary>
        public int BuildingMaterialMaxProssession
        {
            get { return this.buildingMaterial.MaxProssession; }
            set { this.buildingMaterial.MaxProssession = value; }
        }

        /// <summary>
        /// 食材最大所持数.
        /// </summary>
        public int FoodstuffMaxProssession
        {
            get { return this.foodstuff.MaxProssession; }
            set { this.foodstuff.MaxProssession = value; }
        }
    }
}
