/*
 * Lets the user drag a null object along one world axis by grabbing one of three arrow handles.
 * Initialize registers a per-frame update. Each frame it scales the arrow root by camera distance,
 * starts a drag when a left click hits an arrow, moves the object along that arrow's axis while
 * the button is held, and ends the drag on release. The drag start, each moved position and the
 * drag end are published as world positions. Axis lines show during a drag unless SetLineAlways
 * keeps them on all the time.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectCursor : MonoBehaviour
	{
		[SerializeField, Header("矢印")]
		private Transform arrow;
		[SerializeField, Header("X軸方向の矢印のTransform")]
		private Transform arrowX;
		[SerializeField, Header("Y軸方向の矢印のTransform")]
		private Transform arrowY;
		[SerializeField, Header("Z軸方向の矢印のTransform")]
		private Transform arrowZ;
		[SerializeField, Header("X軸方向のラインのTransform")]
		private Transform lineX;
		[SerializeField, Header("Y軸方向のラインのTransform")]
		private Transform lineY;
		[SerializeField, Header("Z軸方向のラインのTransform")]
		private Transform lineZ;
		[SerializeField, Header("アイコンの親オブジェクトのTransform")]
		private Transform iconParentTransform;
		[SerializeField, Header("ヌルオブジェクトの球のTransform")]
		private Transform sphereTransform;

		private NullObjectArrowType currentArrowType;

		private Vector3 clickStartMouseWorldPosition;
		private Vector3 clickStartWorldPosition;
		private bool isDrag;
		private bool alwaysLine;

		private Vector3 baseArrowScale;

		private Subject<Vector3> onStartArrowDragSubject = new Subject<Vector3>();
		private Subject<Vector3> onChangePositionSubject = new Subject<Vector3>();
		private Subject<Vector3> onFinishArrowDragSubject = new Subject<Vector3>();

		public void Initialize()
		{
			// Arrow size grows linearly with camera distance; at distance 20 the arrow root scale
			// is 0.3 on each axis.
			this.baseArrowScale = Vector3.one * 0.015f;
			this.lineX.gameObject.SetActive(false);
			this.lineY.gameObject.SetActive(false);
			this.lineZ.gameObject.SetActive(false);
			this.SetArrowActive(false);

			this.UpdateAsObservable()
				.Subscribe(_ =>
					{
						float dis = (Camera.main.transform.position - this.transform.position).magnitude;

						this.arrow.transform.localScale = this.baseArrowScale * dis;

						// The click test runs before the drag step, so a successful click's own
						// frame already moves the object, by zero because the mouse delta is zero.
						if (Input.GetMouseButtonDown(0))
						{
							this.TryDrag();
						}

						if (this.isDrag)
						{
							Vector3 mousePosition = Input.mousePosition;
							// A fixed depth of 10 turns the screen point into a world point.
							// TryDrag uses the same depth, so the start point and the current
							// point are comparable.
							mousePosition.z = 10.0f;
							Vector3 mouseInWorldPos = Camera.main.ScreenToWorldPoint(mousePosition);

							// Mouse travel at depth 10 is multiplied by camera distance times
							// 0.09. At distance 20, a 1-unit mouse move shifts the object 1.8
							// units.
							Vector3 worldPosition = this.clickStartWorldPosition + (mouseInWorldPos - this.clickStartMouseWorldPosition) * dis * 0.09f;

							// Only the grabbed axis is written; the other two coordinates keep
							// their current values.
							switch (this.currentArrowType)
							{
								case NullObjectArrowType.X:
									this.transform.SetPositionX(worldPosition.x);
									break;
								case NullObjectArrowType.Y:
									this.transform.SetPositionY(worldPosition.y);
									break;
								case NullObjectArrowType.Z:
									this.transform.SetPositionZ(worldPosition.z);
									break;
							}
							// Fires on every frame of a drag, even when the mouse has not moved.
							this.onChangePositionSubject.OnNext(this.transform.position);
						}

						// A release with no active drag does nothing.
						if (Input.GetMouseButtonUp(0))
						{
							if (this.isDrag)
							{
								this.EndDrag();
							}
						}
					}).AddTo(this.gameObject);
		}

		public void SetLineAlways(bool always)
		{
			this.alwaysLine = always;
			if (this.alwaysLine)
			{
				this.lineX.gameObject.SetActive(true);
				this.lineY.gameObject.SetActive(true);
				this.lineZ.gameObject.SetActive(true);
			}
			else
			{
				this.lineX.gameObject.SetActive(false);
				this.lineY.gameObject.SetActive(false);
				this.lineZ.gameObject.SetActive(false);
			}
		}

		public void SetSphereScale(Vector3 localScale)
		{
			this.sphereTransform.localScale = localScale;
		}

		public System.IObservable<Vector3> OnStartArrowDragAsObservable()
		{
			return this.onStartArrowDragSubject;
		}

		public System.IObservable<Vector3> OnChangePositionAsObservable()
		{
			return this.onChangePositionSubject;
		}

		public System.IObservable<Vector3> OnFinishArrowDragAsObservable()
		{
			return this.onFinishArrowDragSubject;
		}

		public void SetArrowActive(bool active)
		{
			this.arrowX.gameObject.SetActive(active);
			this.arrowY.gameObject.SetActive(active);
			this.arrowZ.gameObject.SetActive(active);
		}

		public void SetIconEulerAngles(Vector3 eulerAngles)
		{
			this.iconParentTransform.eulerAngles = eulerAngles;
		}

		public Vector3 GetIconEulerAngles()
		{
			return this.iconParentTransform.eulerAngles;
		}

		public void SetIcon(Transform icon)
		{
			// The icon is reparented and zeroed, so SetIconEulerAngles rotates it through the
			// parent.
			icon.SetParent(this.iconParentTransform);
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localEulerAngles = Vector3.zero;
		}

		private void TryDrag()
		{
			Vector3 mousePosition = Input.mousePosition;
			mousePosition.z = 10.0f;
			Vector3 mouseInWorldPos = Camera.main.ScreenToWorldPoint(mousePosition);

			RaycastHit raycastHit;
			Vector3 dir = mouseInWorldPos - Camera.main.transform.position;
			// The ray runs from the camera through the cursor point. Only the nearest hit counts,
			// so another collider in front of an arrow prevents the drag.
			bool hitRay = Physics.Raycast(Camera.main.transform.position, dir, out raycastHit);
			if (hitRay)
			{
				this.clickStartMouseWorldPosition = mousePosition;
				// The object's position at grab time is the origin that all drag offsets are added
				// to.
				this.clickStartWorldPosition = this.transform.position;

				this.clickStartMouseWorldPosition = mouseInWorldPos;
				if (raycastHit.transform.Equals(this.arrowX))
				{
					this.isDrag = true;
					this.currentArrowType = NullObjectArrowType.X;
					this.lineX.gameObject.SetActive(true);
				}
				else if (raycastHit.transform.Equals(this.arrowY))
				{
					this.isDrag = true;
					this.currentArrowType = NullObjectArrowType.Y;
					this.lineY.gameObject.SetActive(true);
				}
				else if (raycastHit.transform.Equals(this.arrowZ))
				{
					this.isDrag = true;
					this.currentArrowType = NullObjectArrowType.Z;
					this.lineZ.gameObject.SetActive(true);
				}
			}

			if (this.isDrag)
			{
				this.onStartArrowDragSubject.OnNext(this.transform.position);
			}
		}

		private void EndDrag()
		{
			this.isDrag = false;

			// With always-on lines they stay visible; otherwise all three are hidden, not just the
			// dragged axis.
			if (!this.alwaysLine)
			{
				this.lineX.gameObject.SetActive(false);
				this.lineY.gameObject.SetActive(false);
				this.lineZ.gameObject.SetActive(false);
			}

			this.onFinishArrowDragSubject.OnNext(this.transform.position);
		}
	}
}
