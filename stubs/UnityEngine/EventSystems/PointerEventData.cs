// Stand-in for the engine's PointerEventData (UnityEngine.EventSystems): where and how a pointer (touch or
// mouse) acts; a test builds one to tap or drag through the handlers.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public InputButton button { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public bool dragging { get; set; }
		public bool eligibleForClick { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public Vector2 scrollDelta { get; set; }

		public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
	}
}
