/*
 * Holds the assembly version string as a compile-time constant, hidden from COM.
 */
namespace Galleza.SDKModule.NE107Control.VersionInfo
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class VersionInformation
    {
        public const string ASSEMBLY_VERSION = "1.0.6049.8";
    }
}
