// Stand-in for UniRx.Diagnostics: src only imports the namespace (a using line) and calls nothing in it,
// so ObservableLogger is here only so that the namespace exists; it has no members.
namespace UniRx.Diagnostics
{
    public class ObservableLogger
    {
    }
}
