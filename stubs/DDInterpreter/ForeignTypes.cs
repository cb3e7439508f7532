// Stand-ins for vendor libraries of the device driver that are not part of the repo, compiled into
// DT_DTMHART beside the DD interpreter stand-in: the device classification codes, the EDD time
// value and the device type plug-ins. Only the members the driver uses.
using System;

namespace EDDInfrastructure
{
    /// <summary>
    /// Device families of the device classification.
    /// </summary>
    public enum ClassificationCode
    {
        ANALYTICAL = 1,
        FLOW = 2,
        LEVEL = 3,
        PRESSURE = 4,
        TEMPERATURE = 5,
        VALVE = 6,
        POSITIONER = 7,
        INTEROPERABLE = 8,
        SPECIALTY = 9,
    }
}

namespace ZenbeFen.EddDataTypes
{
    /// <summary>
    /// An immutable EDD time value.
    /// </summary>
    public sealed class EddTimeValue
    {
        private readonly object _value;

        public EddTimeValue(object value)
        {
            _value = value;
        }

        public object Value
        {
            get { return _value; }
        }

        public override string ToString()
        {
            return Convert.ToString(_value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace ZenbeFen.EddCustomStyle
{
    /// <summary>
    /// The device type plug-ins of a dataset.
    /// </summary>
    public sealed class DeviceTypePlugins
    {
    }
}
