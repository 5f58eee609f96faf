// Stand-in for DOTween's hidden runner component (DG.Tweening): a DontDestroyOnLoad object, made on first use,
// whose Update (run by the engine stand-in's frame loop) moves the tweens on by the frame's time.
using UnityEngine;

namespace DG.Tweening
{
	internal sealed class TweenRunner : MonoBehaviour
	{
		private static TweenRunner instance;

		internal static void Ensure()
		{
			if (instance != null) return;
			var go = new GameObject("[DOTween]");
			instance = go.AddComponent<TweenRunner>();
			DontDestroyOnLoad(go);
		}

		private void Update()
		{
			TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
		}
	}
}
