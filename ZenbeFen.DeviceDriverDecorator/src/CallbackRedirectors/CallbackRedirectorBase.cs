/*
 * Turns device-driver callbacks into calls on an SDK observer, wrapping the value first and then
 * reporting to an ObserverManagerBase so that non-permanent observers are removed after their
 * first update. Subclasses hold the SDK delegate, expose it through Observer as the key the
 * manager files them under, and call GetWrappedValue and then UpdateObserverManager from their
 * update handler.
 */
using System;
using ZenbeFen.DeviceDriverDecorator.Interface;
using ZenbeFen.DeviceDriverDecorator.ObserverManagement;
using Types;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.DeviceDriverDecorator.WrappedAttrValues;

namespace ZenbeFen.DeviceDriverDecorator.CallbackRedirectors
{
    public abstract class CallbackRedirectorBase
    {
        #region Attributes

        ObserverManagerBase _observerManager;
        IDeviceDriverDecorator _deviceDriverDecorator;
        protected IRouter _router;
        bool _isPermanent;

        #endregion

        public CallbackRedirectorBase(IDeviceDriverDecorator deviceDriverDecorator, ObserverManagerBase observerManager, IRouter router, bool isPermanent)
        {
            // Only the observer manager and router are checked; the decorator is used only when an
            // enum list is wrapped.
            DbC.RequireParameterNotNull(this, observerManager);
            DbC.RequireParameterNotNull(this, router);
            
            _deviceDriverDecorator = deviceDriverDecorator;
            _observerManager = observerManager;
            _router = router;
            _isPermanent = isPermanent;
        }

        #region methods

        /// <summary>
        /// Enum lists get a new AttrValueEnumList bound to the decorator's original device driver.
        /// Menu items, ranges and any other kind are returned as they are.
        /// </summary>
        protected IAttributeValueBase GetWrappedValue(IAttributeValueBase value)
        {
            IAttributeValueBase wrapped = null;

            if (value != null)
            {
                if (value is IAttrValueEnumList)
                {
                    wrapped = new AttrValueEnumList((IAttrValueEnumList)value, _deviceDriverDecorator.GetOriginalDeviceDriver);
                }
                else if (value is IAttrValueMenuItems)
                {
                    wrapped = value;
                }
                else if (value is IAttrValueRange)
                {
                    wrapped = value;
                }
                else
                {
                    // we do not know this kind of attribute - we do not wrap it
                    wrapped = value;
                }
            }
            else
            {
                // A null value logs a warning and throws, so the SDK observer and the manager are
                // never reached for it.
                Log.Warn(this, "Received an update, but the value was null.");
                throw new Exception("Received null as value for an update.");
            }

            return wrapped;
        }

        protected void UpdateObserverManager(int tloAttributeId)
        {
            // The manager unregisters this redirector for the attribute only when IsPermanent is
            // false.
            _observerManager.UpdateReceived(tloAttributeId, this);
        }

        #endregion

        #region properties

        public bool IsPermanent
        {
            get
            {
                return _isPermanent;
            }
        }

        /// <summary>
        /// Key under which the manager stores this redirector in its per-attribute table, so two
        /// redirectors with the same SDK delegate count as duplicates.
        /// </summary>
        public abstract object Observer
        {
            get;
        }

        #endregion
    }
}
