using System;

using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;

using SDK=SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
    /// <summary>
    /// This class is an observer for a data source info attribute.
    /// </summary>
    public class SdkDtmDataSourceInfoObserver : SdkObserver
    {
        #region Constants

        /// <summary>
        /// Name of Dataset lock state database variable.
        /// </summary>
        internal static readonly string DatasetLockStateVariableName = "__DDC__DATASETLOCKSTATE";

        #endregion Constants

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkDtmDataSourceInfoObserver"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="sdkObserver">The SDK observer to decorate while initializing this instance.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <param name="synchronizeInvokeProvider">The sync invoke provider.</param>
        /// <exception cref="ArgumentNullException">
        ///		<para><paramref name="manager"/> is a null reference.</para>
        ///		<para>-or-</para>
        ///		<para><paramref name="sdkObserver"/> is a null reference.</para>
        /// </exception>
        internal SdkDtmDataSourceInfoObserver(
            ObserverManagerBase manager,
            SDK.ISDKObserver sdkObserver,
            IDtmDataSourceInfo initialValue,
            System.ComponentModel.ISynchronizeInvoke synchronizeInvokeProvider)
            : base(manager, SDK.enumSDKStdAttributeObserver.daqUserLevel, sdkObserver, initialValue, synchronizeInvokeProvider)
        {
            // The base is given daqUserLevel here, the same attribute the user info observer
            // passes, though this class parses a lock flag.
            base.AssingParseNativeValueMethod(new ParseNativeValueMethod(this.ParseNativeValueToDtmDataSourceInfoValue));
        }
        #endregion Initialization

        #region Private Methods
        /// <summary>
        /// Parses the native value to Dtm data source info value.
        /// </summary>
        /// <param name="arguments">The parsing arguments.</param>
        private void ParseNativeValueToDtmDataSourceInfoValue(ParseNativeValueMethodArgs arguments)
        {
            // A null native value leaves the current lock state as it is.
            if (arguments.NativeValue != null)
            {
                try
                {
                    // Any nonzero value counts as locked, e.g. 0 gives unlocked and 1 or 5 give
                    // locked.
                    bool isDatasetLocked = (Convert.ToInt32(arguments.NativeValue) == 0) ? false : true;

                    IDtmDataSourceInfo observedDataSourceInfo = (IDtmDataSourceInfo)arguments.Value;
                    DtmDataSourceState observedDataSourceState = observedDataSourceInfo.DataSourceState;

                    if (isDatasetLocked)
                    {
                        // Only the Locked flag is changed; the other DataSourceState flags are
                        // carried over as they are.
                        observedDataSourceState |= DtmDataSourceState.Locked;
                    }
                    else
                    {
                        observedDataSourceState &= ~DtmDataSourceState.Locked;
                    }

                    // A new info object is built instead of changing the current one, and the data
                    // source type is copied from it unchanged.
                    IDtmDataSourceInfo newObservedDataSourceInfo =
                        new DtmDataSourceInfo(observedDataSourceInfo.DataSourceType, observedDataSourceState);

                    // The new value is stored only when CompareTo reports a difference, so a
                    // repeated notification is not propagated.
                    if (observedDataSourceInfo.CompareTo(newObservedDataSourceInfo) != 0)
                    {
                        arguments.Value = newObservedDataSourceInfo;
                    }
                }
                catch (Exception exception)
                {
                    DbC.Fail(this, "Failed to parse dataset lock state.", exception);
                }
            }
        }
        #endregion Private Methods
    }
}
