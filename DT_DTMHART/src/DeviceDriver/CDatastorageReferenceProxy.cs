/*
 * Proxy to a data storage that is named by a TLO name; the constructor records only the dataset.
 */
using System;
using System.Runtime.InteropServices;
using DeviceDriverConfiguration;
using DeviceDriverAccess;


namespace DeviceDriver
{
    /// <summary>
    /// Description of CDataStorageReferenceProxy.
    /// (former class name: CDataStorage_Reference_SplittedReadOut)
    /// </summary>
	[ComVisible(false)]
    public class CDataStorageReferenceProxy : CDataStorageReferenceBase
    {
        unsafe hCcollection* _collection;
        UInt32 _itemId;
        CDatasetBase _pDataset;

        /// <summary>
        /// The dataset goes to the base constructor and is also kept locally in _pDataset.
        /// </summary>
        public CDataStorageReferenceProxy(string strTLOName, CDatasetBase pDataset) : base(strTLOName, pDataset)
        {
            _pDataset = pDataset;
        }
	}
}
