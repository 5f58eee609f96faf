/*
 * Holds and updates the visuals of a facility button: icon, name, expansion timer and gauge,
 * production balloon and badge. SetBallonPosition looks up a per-town, per-type offset in an
 * inspector table, and SetBadge shows the badge when the model has the materials and expansion is
 * enabled. SetTimer chooses one of three displays from the rebuild time left and the facility
 * state. SetFacilityIcon fades the icon in with DOTween once the presenter has loaded a sprite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port {
public class FacilityButtonView : MonoBehaviour {
	[SerializeField] private Button facilityButton;
	public Button FacilityButton
	{
		get { return facilityButton; }
	}

	[SerializeField]
	private Image facilityIcon;
	public Image FacilityIcon
	{
		get { return facilityIcon; }
	}

	[SerializeField]
	private Text nameText;
	public Text NameText
	{
		get { return nameText; }
	}

	[SerializeField] 
	private Text expansionTimer;
	public Text ExpansionTimer
	{
		get { return expansionTimer; }
	}

	[SerializeField]
	private Image timerBg;
	public Image TimerBg
	{
		get { return timerBg; }
	}
    
	[SerializeField]
	private RectTransform expansionGaugeTr;

	[SerializeField]
	private Image expansionGaugeImage;

	[SerializeField]
	private ProductionBalloon productionBalloon;
	public ProductionBalloon ProductionBalloon
	{
		get { return productionBalloon; }
	}

	[SerializeField]
	private GameObject badge;

    [SerializeField] 
	private RectTransform productBalloonEffectTr;

	/// <summary>
	/// Inspector table of balloon offsets keyed by town id and facility type.
	/// </summary>
	[SerializeField]
	private BallonPosition[] ballonPositions;
	
	[SerializeField]
	private RectTransform basicUITr;
	public RectTransform BasicUITr
	{
		get { return basicUITr; }
	}
	
	[SerializeField]
	private RectTransform productionUITr;
	public RectTransform ProductionUITr
	{
		get { return productionUITr; }
	}
	
	/// <summary>
	/// 各施設のUIの出現位置を変更する
	/// </summary>
    public void SetBallonPosition(FacilityModel model)
    {
        foreach (var ballonPosition in ballonPositions)
        {
            if (model.TownId == ballonPosition.townId && model.Type == ballonPosition.type)
            {
                productionBalloon.GetComponent<RectTransform>().anchoredPosition = ballonPosition.position;
				productBalloonEffectTr.anchoredPosition = ballonPosition.position;
				// Stops at the first matching entry; with no match the balloon and its effect keep
				// their prefab positions.
				return;
            }
        }
    }

    /// <summary>
    /// 施設建設判定
    /// </summary>
    public void SetBadge(FacilityModel model)
    {
	    // The badge needs both conditions, and the tutorial rule below can still turn it off.
	    var isBadged = model.HasMaterialsToExpand() && model.IsExpansionEnable();

	    // チュートリアル中はドック以外にバッジを表示しない
	    if (!GameManager.IsTutorialEnd && model.Type != FacilityModel.FacilityType.Dock) isBadged = false;
	    badge.SetActive(isBadged);
    }

    public void SetFacilityIconTransparent()
    {
        var color = facilityIcon.color;
        color.a = 0f;
        facilityIcon.color = color;
    }

    public void SetFacilityIcon(Sprite icon)
    {
		facilityIcon.sprite = icon;
        // SetNativeSize resizes the image to the sprite's own size, so icons of different sizes
        // keep their proportions.
        facilityIcon.SetNativeSize();
        // A 0.25 s tween from the current alpha, which SetFacilityIconTransparent sets to 0
        // beforehand.
        facilityIcon.DOFade(1f, 0.25f);
    }

    public void SetTimer(FacilityModel model) {
        var timeSpan = model.Rebuild.GetCompleteTimeSpan();

        // 拡張
        if (timeSpan != System.TimeSpan.Zero) {
			expansionGaugeTr.gameObject.SetActive(true);
            expansionTimer.text = FacilityModel.GetExpantionTime(timeSpan);

			var fillAmount = model.Rebuild.GetSecondsFromRebuildStarted() / (float)model.Rebuild.CompleteSeconds;
            expansionGaugeImage.fillAmount = fillAmount;
        }
        // 拡張完了 またはクリックしたら拡張可能に
        else if (model.State == FacilityModel.FacilityState.Expanding || model.State == FacilityModel.FacilityState.Expanded) {
            expansionTimer.text = "完了";
			expansionGaugeTr.gameObject.SetActive(true);
			expansionGaugeImage.fillAmount = 1;
        } else {
            ExpansionTimer.text = string.Empty;
			expansionGaugeTr.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Serializable so that ballonPositions can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public struct BallonPosition
    {
		public int townId;
        public FacilityModel.FacilityType type;
        public Vector2 position;
    }
}
}
