// Stand-in for DOTween's getter and setter delegates (DG.Tweening.Core): how DOTween.To reads and writes a value.
namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}
