using System;
using System.ComponentModel;


namespace ZenbeFen.Frameworks.GenericUI.Observers
{
    /// <summary>
    /// Hands out observers and applies their updates on the consumer's thread.
    /// </summary>
    public interface IObserverManager : IDisposable
    {
        IObserver GetObserver(Type observerType, object context, params object[] arguments);

        ISynchronizeInvoke GetObserverUpdatesConsumerSynchronizingObject();
    }
}
