/*
 * Base for wrapped attribute values: it holds the original enum list and a device driver, both set
 * once in the constructor and read by subclasses through protected properties.
 */
using Types;
using DeviceDriverAccess;

namespace ZenbeFen.DeviceDriverDecorator.WrappedAttrValues
{
    public abstract class WrappedAttrValue
    {
        #region Attributes

        IAttrValueEnumList _referenceItem;
        IDeviceDriver _deviceDriver;

        #endregion

        public WrappedAttrValue(IAttrValueEnumList reference, IDeviceDriver deviceDriver)
        {
            _referenceItem = reference;
            _deviceDriver = deviceDriver;
        }

        #region Properties

        protected IAttrValueEnumList ReferenceItem
        {
            get { return _referenceItem; }
        }

        protected IDeviceDriver DeviceDriver
        {
            get { return _deviceDriver; }
        }

        #endregion
    }
}
