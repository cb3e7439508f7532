/*
 * Exposes driver settings through IDeviceDriverConfiguration as read-only virtual properties; each
 * field keeps its initializer, so both strings return null and every flag returns false unless a
 * subclass overrides.
 */
using System.Runtime.InteropServices;
using DeviceDriverConfiguration;

public class CDeviceDriverConfiguration : IDeviceDriverConfiguration
{
    private string _ZipLibPassword = null;
    private string _CustomZipLibPassword = null;
    private bool _OfflineSupport = false;
    private bool _EDDLEnhancements = false;
    private bool _HCFDevices = false;

    public virtual string ZipLibPassword
    {
        get
        {
            return _ZipLibPassword;
        }
    }
    public virtual string CustomZipLibPassword
    {
        get
        {
            return _CustomZipLibPassword;
        }
    }
    public virtual bool OfflineSupport
    {
        // U1 marshals the bool as one byte for unmanaged callers instead of the default four-byte
        // BOOL; the other flag getters do the same.
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return _OfflineSupport;
        }
    }
    public virtual bool TimeValueWithScaleAndFormat
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            // No backing field, so this is fixed at false.
            bool bTimeValueWithScaleAndFormat = false;
            return bTimeValueWithScaleAndFormat;
        }
    }
    public virtual bool EDDLEnhancements
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return _EDDLEnhancements;
        }
    }
    public virtual bool HCFDevices
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return _HCFDevices;
        }
    }
}
