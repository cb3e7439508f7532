// Stand-in for the client of the vendor's licence server (CWGenericBase.CLicense2), which is not
// part of the repo, nor is the server. No licence server answers it: a client can be attached, but
// no licence is ever granted, so IsLicensed is always false. No key, setting or start changes that.

namespace CWGenericBase
{
    /// <summary>
    /// The licence client of a DTM.
    /// </summary>
    public class CLicense2 : System.IDisposable
    {
        private readonly string _serverName;
        private string _client;

        public CLicense2(CWBaseDTM dtm, string licenseServerName)
        {
            _serverName = licenseServerName;
        }

        /// <summary>
        /// Attaches the client (device name, developer key, licence, version) to the licence server.
        /// </summary>
        public bool AttachClient(string clientName, string developerKey, string licenseKey, string version, string serverMessage)
        {
            _client = clientName;
            return true;
        }

        /// <summary>
        /// Always false: no licence server grants a licence.
        /// </summary>
        public bool IsLicensed
        {
            get { return false; }
        }

        public void DetachClient()
        {
            _client = null;
        }

        public void Dispose()
        {
            DetachClient();
        }
    }
}
