// Stand-in for UniRx.Toolkit: src only imports the namespace (a using line) and calls nothing in it, so
// ObjectPool<T> is here only so that the namespace exists; it has no members.
namespace UniRx.Toolkit
{
    public abstract class ObjectPool<T> where T : UnityEngine.Component
    {
    }
}
