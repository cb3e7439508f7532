/*
 * Observer requests are handed to a subclass factory. Values that arrive from any thread are
 * collected in one queue, which a single ApplyUpdates call drains on the consumer's thread.
 * _Updates serves as the lock for both the queue and _ApplyPending, which keeps at most one drain
 * outstanding at a time. Dispose stops observer creation and drops the values still queued.
 */
using System;
using System.Collections;
using System.ComponentModel;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Observers;

using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    /// <summary>
    /// Creates observers through OnCreateCustomObserver (the subclass's factory) and applies the
    /// values that they receive, in arrival order, on the thread of SynchronizingObject.
    /// </summary>
    public abstract class ObserverManagerBase : IObserverManager
    {
        /// <summary>
        /// The consumer's synchronizing object; null applies updates on the calling thread.
        /// </summary>
        public ISynchronizeInvoke SynchronizingObject { get; set; }

        public bool IsDisposed
        {
            get { return _IsDisposed; }
        }

        public IObserver GetObserver(Type observerType, object context, params object[] arguments)
        {
            DbC.RequireParameterNotNull(this, observerType);
            // Once disposed, the manager returns null without calling the factory.
            if (_IsDisposed)
            {
                return null;
            }
            // The params array travels as a single object in Arguments. If no override sets
            // e.Observer, the caller receives null.
            CreateCustomObserverEventArgs e = new CreateCustomObserverEventArgs(observerType, context, arguments);
            OnCreateCustomObserver(e);
            return e.Observer;
        }

        public ISynchronizeInvoke GetObserverUpdatesConsumerSynchronizingObject()
        {
            return SynchronizingObject;
        }

        /// <summary>
        /// Queues the value for the observer and applies the queue on the consumer's thread.
        /// </summary>
        public void EnqueueObserverUpdate(ObserverBase observer, object nativeValue)
        {
            bool post;
            lock (_Updates)
            {
                _Updates.Enqueue(new DictionaryEntry(observer, nativeValue));
                // Only the first value after the queue goes idle posts a drain. For example, if
                // values A and B arrive before the drain runs, A sets the flag and posts. B sees
                // the flag and only enqueues. The one drain then applies A and then B.
                post = !_ApplyPending;
                _ApplyPending = true;
            }
            // If SafeBeginInvoke reports that it posted nothing, the queue is drained at once on
            // the calling thread. Meanwhile other callers see _ApplyPending set and only enqueue.
            if (post && !GuiHelper.SafeBeginInvoke(SynchronizingObject, new MethodInvoker(ApplyUpdates), new object[0]))
            {
                ApplyUpdates();
            }
        }

        public void Dispose()
        {
            if (!_IsDisposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag is set first so GetObserver stops creating observers. The queue is cleared
            // under the lock, so a running drain finds it empty and stops after its current item.
            _IsDisposed = true;
            lock (_Updates)
            {
                _Updates.Clear();
            }
            SynchronizingObject = null;
        }

        /// <summary>
        /// Sets e.Observer; the base creates none.
        /// </summary>
        protected virtual void OnCreateCustomObserver(CreateCustomObserverEventArgs e)
        {
        }

        private void ApplyUpdates()
        {
            while (true)
            {
                DictionaryEntry update;
                lock (_Updates)
                {
                    // The flag is cleared under the same lock as the emptiness check. An enqueue
                    // that comes after this therefore sees false and posts a fresh drain, so no
                    // value is left stranded in the queue.
                    if (_Updates.Count == 0)
                    {
                        _ApplyPending = false;
                        return;
                    }
                    update = (DictionaryEntry)_Updates.Dequeue();
                }
                ((ObserverBase)update.Key).SetValueInternal(update.Value);
            }
        }

        private delegate void MethodInvoker();

        private readonly Queue _Updates = new Queue();
        private bool _ApplyPending;
        private bool _IsDisposed;
    }

    /// <summary>
    /// A request for an observer of ObserverType on Context; the handler sets Observer.
    /// </summary>
    public class CreateCustomObserverEventArgs : EventArgs
    {
        /// <summary>
        /// The arguments parameter is typed object; GetObserver passes its whole params array here.
        /// </summary>
        public CreateCustomObserverEventArgs(Type observerType, object context, object arguments)
        {
            _ObserverType = observerType;
            _Context = context;
            _Arguments = arguments;
        }

        public Type ObserverType
        {
            get { return _ObserverType; }
        }

        public object Context
        {
            get { return _Context; }
        }

        public object Arguments
        {
            get { return _Arguments; }
        }

        public IObserver Observer { get; set; }

        private readonly Type _ObserverType;
        private readonly object _Context;
        private readonly object _Arguments;
    }
}
