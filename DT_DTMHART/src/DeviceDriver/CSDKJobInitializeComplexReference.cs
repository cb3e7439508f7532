using Types;
using DeviceDriverAccess;

namespace DeviceDriver
{
    /// <summary>
    /// CSDKJobInitializeComplexReference
    /// </summary>
    public class CSDKJobInitializeComplexReference : CSDKJobBase
    {
        #region Members

        /// <summary>
        /// the attribute value
        /// </summary>
        private CComplexReference _pComplexReference;

        /// <summary>
        /// A raw pointer into native device data; nothing here frees or owns it, so it must outlive
        /// the job.
        /// </summary>
        private unsafe hCddbDevice* _pOnlineDev;

        private string _strTLOString;

        private CDatasetBase _pDataset;

        #endregion // Members


        #region Public Methods

        /// <summary>
        /// Returns the complex reference
        /// </summary>
        public CComplexReference GetComplexReference()
        {
            // Returns the stored reference object itself; changes made through it show up in the
            // job.
            return( _pComplexReference );
        }

        /// <summary>
        /// Returns the online device
        /// </summary>
        public unsafe hCddbDevice* GetCurDevice()
        {
            return( _pOnlineDev );
        }

        /// <summary>
        /// Returns the TLO string
        /// </summary>
        public string GetTLOString()
        {
            // Can be null if the job was never given a TLO string.
            return( _strTLOString );
        }

        /// <summary>
        /// Returns the dataset
        /// </summary>
        public CDatasetBase GetDataset()
        {
            return( _pDataset );
        }

        #endregion // Public Methods
    }    
}
