/*
 * Drives a viewer scene for checking a ship model. It takes the model under the holder, or a test
 * prefab chosen by button, and classifies it by name prefix. It then attaches trail, flag, smoke
 * and airplane effects at marker children found by name. UI buttons toggle forward motion, swivel
 * turrets and fire cannon, torpedo and anti-aircraft effects, and submerge submarines. Animations
 * run as UniRx per-frame subscriptions that complete after their duration and then invoke a
 * callback, so firing is chained after rotation. Problems with marker or model names are appended
 * to an on-screen message log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine.Rendering;
using System;
using Unity.Linq;

namespace ShipModelChecker{
	public class Ship3DModelCheckSceneManager : MonoBehaviour {

		[SerializeField] Transform seaTr;
		[SerializeField] Transform shipModelHolderTr;
		[SerializeField] Transform cannonLargePrefabTr;
		[SerializeField] Transform cannonMediumPrefabTr;
		[SerializeField] Transform cannonSmallPrefabTr;
		[SerializeField] Transform cannonMicroPrefabTr;
		[SerializeField] Transform aagunPrefabTr;
		[SerializeField] Transform flagPrefabTr;
		[SerializeField] Transform smokePrefabTr;
		[SerializeField] Transform shipTrailFrontPrefabTr;
		[SerializeField] Transform shipTrailRearPrefabTr;
		[SerializeField] Transform airplanePrefabTr;
		[SerializeField] Transform torpedoPrefabTr;
		[SerializeField] Transform[] testModelPrefabTrArray;
		[SerializeField] Button moveShipButton, cameraButton, cannonButton, torpedoButton, aagunButton, switchUnderwaterButton, testModelButton;
		[SerializeField] Text shipCategoryText, messageText;
		[SerializeField] Material debugNormalsMaterial;
		[SerializeField] Shader[] dependencyShaders;

    	/// <summary>
    	/// Toggled by the move button; while true, each Update pushes the holder forward.
    	/// </summary>
    	bool isShipMoving;
		bool isUnderwater;
		
		/// <summary>
		/// Current ship model; marker searches, effect spawns and cleanup all work on its direct
		/// children, so it has to be set before a button that uses it is clicked.
		/// </summary>
		Transform shipModelTr;
		Animator shipAnimator;

		/// <summary>
		/// Set from 1 to 6 by SetShipCategory from the name prefix; 6 (submarine) changes the
		/// torpedo and underwater buttons, and the value picks the cannon effect in FireCannon.
		/// </summary>
		int shipCategory;
		/// <summary>
		/// Index of the next test prefab to spawn; it wraps to 0 after the last entry.
		/// </summary>
		int testModelCurrentIndex;

		void Start(){
			moveShipButton.OnClickAsObservable()
			.Subscribe(x=> {isShipMoving = !isShipMoving;});
			cameraButton.OnClickAsObservable()
			.Subscribe(x=> {});
			cannonButton.OnClickAsObservable()
			.Subscribe(x=> { 
					RotateTurret();
			});
			torpedoButton.OnClickAsObservable()
			.Subscribe(x=> { 
					// Submarines fire straight from their SSSUM mounts; other ships first swing
					// their launchers, which fire when the swing completes.
					if(shipCategory == 6){
						ShootTorpedoSS();
					}
					else{
						RotateSum();
					}
			});
			aagunButton.OnClickAsObservable()
			.Subscribe(x=> { 
					ShootAntiAirGun();
			});
			switchUnderwaterButton.OnClickAsObservable()
			.Subscribe(x=> { 
					// Only submarines submerge: going under removes the spawned effects and hides
					// the sea, and surfacing restores both.
					if(shipCategory == 6){
						isUnderwater = !isUnderwater;
						PutTrailsFlagsSmokes(!isUnderwater);
						seaTr.gameObject.SetActive(!isUnderwater);
					}
			});
			testModelButton.OnClickAsObservable()
			.Subscribe(x=> {
					// Clears the previous model and everything attached to it before the next
					// prefab is placed at the holder's origin.
					shipModelHolderTr.gameObject.Children().Destroy(false, false);
					shipModelTr = Instantiate(testModelPrefabTrArray[testModelCurrentIndex], shipModelHolderTr, false);
					shipModelTr.localPosition = Vector3.zero;
					shipModelTr.localRotation = Quaternion.identity;
					// The category has to be set before effects are placed, because the smoke,
					// airplane and submarine rules depend on it.
					SetShipCategory();
					PutTrailsFlagsSmokes(true);
					// Example with three prefabs: successive clicks spawn indices 0, 1, 2, then 0
					// again.
					testModelCurrentIndex += 1;
					if(testModelCurrentIndex >= testModelPrefabTrArray.Length){
						testModelCurrentIndex = 0;
					}
			});
			this.UpdateAsObservable()
			.Subscribe(x=> {
					if(isShipMoving){
						// Fixed 0.005 units per frame along the holder's forward axis, so the
						// speed follows the frame rate.
						shipModelHolderTr.position += shipModelHolderTr.forward*0.005f;
					}
			});
			this.LateUpdateAsObservable()
			.Subscribe(x=> {
					// Runs in LateUpdate so the camera aims at the holder after this frame's
					// movement, one unit above its origin.
					Camera.main.transform.LookAt(shipModelHolderTr.position + Vector3.up);
			});
			Vector3 previousTouchPos = Input.mousePosition;
			this.UpdateAsObservable()
			.TakeWhile(_ => Input.GetMouseButton (0))
			.Select(_ => new Vector2 (Input.mousePosition.x - previousTouchPos.x, Input.mousePosition.y - previousTouchPos.y))
			.Subscribe(diff => {
					previousTouchPos = Input.mousePosition;
			});
			// With no model under the holder, the category and effects are skipped; the button
			// subscriptions above are already active at this point.
			if(shipModelHolderTr.childCount == 0){
				AddMessage("艦モデルをShipHolder直下においてください");
				return;
			}
			shipModelTr = shipModelHolderTr.GetChild(0);
			SetShipCategory();
			PutTrailsFlagsSmokes(true);
		}

		/// <summary>
		/// With isShow true, spawns effect prefabs as children of the model at markers found by
		/// Transform.Find, which searches only direct children; each missing marker adds a message
		/// instead. With false, removes every direct child whose name ends in "(Clone)", the suffix
		/// Unity gives instantiated objects, so the effects go while the model's own parts stay.
		/// </summary>
		void PutTrailsFlagsSmokes(bool isShow){
			if(isShow){
				Transform bowForwardTr = shipModelTr.Find("FRT01");
				if(bowForwardTr != null){
					Vector3 bowForwardLocalPos = bowForwardTr.localPosition;
					Transform shipTrailFrontTr = Instantiate(shipTrailFrontPrefabTr, shipModelTr, false);
					// Keeps the bow marker's x and z but fixes the height at 0.04.
					shipTrailFrontTr.localPosition = new Vector3(bowForwardLocalPos.x, 0.04f, bowForwardLocalPos.z);
				}
				else{
					AddMessage("FRT01が直下にありません");
				}
				Transform scrollBackTr = shipModelTr.Find("SCW01");
				if(scrollBackTr != null){
					Vector3 scrollBackLocalPos = scrollBackTr.localPosition;
					Transform shipTrailRearTr = Instantiate(shipTrailRearPrefabTr, shipModelTr, false);
					// The rear trail is centered on x = 0 at the stern marker's z, 0.06 high.
					shipTrailRearTr.localPosition = new Vector3(0, 0.06f, scrollBackLocalPos.z);
				}
				else{
					AddMessage("SCW01が直下にありません");
				}
				Transform flagHolderTr = shipModelTr.Find("FLAG01");
				if(flagHolderTr != null){
					Vector3 flagHolderLocalPos = flagHolderTr.localPosition;
					Transform flagTr = Instantiate(flagPrefabTr, shipModelTr, false);
					flagTr.localEulerAngles = new Vector3(0, 270f, 0);
					// Turned 270 degrees about Y and set 0.05 back along local z from the marker.
					flagTr.localPosition = flagHolderLocalPos + new Vector3(0, 0, -0.05f);
				}
				else{
					AddMessage("FLAG01が直下にありません");
				}
				// Submarines get no smoke; other ships get one smoke per child whose name starts
				// with SMK0, and a warning if there are none.
				if(shipCategory != 6){
					int smokeHolderCount = 0;
					for(int i = 0 ; i < shipModelTr.childCount ; i++){
						Transform childTr = shipModelTr.GetChild(i);
						if(childTr.name.StartsWith("SMK0")){
							Vector3 smokeHolderLocalPos = childTr.localPosition;
							Transform smokeTr = Instantiate(smokePrefabTr, shipModelTr, false);
							smokeTr.localPosition = smokeHolderLocalPos;
							smokeHolderCount += 1;
						}
					}
					if(smokeHolderCount == 0){
						AddMessage("SMK0Xが直下にひとつもありません");
					}
				}
				// Only carriers get an airplane, placed 0.065 above the LNC01 marker.
				if(shipCategory == 2){
					Transform airplaneHolderTr = shipModelTr.Find("LNC01");
					if(airplaneHolderTr != null){
						Vector3 airplaneHolderLocalPos = airplaneHolderTr.localPosition;
						Transform airplaneTr = Instantiate(airplanePrefabTr, shipModelTr, false);
						airplaneTr.localPosition = airplaneHolderLocalPos + new Vector3(0, 0.065f, 0);
					}
					else{
						AddMessage("LNC01が直下にありません");
					}
				}
			}
			else{
				shipModelTr.gameObject.Children()
				.Where(x=> x.name.EndsWith("(Clone)"))
				.Destroy(false, false);
			}
		}

		/// <summary>
		/// Maps the first two letters of the model name to a category and label: bb 1, cv 2, ca 3,
		/// cl 4, dd 5, ss 6. Any other prefix shows the label in red and adds a message.
		/// </summary>
		void SetShipCategory(){
			if(shipModelTr != null){
				if(shipModelTr.name.StartsWith("bb")){
					shipCategory = 1;
					shipCategoryText.text = "戦艦";
					shipCategoryText.color = Color.white;
				}
				else if(shipModelTr.name.StartsWith("cv")){
					shipCategory = 2;
					shipCategoryText.text = "空母";
					shipCategoryText.color = Color.white;
				}
				else if(shipModelTr.name.StartsWith("ca")){
					shipCategory = 3;
					shipCategoryText.text = "重巡";
					shipCategoryText.color = Color.white;
				}
				else if(shipModelTr.name.StartsWith("cl")){
					shipCategory = 4;
					shipCategoryText.text = "軽巡";
					shipCategoryText.color = Color.white;
				}
				else if(shipModelTr.name.StartsWith("dd")){
					shipCategory = 5;
					shipCategoryText.text = "駆逐艦";
					shipCategoryText.color = Color.white;
				}
				else if(shipModelTr.name.StartsWith("ss")){
					shipCategory = 6;
					shipCategoryText.text = "潜水艦";
					shipCategoryText.color = Color.white;
				}
				else{
					shipCategoryText.text = "？？？";
					shipCategoryText.color = Color.red;
					AddMessage("モデルの名前が適切でない可能性があります。bb,cv,ca,cl,dd,ssから始まる必要があります。");
				}
			}
		}

		/// <summary>
		/// Front turrets turn from 0 to -90 degrees about Y and rear turrets from -180 to -90, both
		/// over 2 seconds. Barrels elevate from 0 to -20 about X over 3 seconds in parallel, so
		/// each barrel fires from its first CANF0 child when its elevation ends, after the turret
		/// has stopped.
		/// </summary>
		void RotateTurret(){
			foreach(GameObject turretFront in shipModelTr.gameObject.Children()
			.Where(x=> x.name.StartsWith("TURRETF0") || x.name.StartsWith("TURRETFL0"))){
					RotateY(turretFront.transform, 0, -90f, 2, null);
					foreach(GameObject barrel in turretFront.Children()
					.Where(x=> x.name.StartsWith("BARREL"))){
							RotateX(barrel.transform, 0, -20f, 3, ()=> {
									GameObject cannonFlashHolder = barrel.Children()
									.FirstOrDefault(x=> x.name.StartsWith("CANF0"));
									if(cannonFlashHolder != null){
										FireCannon(cannonFlashHolder.transform);
									}
							});
					}
			}
			foreach(GameObject turretBack in shipModelTr.gameObject.Children()
			.Where(x=> x.name.StartsWith("TURRETB0") || x.name.StartsWith("TURRETBL0"))){
					RotateY(turretBack.transform, -180f, -90f, 2, null);
					foreach(GameObject barrel in turretBack.Children()
					.Where(x=> x.name.StartsWith("BARREL"))){
							RotateX(barrel.transform, 0, -20f, 3, ()=> {
									GameObject cannonFlashHolder = barrel.Children()
									.FirstOrDefault(x=> x.name.StartsWith("CANF0"));
									if(cannonFlashHolder != null){
										FireCannon(cannonFlashHolder.transform);
									}
							});
					}
			}
		}

		/// <summary>
		/// Launchers turn like the turrets over 2 seconds; then each launcher, front or rear,
		/// spawns a torpedo at its first child whose name starts with SUMF0.
		/// </summary>
		void RotateSum(){
			foreach(GameObject sumFront in shipModelTr.gameObject.Children()
			.Where(x=> x.name.StartsWith("SUMF0") || x.name.StartsWith("SUMFL0"))){
					RotateY(sumFront.transform, 0, -90f, 2, ()=>{
							GameObject sumFrontR = sumFront.Children()
							.FirstOrDefault(x=> x.name.StartsWith("SUMF0"));
							if(sumFrontR != null){
								PutTorpedo(sumFrontR.transform);
							}
					});
			}
			foreach(GameObject sumBack in shipModelTr.gameObject.Children()
			.Where(x=> x.name.StartsWith("SUMB0") || x.name.StartsWith("SUMBL0"))){
					RotateY(sumBack.transform, -180f, -90f, 2, ()=>{
							GameObject sumFrontR = sumBack.Children()
							.FirstOrDefault(x=> x.name.StartsWith("SUMF0"));
							if(sumFrontR != null){
								PutTorpedo(sumFrontR.transform);
							}
					});
			}
		}

		/// <summary>
		/// Submarine tubes do not turn: every SUMF0 child of each SSSUM mount launches at once.
		/// </summary>
		void ShootTorpedoSS(){
			foreach(GameObject sssum in shipModelTr.gameObject.Children()
			.Where(x=> x.name.StartsWith("SSSUM"))){
					foreach(GameObject sumFrontR in sssum.Children()
					.Where(x=> x.name.StartsWith("SUMF0"))){
							PutTorpedo(sumFrontR.transform);
					}
			}

		}

		/// <summary>
		/// Anti-aircraft mounts on any of the four prefixes fire from the first AAGF0 child of each
		/// AABARREL0 barrel.
		/// </summary>
		void ShootAntiAirGun (){
			foreach(GameObject aagun in shipModelTr.gameObject.Children()
			.Where(x=> x.name.StartsWith("AAGUNF") || x.name.StartsWith("AAGUNB") || x.name.StartsWith("AAGUNR") || x.name.StartsWith("AAGUNL"))){
					foreach(GameObject barrel in aagun.Children()
					.Where(x=> x.name.StartsWith("AABARREL0"))){
							GameObject flashHolder = barrel.Children()
							.FirstOrDefault(x=> x.name.StartsWith("AAGF0"));
							if(flashHolder != null){
								FireAAgun(flashHolder.transform);
							}
					}
			}
		}
	
		/// <summary>
		/// Elapsed time is summed from realtimeSinceStartup deltas, so Time.timeScale does not slow
		/// it. Each frame sets the angle by Lerp with time/duration before adding the delta;
		/// TakeWhile completes once time reaches duration, and then the completion callback runs.
		/// Example: start 0, end -20, duration 3 gives -10 at time 1.5. The other two axes are set
		/// to zero.
		/// </summary>
		void RotateX(Transform targetTr, float startValue, float endValue, float duration, Action onCompleted = null){
			float time = 0;
			float lastRealTime = Time.realtimeSinceStartup;
			this.UpdateAsObservable()
			.TakeWhile(_=>time < duration)
			.Subscribe(_=> {
					float rate = Mathf.Lerp(startValue, endValue, time/duration);
					targetTr.transform.localEulerAngles = new Vector3(rate, 0, 0);
					time += Time.realtimeSinceStartup - lastRealTime;
					lastRealTime = Time.realtimeSinceStartup;
			}, ()=>{
					if(onCompleted != null){
						onCompleted();
					}
			});
		}
		
		/// <summary>
		/// Same timing as RotateX on the Y axis; for a rear turret, -180 to -90 over 2 seconds
		/// gives -135 at time 1.
		/// </summary>
		void RotateY(Transform targetTr, float startValue, float endValue, float duration, Action onCompleted = null){
			float time = 0;
			float lastRealTime = Time.realtimeSinceStartup;
			this.UpdateAsObservable()
			.TakeWhile(_=>time < duration)
			.Subscribe(_=> {
					float rate = Mathf.Lerp(startValue, endValue, time/duration);
					targetTr.transform.localEulerAngles = new Vector3(0, rate, 0);
					time += Time.realtimeSinceStartup - lastRealTime;
					lastRealTime = Time.realtimeSinceStartup;
			}, ()=>{
					if(onCompleted != null){
						onCompleted();
					}
			});
		}

		/// <summary>
		/// Moves from the starting position along the target's current forward axis by moveDistance
		/// times the elapsed fraction, e.g. 0.5 units at half the duration when moveDistance is 1.
		/// </summary>
		void MoveForward(Transform targetTr, float moveDistance, float duration, Action onCompleted = null){
			float time = 0;
			float lastRealTime = Time.realtimeSinceStartup;
			Vector3 targetOrgPos = targetTr.position;
			this.UpdateAsObservable()
			.TakeWhile(_=>time < duration)
			.Subscribe(_=> {
					float rate = Mathf.Lerp(0, 1, time/duration);
					targetTr.position = targetOrgPos + targetTr.forward * moveDistance * rate;
					time += Time.realtimeSinceStartup - lastRealTime;
					lastRealTime = Time.realtimeSinceStartup;
			}, ()=>{
					if(onCompleted != null){
						onCompleted();
					}
			});
		}

		/// <summary>
		/// Picks the muzzle effect size by category; carriers (2), submarines (6) or any other
		/// value return without spawning. The effect is unparented and takes the marker's world
		/// position and rotation.
		/// </summary>
		void FireCannon(Transform targetNull){
			Transform prefabTr = null;
			switch(shipCategory){
				case 1:
				prefabTr = Instantiate(cannonLargePrefabTr);
				break;
				case 3:
				prefabTr = Instantiate(cannonMediumPrefabTr);
				break;
				case 4:
				prefabTr = Instantiate(cannonSmallPrefabTr);
				break;
				case 5:
				prefabTr = Instantiate(cannonMicroPrefabTr);
				break;
			}
			if(prefabTr == null){
				return;
			}
			prefabTr.position = targetNull.position;
			prefabTr.rotation = targetNull.rotation;
		}

		/// <summary>
		/// The torpedo waits 1 second, runs 1 unit forward over 2 seconds, then is destroyed 1
		/// second later, about 4 seconds in all. AddTo ties the timer subscription to the torpedo's
		/// GameObject, so the subscription is disposed if the torpedo is destroyed first.
		/// </summary>
		void PutTorpedo(Transform targetNull){
			Transform prefabTr = Instantiate(torpedoPrefabTr);
			prefabTr.position = targetNull.position;
			prefabTr.rotation = targetNull.rotation;
			Observable.Timer(TimeSpan.FromSeconds(1))
			.Subscribe(_=> {
					MoveForward(prefabTr, 1f, 2, ()=>{
							Destroy(prefabTr.gameObject, 1f);
					});

			})
			.AddTo(prefabTr);
		}

		/// <summary>
		/// Spawned unparented at the marker's world position and rotation.
		/// </summary>
		void FireAAgun(Transform targetNull){
				Transform prefabTr = Instantiate(aagunPrefabTr);
				prefabTr.position = targetNull.position;
				prefabTr.rotation = targetNull.rotation;
		}

		/// <summary>
		/// Each message is appended on a new line after the earlier ones, so the log grows with
		/// every warning.
		/// </summary>
		void AddMessage(string message){
			messageText.text += string.Format("\n{0}", message);
		}

	}
}
