// Stand-in for the host TLO enums of the DeviceDriverAccess type library, which is not part of the
// repo. Written from their only user, the driver's CDatasetExtension.cs, which combines them as bit
// flags.
namespace DeviceDriverAccess.HostTLOs
{
    /// <summary>
    /// State of the dataset, published in the TLO_DatasetInitializationState TLO.
    /// </summary>
    [System.Flags]
    public enum eDatasetInitializationState : uint
    {
        Uninitialized = 0,
        DatasetValid = 0x1,
        DatasetInvalid = 0x2,
    }

    /// <summary>
    /// Requests written to the dataset initialization TLO.
    /// </summary>
    [System.Flags]
    public enum eRequestDatasetInitialization : uint
    {
        RequestOnline = 0x1,
        FinishOnline = 0x2,
        UpdateSource = 0x4,
        Offline = 0x8,
    }
}
