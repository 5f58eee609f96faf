// Stand-in for the engine's BaseMeshEffect (UnityEngine.UI): base of mesh effects; knows the Graphic on the
// same GameObject and marks its mesh dirty when the effect is switched on or off.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		private Graphic m_Graphic;

		protected Graphic graphic
		{
			get
			{
				if (m_Graphic == null) m_Graphic = GetComponent<Graphic>();
				return m_Graphic;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (graphic != null) graphic.SetVerticesDirty();
		}

		protected override void OnDisable()
		{
			if (graphic != null) graphic.SetVerticesDirty();
			base.OnDisable();
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}
}
