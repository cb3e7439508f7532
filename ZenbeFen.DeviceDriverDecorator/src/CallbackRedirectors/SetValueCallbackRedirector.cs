using ZenbeFen.DeviceDriverDecorator.Interface;
using ZenbeFen.DeviceDriverDecorator.ObserverManagement;
using Types;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.DeviceDriverDecorator.CallbackRedirectors
{
    /// <summary>
    /// Forwards set-value completion callbacks. It is always non-permanent, so it is dropped after
    /// one callback.
    /// </summary>
    public class SetValueCallbackRedirector : CallbackRedirectorBase
    {
        #region Attributes

        tSetValueCallBack _sdkObserver;
        tSetValueCallBack _deviceDriverObserver;

        #endregion


        public SetValueCallbackRedirector(IDeviceDriverDecorator deviceDriverDecorator, ObserverManagerBase observerManager, IRouter router, tSetValueCallBack sdkObserver)
            :
            base(deviceDriverDecorator, observerManager, router, false) // the SetValueCallback is not permanent
        {
            DbC.RequireParameterNotNull(this, sdkObserver);

            _sdkObserver = sdkObserver;
            _deviceDriverObserver = new tSetValueCallBack(Update);
        }


        #region methods

        /// <summary>
        /// Same order as the common redirector: wrap, notify the SDK, then unregister using the
        /// unmapped Attr.
        /// </summary>
        void Update(IAttributeValueBase value, tParamFlags enFlags, int Attr, eOnOfflineIdx enStatus)
        {
            int mappedId = _router.GetModifiedTLOAttributeId(Attr);
            IAttributeValueBase wrappedValue = GetWrappedValue(value);

            // we have to call the observer before we call UpdateObserverManager, because if the update comes
            // from an QueryUpdateValue, the blocking thread should get the answer first before the register is removed. 
            _sdkObserver(wrappedValue, enFlags, mappedId, enStatus);

            // callback was called - we can remove the observer if its not permanent
            UpdateObserverManager(Attr);
        }
 
        #endregion

        #region properties

        /// <summary>
        /// The delegate to pass to the device driver for a set-value request.
        /// </summary>
        public tSetValueCallBack DeviceDriverObserver
        {
            get
            {
                return _deviceDriverObserver;
            }
        }

        public override object Observer
        {
            get
            {
                return _sdkObserver;
            }
        }

        #endregion
    }
}
