// Stand-in for UniRx.Async: src only imports the namespace (a using line) and calls nothing in it, so
// UniTask is here only so that the namespace exists; it has no members.
namespace UniRx.Async
{
    public struct UniTask
    {
    }
}
