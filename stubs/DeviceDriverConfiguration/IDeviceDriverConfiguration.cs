// Stand-in for the DeviceDriverConfiguration COM type library, which is not part of the repo.
// It declares only the interface that DMMCommunication and the device driver implement,
// with the members they implement.
namespace DeviceDriverConfiguration
{
    /// <summary>
    /// Settings handed from the DTM to the device driver when it is loaded.
    /// </summary>
    public interface IDeviceDriverConfiguration
    {
        string ZipLibPassword { get; }
        string CustomZipLibPassword { get; }
        bool TimeValueWithScaleAndFormat { get; }
        bool HCFDevices { get; }
        bool EDDLEnhancements { get; }
        bool OfflineSupport { get; }
    }
}
