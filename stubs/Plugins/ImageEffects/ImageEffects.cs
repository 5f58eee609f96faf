// Stand-in for the Standard Assets image effects (UnityStandardAssets.ImageEffects): camera effect components
// that keep their settings (enabled, bloom intensity) and draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
	}

	public class BloomOptimized : MonoBehaviour
	{
		public float intensity;
	}

	public class MotionBlur : MonoBehaviour
	{
	}
}
