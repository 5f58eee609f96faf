// Stand-in for the engine's AxisEventData and MoveDirection (UnityEngine.EventSystems): the data of a
// navigation move event (IMoveHandler).
namespace UnityEngine.EventSystems
{
	public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { moveDir = MoveDirection.None; }

		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }
	}
}
