/*
 * Drives one port facility button. Awake routes button clicks to OnClickFacilityButton. Initialize
 * stores the model and placement, positions the balloon, sets the badge, makes the icon
 * transparent and then loads the sprite, which fades the icon in. After that, two per-frame
 * streams run: one refreshes the expansion timer at most once a second while the rebuild time span
 * is not negative, and one reloads the icon each time the facility state changes. Smoke particle
 * systems under this object play when the state is Normal and stop otherwise.
 */
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;

namespace Marine.Menu.Home.Port {
public class FacilityButtonPresenter : MonoBehaviour {

	[SerializeField] private FacilityButtonView view;

	private FacilityModel facilityModel;
	
	private FacilityPlacementDataSet.FacilityPlacementData placementData;

	/// <summary>
	/// The default no-op delegate lets a click that comes before a handler is assigned do nothing
	/// instead of throwing.
	/// </summary>
	public Action<FacilityModel> OnClickFacilityButton = a => {
	};

	public void Awake()
	{
		// The lambda reads facilityModel at click time, so a click before Initialize passes null.
		view.FacilityButton
			.OnClickAsObservableWithTime(0.5f)
			.Subscribe(_ => OnClickFacilityButton(facilityModel));
	}


	public void Initialize(FacilityModel facilityModel, FacilityPlacementDataSet.FacilityPlacementData placementData) {
		this.facilityModel = facilityModel;
		this.placementData = placementData;
		view.SetBallonPosition(facilityModel);
		view.SetBadge(facilityModel);
		// The icon stays invisible until SetFacilityIcon fades it in after the sprite loads.
		view.SetFacilityIconTransparent();

		RefreshView(facilityModel);

		this.UpdateAsObservable()
			.ThrottleFirst(TimeSpan.FromSeconds(1))
			.Select(_ => facilityModel.Rebuild.GetCompleteTimeSpan())
			.Where(x => x.CompareTo(TimeSpan.Zero) >= 0)
			.Subscribe(_ => view.SetTimer(facilityModel));
		
        // DistinctUntilChanged also passes the first state on the first frame, so the icon loads
        // once more right after the load in RefreshView.
        this.UpdateAsObservable()
		    .Select(_ => this.facilityModel.State)
            .DistinctUntilChanged()
		    .Subscribe(x => LoadFacilityIconSprite(this.facilityModel));
	}

	/// <summary>
	/// Moves the basic and production UI out of this object's hierarchy into shared holders, naming
	/// them after the placement type so they can be told apart.
	/// </summary>
	public void MoveUIToAnotherParent(FacilityModel facilityModel, FacilityPlacementDataSet.FacilityPlacementData facilityPlacementData, RectTransform basicUIHolderTr, RectTransform productionUIHolderTr) {
		view.BasicUITr.gameObject.name = string.Format("{0}_BasicUI", facilityPlacementData.Type);
		view.ProductionUITr.gameObject.name = string.Format("{0}_ProductionUI", facilityPlacementData.Type);

		view.BasicUITr.SetParent(basicUIHolderTr);
		view.ProductionUITr.SetParent(productionUIHolderTr);
	}

	public void RefreshView(FacilityModel facilityModel)
	{
		LoadFacilityIconSprite(facilityModel);
		// The name and position come from the stored fields, so RefreshView depends on Initialize
		// having set facilityModel and placementData.
		view.NameText.text = this.facilityModel.Name;
		view.transform.localPosition = placementData.Position;
		view.ProductionBalloon.Initialize(this.facilityModel);
		view.SetBadge(facilityModel);
	}

	private void LoadFacilityIconSprite(FacilityModel facilityModel)
	{
		// AddTo ties the load to this component, so the load is disposed when the component is
		// destroyed.
		HomePortResourceLoader.LoadTownFacilityIcon(facilityModel, false, asset =>
		{
			view.SetFacilityIcon(asset);
			view.SetBadge(facilityModel);

			if (facilityModel.State == FacilityModel.FacilityState.Normal) 
			{
				StartSmoke();
			}
			else 
			{
				StopSmoke();
			}	
            
		}).AddTo(this);
	}

	public void StopSmoke()
	{
		// Only descendants whose names contain Smoke and that carry a ParticleSystem are affected.
		var smokes = gameObject.Descendants()
			.Where(x => x.name.Contains("Smoke"))
			.OfComponent<ParticleSystem>();
            
		foreach (var smoke in smokes)
		{
			if (smoke != null)
			{
				smoke.Stop();
			}
		}
	}

	private void StartSmoke()
	{
		var smokes = gameObject.Descendants()
			.Where(x => x.name.Contains("Smoke"))
			.OfComponent<ParticleSystem>();

		foreach (var smoke in smokes)
		{
			if (smoke != null)
			{
				smoke.Play();
			}
		}
	}

	public void RemoveSmoke()
	{
		// Destroys the matching objects, after which StartSmoke and StopSmoke find nothing to act
		// on.
		gameObject.Descendants().Where(x => x.name.Contains("Smoke")).Destroy();
	}

	public void RefreshProductionBalloon(FacilityModel model)
	{
		view.ProductionBalloon.Refresh();
	}
}
}
