using System;
using System.Collections;
using DeviceDriverAccess;
using CoDIA.Infrastructure.DesignByContract;

namespace DeviceDriver
{
    #region CDataStorageReferenceBase

    /// <summary>
    /// Base class for all storage reference objects.<br/>
    /// AddReference and RemoveReference keep the references in both directions.
    /// </summary>
    public class CDataStorageReferenceBase : CDataStorage
    {
        /// <summary>
        /// The TLO ID of the current instance
        /// </summary>
        private short _shTLOID;
        /// <summary>
        /// Holds all storage objects that this instance refers to.
        /// </summary>
        private ArrayList _alComplexReferences;
        /// <summary>
        /// The dataset hosting this reference
        /// </summary>
        protected CDatasetBase _pDataset;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strTLOName">The TLO name of the reference</param>
        /// <param name="pDataset">The dataset hosting this reference</param>
        public CDataStorageReferenceBase(string strTLOName, CDatasetBase pDataset) : base(strTLOName)
        {
            _alComplexReferences = new ArrayList();
            _pDataset = pDataset;
        }

        /// <summary>
        /// adds a reference of the pIB to the list of observed CDataStorage Objects 
        /// </summary>
        /// <param name="pIB">hCitemBase of the Parameter that our reference refers to</param>
        protected unsafe void AddObjectToObservedList(hCitemBase* pIB)
        {
            // Registers the parameter's storage in the dataset, creating it if needed, and links
            // it both ways through AddReference.
            CDataStorage pDataStorage = null;

            CAssertion.Assert(this._pDataset != null);
            // A null pIB adds nothing.
            if (pIB != null)
            {
                // AddId returns null for id 0, which the following check guards against.
                pDataStorage = _pDataset.AddId((int)Module.GetItemId(pIB), new string(Module.GetStringChars(Module.GetItemName(pIB))));

                CAssertion.Assert(pDataStorage != null);
                if (pDataStorage != null)
                {
                    AddReference(pDataStorage);
                }
            }
        }
        /// <summary>
        /// Sets the TLO ID of the reference.
        /// </summary>
        /// <param name="shTLOID">The  TLO ID</param>
        public void SetTLOID(short shTLOID)
        {
            _shTLOID = shTLOID;
        }
        /// <summary>
        /// Gets the TLO ID of the reference.
        /// </summary>
        /// <returns>The  TLO ID</returns>
        public short GetTLOID()
        {
            return _shTLOID;
        }
        /// <summary>
        /// Add a storage object to the list of "complex references" objects and
        /// registers this object at it.
        /// </summary>
        /// <param name="pStorageObject"></param>
        public void AddReference(CDataStorage pStorageObject)
        {
            // Adding only when absent keeps both directions in step and stops a loop back through
            // the reverse AddReference.
            if (!_alComplexReferences.Contains(pStorageObject))
            {
                _alComplexReferences.Add(pStorageObject);
                // The back-link goes into the target's own list, which is separate from this
                // object's list.
                pStorageObject.AddReference(this);
            }
        }
        /// <summary>
        /// Remove a storage object from the list of "complex references" objects and
        /// unregisters this object at it, if it is not disposed.
        /// </summary>
        /// <param name="pStorageObject"></param>
        public void RemoveReference(CDataStorage pStorageObject)
        {
            if (_alComplexReferences.Contains(pStorageObject))
            {
                _alComplexReferences.Remove(pStorageObject);
                // A disposed target is not called back, which avoids touching an object whose
                // resources are released.
                if (!pStorageObject.IsDisposed())
                    pStorageObject.RemoveReference(this);
            }
        }
        /// <summary>
        /// Returns the storage objects that the current one refers to.
        /// </summary>
        /// <returns>The complex references</returns>
        public ArrayList GetReferences()
        {
            // This returns the outgoing list, which hides the base class's list of incoming
            // referrers.
            return _alComplexReferences;
        }
    }
    #endregion
}
