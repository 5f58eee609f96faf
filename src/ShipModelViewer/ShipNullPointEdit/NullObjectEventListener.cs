/*
 * Singleton relay: Set pushes an event to everyone currently subscribed through
 * OnListenEventAsObservable; a plain Subject keeps no history, so later subscribers miss earlier
 * events.
 */
using UniRx;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    public class NullObjectEventListener : SingletonClass<NullObjectEventListener>
    {
        private Subject<NullObjectEvent> onEventSubject = new Subject<NullObjectEvent>();

        public void Set(NullObjectEvent type)
        {
            onEventSubject.OnNext(type);
        }

        public System.IObservable<NullObjectEvent> OnListenEventAsObservable()
        {
            return onEventSubject;
        }
    }
}
