// Stand-in for the Post Processing Stack v1's camera component (UnityEngine.PostProcessing): keeps its profile and
// the depth texture modes asked from outside; draws nothing.
namespace UnityEngine.PostProcessing
{
	public class PostProcessingBehaviour : MonoBehaviour
	{
		public PostProcessingProfile profile;

		public DepthTextureMode ExternalRequiredModeFlags { get; set; }
	}
}
