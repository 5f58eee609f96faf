// Stand-in for the engine's BaseRaycaster (UnityEngine.EventSystems): base of the raycasters that find what
// a pointer is over. Nothing is rendered, so no raycasts are done; the component keeps its enabled state.
namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
