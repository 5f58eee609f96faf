/*
 * Holds the inspector references for the fleet edit screen and exposes them read-only to the
 * presenter, which instantiates its buttons and icons under these containers. It also draws the
 * fleet name and total capability, and shows or hides the expedition marker for a given fleet.
 */
using Marine;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Edit
{
public class FleetEditView : MonoBehaviour
{

    [SerializeField]
    ScrollRect scroll;
    public ScrollRect Scroll
    {
        get { return this.scroll; }
    }

    /// <summary>艦船ボタンを配置する場所</summary>
    [SerializeField]
    RectTransform shipBase;

    public RectTransform ShipBase
    {
        get { return this.shipBase; }
    }

    /// <summary>艦船編集ボタンを配置する場所</summary>
    [SerializeField]
    RectTransform shipEditBase;

    public RectTransform ShipEditBase
    {
        get { return this.shipEditBase; }
    }

    /// <summary>解体ボタン</summary>
    [SerializeField]
    CommonButton breakUpButton;

    public CommonButton BreakUpButton
    {
        get { return this.breakUpButton; }
    }

    /// <summary>自動編成ボタン</summary>
    [SerializeField]
    CommonButton autoFleetButton;

    public CommonButton AutoFleetButton
    {
        get { return this.autoFleetButton; }
    }

    /// <summary>詳細情報ボタン</summary>
    [SerializeField]
    Button detailInfoButton;

    public Button DetailInfoButton
    {
        get { return this.detailInfoButton; }
    }

    /// <summary>
    /// No accessor is exposed; only SetFleetInfo toggles it.
    /// </summary>
    [SerializeField] 
    Image dispatchingImage;

    [SerializeField]
    Text title;

    [SerializeField]
    Text totalCapability;

    /// <summary>コスト</summary>
    [SerializeField]
    Text cost;

    public Text Cost
    {
        get { return this.cost; }
    }

    /// <summary>コスト</summary>
    [SerializeField]
    Text maxCost;

    public Text MaxCost
    {
        get { return this.maxCost; }
    }

    /// <summary>艦隊名</summary>
    [SerializeField]
    Text fleetName;

    /// <summary>陣形アイコンのレイアウト位置</summary>
    [SerializeField]
    RectTransform formationBase;

    public RectTransform FormationBase
    {
        get { return this.formationBase; }
    }

    [SerializeField]
    RectTransform skillButtonBase;

    public RectTransform SkillButtonBase
    {
        get { return this.skillButtonBase; }
    }

    /// <summary>艦隊情報を表示する</summary>
    public void SetFleetInfo(FleetModel model)
    {
        // Formatting with "{0}" turns each value into plain text for the label.
        this.fleetName.text = string.Format("{0}", model.GetName);
        this.totalCapability.text = string.Format("{0}", model.TotalCapability);
        // The dispatching image is visible exactly while the fleet is on an expedition and hidden
        // otherwise.
        dispatchingImage.gameObject.SetActive(model.Expedition.IsExpedition);
    }
}
}
