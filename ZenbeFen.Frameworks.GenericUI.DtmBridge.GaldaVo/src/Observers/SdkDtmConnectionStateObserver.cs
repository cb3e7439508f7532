using System;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using CoDIA.Infrastructure.DesignByContract;
using SDK = SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
    /// <summary>
    /// This class is an observer for DTM connection state.
    /// </summary>
    public sealed class SdkDtmConnectionStateObserver : ObserverBase
    {
        #region Private Fields

        /// <summary>
        /// Backing field for the <see cref="SdkDtmConnectionStateObserver.SdkDtmBridge">SdkDtmBridge</see> property.
        /// </summary>
        private SdkDtmBridgeBase _SdkDtmBridge;

        #endregion Private Fields

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkDtmConnectionStateObserver"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="sdkDtmBridge">The SDK DTM bridge.</param>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="manager"/> is a null reference (Nothing in Visual Basic).</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="sdkDtmBridge"/> is a null reference (Nothing in Visual Basic).</para>
        /// </exception>
        internal SdkDtmConnectionStateObserver(
            ObserverManagerBase manager,
            SdkDtmBridgeBase sdkDtmBridge)
            : base(manager, DtmConnectionState.Disconnected)
        {
            // No null check is made here; a null bridge throws NullReferenceException on the next
            // line.
            _SdkDtmBridge = sdkDtmBridge;

            // The bridge's user interface is used for marshalling only if it implements
            // ISynchronizeInvoke; otherwise null is passed.
            this.AssignSynchronizeInvokeProvider(_SdkDtmBridge.DtmUserInterface as System.ComponentModel.ISynchronizeInvoke);
            this.AssingParseNativeValueMethod(new ParseNativeValueMethod(this.ParseNativeValueToDtmConnectionStateValue));

            // The handler is attached before the current state is read, so a change raised between
            // the two steps still reaches SetValue and is not lost.
            _SdkDtmBridge.SdkConnectionStateChanged += this.OnSdkDtmBridgeConnectionStateChanged;
            // The observer starts at Disconnected from the base constructor and is moved at once
            // to the bridge's actual state.
            this.SetValue(_SdkDtmBridge.SdkConnectionState);
        }
        #endregion Initialization

        #region Overridable Methods (Disposal)
        /// <summary>
        /// Releases resources or cleans up unmanaged resources used by the <see cref="SdkDtmConnectionStateObserver"/> object.
        /// </summary>
        /// <param name="disposing">
        /// 	<para><see langword="true"/> if the method is called from <see cref="IDisposable.Dispose">Dispose</see> method;</para>
        /// 	<para>otherwise, <see langword="false"/>.</para>
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching runs only on explicit disposal; during finalization the bridge may
                // already be collected, so it is not touched then.
                _SdkDtmBridge.SdkConnectionStateChanged -= this.OnSdkDtmBridgeConnectionStateChanged;
            }

            // The reference is cleared on both paths so the observer no longer holds the bridge.
            _SdkDtmBridge = null;

            base.Dispose(disposing);
        }
        #endregion Overridable Methods (Disposal)

        #region Private Methods

        /// <summary>
        /// Parses the native value to DTM connection state value.
        /// </summary>
        /// <param name="arguments">The parsing arguments.</param>
        private void ParseNativeValueToDtmConnectionStateValue(ParseNativeValueMethodArgs arguments)
        {
            try
            {
                // The direct unboxing cast has no null check; a null or differently typed native
                // value throws and is reported through the catch below.
                SDK.enumSDKConnectionState sdkConnectionState =
                    (SDK.enumSDKConnectionState)arguments.NativeValue;

                DtmConnectionState observedConnectionState;
                switch (sdkConnectionState)
                {
                    case SDK.enumSDKConnectionState.SDKConnectionStateDisconnected:
                        // The SDK's offline state maps to NotConnected, not to the Disconnected
                        // value used as the initial state.
                        observedConnectionState = DtmConnectionState.NotConnected;
                        break;
                    case SDK.enumSDKConnectionState.SDKConnectionStateConnected:
                        observedConnectionState = DtmConnectionState.Connected;
                        break;
                    case SDK.enumSDKConnectionState.enumSDK_DTMConnectionStateConnecting:
                        observedConnectionState = DtmConnectionState.Connecting;
                        break;
                    default:
                        throw new InvalidOperationException(String.Format("Unknown native value is received: {0}.", sdkConnectionState));
                }

                if ((DtmConnectionState)arguments.Value != observedConnectionState)
                {
                    arguments.Value = observedConnectionState;
                }
            }
            catch (Exception exception)
            {
                DbC.Fail(this, "Failed to parse connection state.", exception);
            }
        }
        #endregion Private Methods

        #region Event Handling

        /// <summary>
        /// Reloads the DTM connection state value from the SDK DTM bridge.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnSdkDtmBridgeConnectionStateChanged(object sender, EventArgs e)
        {
            // The event arguments carry no state, so the value is always reread from the bridge.
            this.SetValue(_SdkDtmBridge.SdkConnectionState);
        }
        #endregion Event Handling
    }
}
