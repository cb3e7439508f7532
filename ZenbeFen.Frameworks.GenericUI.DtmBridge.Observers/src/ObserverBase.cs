using System;
using System.ComponentModel;
using System.Threading;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region ObserverBase

    // Class_Comment_Old: Holds an Observer's value and a reference to
    // its ObserverManagerBase. notifies its Manager of any change so
    // the Manager can take action. The Observer is responsible for
    // updating the current value.
    public abstract class ObserverBase : IObserver
    {
        #region Public

        // Method_Comment_Old: Constructor with no initial value.
        protected ObserverBase(ObserverManagerBase manager)
            : this(manager, null)
        {
        }

        // Method_Comment_Old: Constructor with an initial value.
        protected ObserverBase(ObserverManagerBase manager, object initialValue)
        {
            // The manager receives every update queued by SetValue, so it must exist before any
            // value is set.
            DbC.RequireParameterNotNull(manager);

            _Manager = manager;

            // Notifications stay off until Enabled is set to true, which also raises one catch-up
            // change.
            _Enabled = false;
            _Value = initialValue;
            _IsInvalidated = false;
            _UpdatesCount = 0;
            // Guards _Value, _IsInvalidated, the invoke provider and the parse method against
            // concurrent access.
            _ValueSyncObject = new object();
            _SynchronizeInvokeProvider =  null;
            _ParseNativeValueMethod = null;

            _IsDisposed = false;
        }

        // Method_Comment_Old: Destructor called by the GC.
        ~ObserverBase()
        {
            // Observers could be finalized, because we can not ensure
            // that a child observer is disposed by its parent observer.
            // This mechanism is a fallback to prevent a memory leak.
            Log.Debug(this, string.Format("An observer is finalized as expected: {0}.", GetType()));

            // The finalizer passes false, so derived classes skip work on other managed objects,
            // such as unsubscribing events.
            Dispose(false);
        }

        // Method_Comment_Old: Cleans up unmanaged resources held by an
        // instance of this class.
        public void Dispose()
        {
            // A second Dispose call does nothing. The finalizer is suppressed because cleanup has
            // already run.
            if (!_IsDisposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        // Method_Comment_Old: Cleans up resources held by an
        // instance of this class.
        protected virtual void Dispose(bool disposing)
        {
            // Clearing _Enabled stops further notifications, and dropping the handler list
            // releases the subscribers.
            _Enabled = false;
            _IsDisposed = true;
            _ValueChanged = null;
        }

        public bool IsDisposed
        {
            get
            {
                return _IsDisposed;
            }
        }

        // Property_Comment_Old: This allows one to disable change notifications
        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;

                // Setting true raises a change even if it was already true, so listeners pick up
                // values applied while notifications were off.
                if (_Enabled)
                {
                    PerformValueChanged();
                }
            }
        }

        public object Value
        {
            get
            {
                object value;

                // Uses the same lock as the writers, so a read never sees a value that is only
                // partly updated.
                lock (_ValueSyncObject)
                {
                    value = _Value;
                }

                return value;
            }
        }

        public event EventHandler ValueChanged
        {
            add
            {
                // Delegates are immutable, so each pass builds a new list. The swap happens only
                // if no other thread has replaced the field since it was read; otherwise the pass
                // repeats with the newer list.
                EventHandler originalEventHandler = _ValueChanged;
                EventHandler updatedEventHandler;

                // Serialize access to _ValueChanged, the add,
                // and a substitutable remove callback list
                do
                {
                    updatedEventHandler = originalEventHandler;
                    updatedEventHandler += value;

                    originalEventHandler = Interlocked.CompareExchange<EventHandler>(ref _ValueChanged, updatedEventHandler, originalEventHandler);
                } while (originalEventHandler != updatedEventHandler);
            }
            remove
            {
                // Uses the same retry loop as add. Removing a handler that is not in the list
                // leaves the list unchanged.
                EventHandler originalEventHandler = _ValueChanged;
                EventHandler updatedEventHandler;

                // Serialize access to _ValueChanged, the remove,
                // and a substitutable add callback list
                do
                {
                    updatedEventHandler = originalEventHandler;
                    updatedEventHandler -= value;

                    originalEventHandler = Interlocked.CompareExchange<EventHandler>(ref _ValueChanged, updatedEventHandler, originalEventHandler);
                } while (originalEventHandler != updatedEventHandler);

            }
        }

        // Method_Comment_Old: Routine to handle provider actions when
        // a change of state condition exists.
        public virtual void PerformValueChanged()
        {
            OnValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Counts values that reached the apply step, not values queued by SetValue.
        /// </summary>
        public int UpdatesCount
        {
            get
            {
                return _UpdatesCount;
            }
        }

        // Method_Comment_Old: Changes the initial value of an observer.
        /// If the observer received updates from the DTM than this change is ignored. 
        public void ChangeInitialValue(object value)
        {
            lock (_ValueSyncObject)
            {
                // Once any update has been applied, the DTM value wins and this call is ignored.
                if(UpdatesCount == 0)
                {
                    _Value = value;

                    if (_Enabled)
                    {
                        PerformValueChanged();
                    }
                }
            }
        }

        // Method_Comment_Old: Invalidate the observer's value.
        public void Invalidate()
        {
            lock (_ValueSyncObject)
            {
                // Cleared by the next applied value that changes _Value.
                _IsInvalidated = true;
            }
        }

        public bool IsInvalidated
        {
            get
            {
                bool invalidated;

                lock (_ValueSyncObject)
                {
                    invalidated = _IsInvalidated;
                }

                return invalidated;
            }
        }

        // Class_Comment: Not implemented
        public int IncreaseObserverReferences()
        {
            throw new NotImplementedException();
        }

        // Class_Comment: Not implemented
        public int DecreaseObserverReferences()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Updates are handed to this object through GuiHelper.SafeBeginInvoke before they are
        /// applied.
        /// </summary>
        public void AssignSynchronizeInvokeProvider(ISynchronizeInvoke synchronizeInvokeProvider)
        {
            lock (_ValueSyncObject)
            {
                _SynchronizeInvokeProvider = synchronizeInvokeProvider;
            }
        }

        public void AssingParseNativeValueMethod(ParseNativeValueMethod parseNativeValueMethod)
        {
            DbC.RequireParameterNotNull(this, parseNativeValueMethod);
            // The parse method can be assigned only once per observer, and null is rejected.
            DbC.Require(this, _ParseNativeValueMethod == null, "The '_ParseNativeValueMethod' is already assigned.");

            lock (_ValueSyncObject)
            {
                _ParseNativeValueMethod = parseNativeValueMethod;
            }
        }

        public bool IsParseNativeValueMethodAssigned
        {
            get
            {
                return _ParseNativeValueMethod != null;
            }
        }

        #endregion

        #region Protected

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (CanHandleEvents)
            {
                // The local copy keeps a concurrent remove from nulling the field between the
                // check and the call.
                EventHandler eventHandler = _ValueChanged;

                if (eventHandler != null)
                {
                    eventHandler(this, e);
                }
            }
        }

        // Method_Comment_Old: Sets the value of the observer.
        protected void SetValue(object nativeValue)
        {
            // Does not touch _Value. The manager queues the update, so Value keeps its old value
            // for now.
            _Manager.EnqueueObserverUpdate(this, nativeValue);
        }

        #endregion

        #region Friendly

        // Method_Comment_Old: Sets the value of the observer.
        protected internal void SetValueInternal(object nativeValue)
        {
            try
            {
                // A disposed observer drops the value and only logs it.
                if (_IsDisposed)
                {
                    if (Log.IsEnabledFor.Error(this))
                    {
                        Log.Error(this, "Attempt to call SetValue() for disposed object.");

                        if (nativeValue != null)
                        {
                            Log.Error(this, "nativeValue " + nativeValue.ToString());
                        }
                    }

                    return;
                }

                // When CanHandleEvents is false, the value is dropped without logging.
                if (CanHandleEvents)
                {
                    bool occurred;

                    lock (_ValueSyncObject)
                    {
                        SetValueDelegate setValueDelegate = SetValueInternal;
                        // If the call was handed to the synchronizing object, this pass ends. The
                        // value is applied on the pass where no hand-off happens.
                        occurred = GuiHelper.SafeBeginInvoke(SynchronizingObject, setValueDelegate, new object[] { nativeValue });

                        // We still hold _ValueSyncObject which is important
                        if (!occurred)
                        {
                            // Counted before parsing, so an update the parse method reports as
                            // unchanged still blocks ChangeInitialValue. For example, three
                            // updates with one reported change give UpdatesCount 3 and one
                            // notification.
                            _UpdatesCount++;

                            if (_ParseNativeValueMethod != null)
                            {
                                // The observer wants a dedicated value object.
                                ParseNativeValueMethodArgs args = new ParseNativeValueMethodArgs(this, nativeValue);

                                _ParseNativeValueMethod(args);

                                // The parse method decides whether this counts as a change. If it
                                // does not, _Value and the invalidated flag stay as they are.
                                if (args.ValueChanged)
                                {
                                    _Value = args.Value;
                                    _IsInvalidated = false;

                                    // Handlers run while the lock is held. Monitor locks are
                                    // reentrant, so a handler on this thread can still read Value.
                                    if (_Enabled)
                                    {
                                        PerformValueChanged();
                                    }
                                }
                            }
                            else
                            {
                                _Value = nativeValue;
                                _IsInvalidated = false;

                                if (_Enabled)
                                {
                                    PerformValueChanged();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing or from handlers ends up here instead of reaching the
                // caller.
                ErrorHelper.UnrecoverableError(this, ex);
            }
        }

        /// <summary>
        /// Derived classes may narrow this to stop delivery; the base excludes only disposed
        /// observers.
        /// </summary>
        protected virtual bool CanHandleEvents
        {
            get
            {
                return !IsDisposed;
            }
        }

        /// <summary>
        /// Diagnostic text for derived classes; the base adds none.
        /// </summary>
        protected virtual string Summary
        {
            get
            {
                return string.Empty;
            }
        }

        internal ISynchronizeInvoke SynchronizingObject
        {
            get
            {
                return _SynchronizeInvokeProvider;
            }
        }

        #endregion

        #region Private

        // Member_Comment_Old: The current value of the observer.
        private bool _Enabled;
        private object _Value;

        // Member_Comment_Old: Set when the current value needs to be invalidated.
        private bool _IsInvalidated;

        // Member_Comment_Old: Number of updates for the current observer.
        private int _UpdatesCount;

        // Member_Comment_Old: Indicates whether the instance has been
        // previously disposed
        private volatile bool _IsDisposed;

        // Member_Comment_Old: Synchronization object for value
        private readonly object _ValueSyncObject;

        private ISynchronizeInvoke _SynchronizeInvokeProvider;
        private ParseNativeValueMethod _ParseNativeValueMethod;

        // Member_Comment_Old: The observer's manager that it gets its data from.
        private readonly ObserverManagerBase _Manager;

        private EventHandler _ValueChanged;

        #endregion

        #region Nested types

        #region SetValueDelegate

        /// <summary>
        /// Matches SetValueInternal, so the method can be passed to SafeBeginInvoke with its
        /// argument array.
        /// </summary>
        private delegate void SetValueDelegate(object nativeValue);

        #endregion

        #endregion
    }

    #endregion
}
