// Stand-in for the engine's CanvasScaler (UnityEngine.UI): how a canvas scales to the screen; keeps the
// reference resolution and the width/height match.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		[SerializeField] protected float m_MatchWidthOrHeight;

		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
	}
}
