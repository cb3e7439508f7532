using System;
using System.ComponentModel;

using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Observers
{
    /// <summary>
    /// An observed value that an observer manager keeps up to date; implemented by ObserverBase and
    /// forwarded by ObserverBridgeBase.
    /// </summary>
    public interface IObserver : IDisposable
    {
        object Value { get; }

        event EventHandler ValueChanged;

        bool Enabled { get; set; }

        bool IsDisposed { get; }

        void PerformValueChanged();

        int UpdatesCount { get; }

        void ChangeInitialValue(object value);

        void Invalidate();

        bool IsInvalidated { get; }

        int IncreaseObserverReferences();

        int DecreaseObserverReferences();

        void AssignSynchronizeInvokeProvider(ISynchronizeInvoke synchronizeInvokeProvider);

        void AssingParseNativeValueMethod(ParseNativeValueMethod parseNativeValueMethod);

        bool IsParseNativeValueMethodAssigned { get; }
    }
}
