/*
 * Wraps an ISDKObserverCallback in a sealed, serializable, COM-visible class that forwards each
 * Update call unchanged to the wrapped callback.
 */
#region Using

using System;
using System.Runtime.InteropServices;
using SDKTYPELIBLib;
using CoDIA.Infrastructure.DesignByContract;

#endregion

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers {
    [Serializable]
    [ComVisible(true)]
    public sealed class SdkObserverCallbackPureWrapper : ISDKObserverCallback {
        // --- Construction

        public SdkObserverCallbackPureWrapper(ISDKObserverCallback callback) {
            // A null callback is rejected here, so Update calls it without a check.
            DbC.RequireParameterNotNull(this, callback);
            _Callback = callback;
        }

        // --- ISDKObserverCallback Members

        public void Update(int hObserver, object varNewValue) {
            _Callback.Update(hObserver, varNewValue);
        }

        // --- Private

        [NonSerialized]
        private readonly ISDKObserverCallback _Callback;
    }
}
