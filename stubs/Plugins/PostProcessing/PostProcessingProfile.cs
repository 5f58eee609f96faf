// Stand-in for the Post Processing Stack v1's profile asset (UnityEngine.PostProcessing): an asset that cameras
// are given; the game reads none of its effect settings.
namespace UnityEngine.PostProcessing
{
	public class PostProcessingProfile : ScriptableObject
	{
	}
}
