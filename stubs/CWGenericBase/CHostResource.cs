// Stand-in for the vendor's DTM framework resources (CWGenericBase.CHostResource and
// ICompResource), which are not part of the repo: the host resource serves the labels the DTM
// asks for from HostResource.resx beside this file (key "<section>.<label>").
using System.Resources;
using DeviceDriverAccess;
using ZenbeFen.BaseDefinitions;

namespace CWGenericBase
{
    /// <summary>
    /// A resource manager of a DTM: labels by section and name.
    /// </summary>
    public interface ICompResource
    {
        string GetResourceLabel(string section, string key, DATASET dataSet);
    }

    /// <summary>
    /// The labels of the host (the framework): function names and messages.
    /// </summary>
    public class CHostResource : ICompResource
    {
        /// <summary>The standard functions.</summary>
        public enum Function { Online, Offline, Observe, Diagnosis }

        private static readonly ResourceManager Labels = new ResourceManager("CWGenericBase.HostResource", typeof(CHostResource).Assembly);

        /// <summary>The device driver of the DTM instance.</summary>
        public IDeviceDriver DeviceDriver { get; set; }

        /// <summary>
        /// The label; null if there is none.
        /// </summary>
        public string GetResourceLabel(string section, string key, DATASET dataSet)
        {
            return Labels.GetString(section + "." + key);
        }

        public void Release()
        {
            DeviceDriver = null;
        }
    }
}
