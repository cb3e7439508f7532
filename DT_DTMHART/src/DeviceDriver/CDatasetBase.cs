using System;
using System.Collections;
using System.Threading;
using CoDIA.Infrastructure.DesignByContract;
using System.Runtime.InteropServices;

namespace DeviceDriver
{
    #region CDatasetBase

    /// <summary>
    /// Dataset base class
    /// </summary>
    public class CDatasetBase
    {
        /// <summary>
        /// Initialized to 0. Nothing shown here changes it.
        /// </summary>
        private int _iExecutedDispose;
        /// <summary>
        /// The generator of the TLO ids
        /// </summary>
        private CTLOIdGenerator _tloIdGenerator;
        /// <summary>
        /// An object to synchronize the hastable accesses
        /// </summary>
        private object _SyncObject;
        /// <summary>
        /// Hastable to hold an ID-CDataStorageObject mapping.<BR>
        /// Key:   Integer<BR/>
        /// Value: CDataStorage<BR/>
        /// </summary>
        protected Hashtable _htIDs;
        protected ZenbeFen.EddCustomStyle.DeviceTypePlugins _pDeviceTypePlugins;
        /// <summary>
        /// Hastable to mark the stored static text references. This hastable maps the static texts to CStaticTextReference objects.<BR>
        /// Key:   Static Text String<BR/>
        /// Value: CStaticTextReference<BR/>
        /// </summary>
        protected Hashtable _htStaticTextReferences;
        /// <summary>
        /// Hastable to hold the attributes with online observers.<BR>
        /// Key:   Integer<BR/>
        /// Value: null<BR/>
        /// </summary>
        private Hashtable _htOnlineObservers;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tloIdGenerator">The TLOID generator</param>
        public CDatasetBase(CTLOIdGenerator tloIdGenerator)
        {
            // Several datasets can share one generator, which keeps TLO ids unique across all of
            // them.
            DbC.RequireParameterNotNull(this, tloIdGenerator);
            _iExecutedDispose = 0;
            _tloIdGenerator = tloIdGenerator;
            _htIDs = new Hashtable();
            _htOnlineObservers = new Hashtable();
            _htStaticTextReferences = new Hashtable();
            _pDeviceTypePlugins = null;

            // Create the synchronization object
            _SyncObject = new Object();
        }
        /// <summary>
        /// allows read only access to the SyncObject
        /// </summary>
        public object SyncObject
        {
            get
            {
                return (this._SyncObject);
            }
        }
        /// <summary>
        /// Adds an attribute to the collection _htOnlineObservers, if the parameter is online otherwise it is ignored.
        /// </summary>
        /// <param name="iAttr">Is the attribute which is going to be added</param>
        public void AddToOnlineObserverCollection(int iAttr, Types.eOnOfflineIdx enOnOffline)
        {
            // Offline requests are ignored, so only online attributes are counted.
            if (enOnOffline == Types.eOnOfflineIdx.enOnline)
            {
                // Synchronize access on hastable
                Monitor.Enter(_htOnlineObservers);
                try
                {
                    // Add the mapping only if it does not exist in the hastable
                    if (!_htOnlineObservers.Contains(iAttr))
                    {
                        // Only the key matters. The null value serves as a set marker.
                        _htOnlineObservers.Add(iAttr, null);
                    }
                }
                finally
                {
                    // Dispose critical section
                    Monitor.Exit(_htOnlineObservers);
                }
            }
        }
        /// <summary>
        /// Removes an attribute from the hastable(_htOnlineObservers)
        /// </summary>
        /// <param name="iAttr">Is the attribute which is going to be removed</param>
        public void RemoveFromOnlineObserverCollection(int iAttr, Types.eOnOfflineIdx enOnOffline)
        {
            if (enOnOffline == Types.eOnOfflineIdx.enOnline)
            {
                // Synchronize access on hastable
                Monitor.Enter(_htOnlineObservers);
                try
                {
                    // Remove the object only if it exists in the hastable
                    if (_htOnlineObservers.Contains(iAttr))
                    {
                        _htOnlineObservers.Remove(iAttr);
                    }
                }
                finally
                {
                    // Dispose critical section
                    Monitor.Exit(_htOnlineObservers);
                }
            }
        }
        /// <summary>
        /// Checks if any of the online servers is started.
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAnyOnlineObserverStarted()
        {
            // Reads the online-observer set and never the storage objects, unlike
            // IsAnyObserverStarted.
            bool bStarted = false;
            if (_htOnlineObservers != null)
            {
                // Synchronize access on hastable
                Monitor.Enter(_htOnlineObservers);
                try
                {
                    // Check if any of the online servers is started.
                    bStarted = _htOnlineObservers.Count > 0;
                }
                finally
                {
                    // Dispose critical section
                    Monitor.Exit(_htOnlineObservers);
                }
            }

            return bStarted;
        }
        /// <summary>
        /// Checks if any of the observer is started.
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAnyObserverStarted()
        {
            bool bStarted = false;

            // Enter the critical section explicitly because we need it to synchronize the enumerator
            Monitor.Enter(this.SyncObject);
            try
            {
                // Enumerating a Hashtable while it is modified throws, so this runs inside the
                // same lock that AddId uses.
                IDictionaryEnumerator Enumerator = _htIDs.GetEnumerator();
                CDataStorage pDataStorage = null;

                while (Enumerator.MoveNext())
                {
                    // Cast the value to a pDataStorage object
                    pDataStorage = Enumerator.Value as CDataStorage;

                    // If everything could be cast successfully assert if a valid pDataStorage has been found
                    if (pDataStorage != null)
                    {
                        // Returns true as soon as one storage has an online or offline observer.
                        if (pDataStorage.GetObserverCallbackCount(Types.eOnOfflineIdx.enOnline) > 0)
                        {
                            bStarted = true;
                            break;
                        }
                        if (pDataStorage.GetObserverCallbackCount(Types.eOnOfflineIdx.Offline) > 0)
                        {
                            bStarted = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Dispose critical section
                Monitor.Exit(this.SyncObject);
            }


            return bStarted;
        }
        /// <summary>
        /// Add a storage object for the given id or returns the existing one.
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="strTLOName"></param>
        /// <returns></returns>
        public CDataStorage AddId(int iId, string strTLOName)
        {
            CDataStorage pDataStorageObject = null;

            pDataStorageObject = null;
            // Id 0 is rejected, and the method then returns null.
            CAssertion.Assert(iId != 0);
            if (iId != 0)
            {
                // Synchronize access on hastable
                Monitor.Enter(this.SyncObject);
                try
                {
                    // Get-or-add: a second call with the same id returns the first storage, and
                    // its strTLOName is ignored.
                    if (!_htIDs.Contains(iId))
                    {
                        pDataStorageObject = new CDataStorage(strTLOName);
                        _htIDs.Add(iId, pDataStorageObject);
                    }
                    else
                    {
                        pDataStorageObject = _htIDs[iId] as CDataStorage;
                    }
                }
                finally
                {
                    // Dispose critical section
                    Monitor.Exit(this.SyncObject);
                }
            }

            return pDataStorageObject;
        }

        /// <summary>
        /// Returns the CDataStorage object specified by its TLO ID.
        /// </summary>
        /// <param name="iId">The TLO ID of the object to search</param>
        /// <param name="pDataStorage">The destination to save the CDataStorage instance</param>
        /// <returns>Returns if DataStorage object has been found or not</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AccessDataStorage(int iId, ref CDataStorage pDataStorage)
        {
            // pDataStorage is left unchanged when the id is missing or the stored value is not a
            // CDataStorage.
            bool bReturn = false;
            // Synchronize access on hastable
            Monitor.Enter(this.SyncObject);
            try
            {
                if (_htIDs.Contains(iId))
                {
                    pDataStorage = _htIDs[iId] as CDataStorage;
                    if (pDataStorage != null)
                    {
                        bReturn = true;
                    }
                }
            }
            finally
            {
                // Dispose critical section
                Monitor.Exit(this.SyncObject);
            }
            return bReturn;
        }

        public void SetDeviceTypePlugins(ZenbeFen.EddCustomStyle.DeviceTypePlugins pDeviceTypePlugins)
        {
            _pDeviceTypePlugins = pDeviceTypePlugins;
        }

        public CStaticTextReference AddStaticTextReference(string strStaticText)
        {
            CStaticTextReference pStaticTextReference = null;
            string strTLOName = null;

            pStaticTextReference = null;
            // The name is computed before taking the lock, so GenerateTLOName must not depend on
            // dataset state.
            strTLOName = CStaticTextReference.GenerateTLOName(strStaticText);
            // Synchronize access on hastable
            Monitor.Enter(this.SyncObject);
            try
            {
                // The same static text always maps to one reference and consumes only one TLO id.
                if (_htStaticTextReferences.Contains(strTLOName))
                {
                    pStaticTextReference = _htStaticTextReferences[strTLOName] as CStaticTextReference;
                }
                else
                {
                    int iId = 0;

                    pStaticTextReference = new CStaticTextReference(strStaticText);
                    // Generate a new TLO ID
                    short shTLOId = GenerateTLOId();
                    pStaticTextReference.SetTLOID(shTLOId);
                    _htStaticTextReferences.Add(strTLOName, pStaticTextReference);
                    iId = (int)shTLOId;
                    // The short id is sign-extended to int, so for example 0x8005 is stored under
                    // key -32763.
                    if (!_htIDs.Contains(iId))
                    {
                        _htIDs.Add(iId, pStaticTextReference);
                    }
                }
            }
            finally
            {
                // Dispose critical section
                Monitor.Exit(this.SyncObject);
            }

            return pStaticTextReference;
        }
        /// <summary>
        /// Returns the id part of an original eddl encoded 32 bit snessor id
        /// </summary>
        /// <param name="iAttr"></param>
        /// <returns></returns>
        protected short GetDataStorageId(int iAttr)
        {
            // The upper 16 bits hold the id. For example, 0x00120003 gives 0x12.
            short shDataStorageId = (short)(iAttr >> 16);
            return shDataStorageId;
        }
        /// <summary>
        /// Returns the attribute type part of an original eddl encoded 32 bit snessor id
        /// </summary>
        /// <param name="iAttr"></param>
        /// <returns></returns>
        protected short GetAttributeType(int iAttr)
        {
            // The lower 16 bits hold the type. For example, 0x00120003 gives 3.
            short shAttrType = (short)(iAttr & 0xffff);
            return shAttrType;
        }
        /// <summary>
        /// Generates a unique TLO ID especially used for complex references objects and static text references.
        /// </summary>
        /// <returns></returns>
        protected short GenerateTLOId()
        {
            short shGenerated = _tloIdGenerator.GenerateTLOId();
            return shGenerated;
        }
    }
    #endregion
}
