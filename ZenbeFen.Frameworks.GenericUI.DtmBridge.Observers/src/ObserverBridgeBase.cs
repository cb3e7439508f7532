/*
 * Keeps no state of its own apart from the reference to the wrapped observer. The enabled flag,
 * subscribers, update count, invalidation and reference counts all live on that observer. Two
 * wrappers over the same concrete observer therefore share all of it, and disposing either one
 * disposes the shared observer. Subclasses read the same untyped value through the protected
 * Observer and cast it.
 */
using System;
using System.ComponentModel;
using ZenbeFen.Frameworks.GenericUI.Observers;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region ObserverBridgeBase
    // Class_Comment: Base of the typed observer wrappers. Every IObserver member is handed on
    // to the wrapped (concrete) observer; subclasses add the typed Value.
    public abstract class ObserverBridgeBase : IObserver
    {
        #region Public

        protected ObserverBridgeBase(IObserver concreteObserver)
        {
            // The precondition check runs before the reference is stored. Because the field is
            // readonly, the wrapped observer can never be swapped after construction.
            DbC.RequireParameterNotNull(concreteObserver);
            _Observer = concreteObserver;
        }

        public object Value { get { return _Observer.Value; } }

        /// <summary>
        /// Handlers are added to and removed from the wrapped observer itself. Removing a handler
        /// through the wrapper therefore works only with the same delegate that was added.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { _Observer.ValueChanged += value; }
            remove { _Observer.ValueChanged -= value; }
        }

        public bool Enabled
        {
            get { return _Observer.Enabled; }
            set { _Observer.Enabled = value; }
        }

        public bool IsDisposed { get { return _Observer.IsDisposed; } }

        public void Dispose()
        {
            // Disposal goes to the virtual Dispose(bool), so a subclass override also runs.
            // IsDisposed afterwards reports the wrapped observer's state.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void PerformValueChanged() { _Observer.PerformValueChanged(); }

        public int UpdatesCount { get { return _Observer.UpdatesCount; } }

        public void ChangeInitialValue(object value) { _Observer.ChangeInitialValue(value); }

        public void Invalidate() { _Observer.Invalidate(); }

        public bool IsInvalidated { get { return _Observer.IsInvalidated; } }

        /// <summary>
        /// The count returned is the wrapped observer's, so every wrapper over one observer changes
        /// the same count.
        /// </summary>
        public int IncreaseObserverReferences() { return _Observer.IncreaseObserverReferences(); }

        public int DecreaseObserverReferences() { return _Observer.DecreaseObserverReferences(); }

        public void AssignSynchronizeInvokeProvider(ISynchronizeInvoke synchronizeInvokeProvider)
        {
            _Observer.AssignSynchronizeInvokeProvider(synchronizeInvokeProvider);
        }

        public void AssingParseNativeValueMethod(ParseNativeValueMethod parseNativeValueMethod)
        {
            _Observer.AssingParseNativeValueMethod(parseNativeValueMethod);
        }

        public bool IsParseNativeValueMethodAssigned { get { return _Observer.IsParseNativeValueMethodAssigned; } }

        #endregion

        #region Protected

        // Disposing the wrapper disposes the wrapped observer.
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _Observer.Dispose();
            }
        }

        // The wrapped observer.
        protected IObserver Observer
        {
            get { return _Observer; }
        }

        #endregion

        private readonly IObserver _Observer;
    }
    #endregion
}
