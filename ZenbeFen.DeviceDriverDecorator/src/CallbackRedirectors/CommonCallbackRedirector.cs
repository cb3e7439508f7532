using ZenbeFen.DeviceDriverDecorator.ObserverManagement;
using ZenbeFen.DeviceDriverDecorator.Interface;
using Types;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.DeviceDriverDecorator.CallbackRedirectors
{
    /// <summary>
    /// Forwards value-change callbacks from the device driver to one SDK observer.
    /// </summary>
    public class CommonCallbackRedirector : CallbackRedirectorBase
    {
        #region attributes

        tObserverCallBack _sdkObserver;
        tObserverCallBack _deviceDriverObserver;

        #endregion

        public CommonCallbackRedirector(IDeviceDriverDecorator deviceDriverDecorator, ObserverManagerBase observerManager, IRouter router, tObserverCallBack sdkObserver, bool isPermanent)
            :
            base(deviceDriverDecorator, observerManager, router, isPermanent)
        {
            DbC.RequireParameterNotNull(this, sdkObserver);
            _sdkObserver = sdkObserver;
            // This delegate is what gets handed to the device driver, and it routes each callback
            // into Update.
            _deviceDriverObserver = new tObserverCallBack(Update);
        }

        #region methods

        /// <summary>
        /// The SDK observer receives the mapped id, but the observer manager is keyed by the
        /// unmapped Attr. A GetWrappedValue exception on null stops both steps.
        /// </summary>
        void Update(IAttributeValueBase value, tAttributeFlags enAttrflags, tParamFlags enParamflags, int Attr, eOnOfflineIdx enStatus)
        {
            Log.Debug(this, "Received update for 0x" + Attr.ToString("X8"));
            int mappedId = _router.GetModifiedTLOAttributeId(Attr); 
            IAttributeValueBase wrappedValue = GetWrappedValue(value);
            
            // we have to call the observer before we call UpdateObserverManager, because if the update comes
            // from an QueryUpdateValue, the blocking thread should get the answer first before the register is removed. 
            _sdkObserver(wrappedValue, enAttrflags, enParamflags, mappedId, enStatus);

            // callback was called - we can remove the observer if its not permanent
            UpdateObserverManager(Attr);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Hand this to the device driver, not the SDK observer, so that wrapping and
        /// unregistration happen.
        /// </summary>
        public tObserverCallBack DeviceDriverObserver
        {
            get
            {
                return _deviceDriverObserver;
            }
        }

        /// <summary>
        /// Returns the SDK delegate, so it serves as the registration key.
        /// </summary>
        public override object Observer
        {
            get { return _sdkObserver; }
        }

        #endregion
    }
}
