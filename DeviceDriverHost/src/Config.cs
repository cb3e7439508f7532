/*
 * Holds the device driver's assembly name and its matching DLL file name as constants.
 */
namespace DeviceDriverHost
{
    public class Config
    {
        public const string DeviceDriverAssemblyName = "DT_DTMHART";
        public const string DeviceDriverFileName = "DT_DTMHART.dll";
    }
}
