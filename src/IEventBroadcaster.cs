/*
 * Observer-style contract: IEventListener instances subscribe or unsubscribe, and Notify signals
 * them.
 */
namespace Dazzle.Model {
    public interface IEventBroadcaster {
        void Subscribe(IEventListener eventListener);
        void UnSubscribe(IEventListener eventListener);
        void Notify();
    }
}
