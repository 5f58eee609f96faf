// Stand-in for DOTween's control extensions (DG.Tweening.TweenExtensions): play, kill and ask a tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t.active) t.isPlaying = true;
			return t;
		}

		/// <summary>Stops the tween for good; with complete, it first jumps to its end (callbacks included).</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			t?.DoKill(complete);
		}

		/// <summary>Whether the tween is alive, playing and not yet complete.</summary>
		public static bool IsPlaying(this Tween t)
		{
			return t.active && t.isPlaying && !t.isComplete;
		}
	}
}
