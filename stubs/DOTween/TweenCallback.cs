// Stand-in for DOTween's TweenCallback (DG.Tweening): the callbacks of tweens and sequences.
namespace DG.Tweening
{
	public delegate void TweenCallback();
}
