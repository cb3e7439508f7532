using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using System.Threading;
using System.Runtime.InteropServices;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Tracing;


namespace DeviceDriver
{
    public unsafe partial class CDataset : CDatasetBase
    {
        /// <summary>
        /// Name of the variable that holds the root menu of the device description.
        /// </summary>
        public static string _cstrVarNameRootMenu = "_DA_ROOT_MENU";
        private static int _DefaultRefreshingDynamicVariablesIntervalInSec = 2;

        /// <summary>
        /// Number of refresh iterations without any observed change after which data traffic is
        /// forced.
        /// </summary>
        private const int _ciEmptyIterationCountToForceDataTrafic = 4;

        private static string _cstrVarNameTag = "_DA_TAG";
        private static string _cstrVarNameLocaleId = "_DA_LOCALE_ID";

        /// <summary>
        /// Message string used for question box while save data to disk
        /// </summary>
        private static string questionBoxText;
        /// <summary>
        /// Title string of the Questionbox while save data to disk
        /// </summary>
        private static string questionBoxAddText;
        /// <summary>
        /// Message string while downloading data 
        /// </summary>
        private static string downloadText;
        /// <summary>
        /// Additional message string while downloading data 
        /// </summary>
        private static string downloadTextAddition;
        /// <summary>
        /// Title of CoudNotAppliedToDataset Message
        /// </summary>
        private static string couldNotAppliedToDatasetTitle;
        /// <summary>
        /// Japan LocalisationID
        /// </summary>
        private const int _LocaleIdJapan = (int)0x0411;//1041

        /// <summary>
        /// Library error codes from 7002 to 7034 inclusive count as known application errors. Only
        /// 7026 has its own text; the rest share one unmapped message.
        /// </summary>
        private const int _ciFirstAppErrorCode = 7002;
        private const int _ciLastAppErrorCode = 7034;
        private const int _ciAppOutOfRangeErrorCode = 7026;

        private bool _StatusSIUnitFilterEnabled;
        private bool _SIUnitFilterInitialized;

        /// <summary>
        /// The constant has one significant digit fewer than the value that marks NaN for four-byte
        /// floats, so a value read from the device can be told apart from it.
        /// </summary>
        private static float _cflTelralorNaNRepresantation = 9.900000e+37f;      // last digit is missing for FourByte-float-value to label it as "NaN" 
                                                                             // - set there, where value is set while reading device.

        private Hashtable _htObservedDynamicVarIDs;
        /// <summary>
        /// Counts timer ticks that found nothing to refresh; compared against the empty-iteration
        /// limit.
        /// </summary>
        private int _iTimerEmptyIterations;

        private Hashtable _htComplexReferences;
        private Hashtable _htReferences;

        private Stack _stackEditDisplayAndWAOs;
        private int _iCurrentEditDisplayOrWAO;
        private Stack _stackSelMenuNavigation;
        private int _iLastLeftMenuId;
        private int _LastDynamicVariablesRefreshed = 0;

        private int _DynamicRefreshTimeout = 0;

        private hCddbDevice* _pOnlineDev = null;
        private hCddbDevice* _pOfflineDev = null;

        private CDatasetExtension _pDatasetExtension = null;

        private CMethodGUIOperation* _pMethodGUIOperation;

        private WorkerThread _pWorkerThread = null;

        private CDeviceDriver _pDeviceDriver = null;

        private CDTMConfiguration _pDTMConfiguration = null;
        private CDatasetRefreshActionExecutor _RefreshActionExecutor = null;
        private Object _RefreshDynamicVariablesSyncObject;

        /// <summary>
        /// Culture variant info persistency version. 
        /// </summary>
        private static int _cOfflineCultureVariantPeristencyVersion = 1;

        /// <summary>
        /// Scaled values persistency version. 
        /// </summary>
        private static int _cOfflineScaledValuesPersistencyVersion = 1;

        /// <summary>
        /// Offline DataStore version.
        /// Only the version number of the main DataStore file is relevant. Due to the fact the POSAX format doesn't allow to detect if a version check is necessary, the DataStore are persisted always with a separated file.
        /// To trigger the offline version check the value for <see cref="_cOfflineDatastoreVersion"/> must be increased somehow...
        /// !!!INCREASE VERSION NUMBER ONLY IF YOU HAVE SOLVED ANY HASH/EQUALS PROBLEMS!!!
        /// </summary>
        private static int _cOfflineDatastoreVersion = 1;

        /// <summary>
        /// List of variables waiting for an update. It is held as a native pointer and is not
        /// managed by the garbage collector.
        /// </summary>
        private hCmsgList* _pVarsToBeUpdated;

        /// <summary>
        /// Shared by all instances. IsUnitSI reads it without any null check, so it must be filled
        /// before that call.
        /// </summary>
        private static StringDictionary _UnitStringWhitelist;

        /// <summary>
        /// Public access to the internal Id for a specified TLO
        /// </summary>
        /// <param name="strTLOName">Name of the specified TLO for which the Id should be return.</param>
        /// <returns>
        /// TLO id that has been generated by the device driver during device driver initialization. This Id will be always the same as long as the device driver isn't reset into the initial state.
        /// In general the device driver instance will not be reset.
        /// </returns>
        /// <remarks>
        /// Public access to the TLO Id. The Id's during startup are generated by enumerations. The first Id is 512. Any TLO received that way an Id always bigger than 512.
        /// The parameters <see cref="Types.IAttributeValue.nId"/> are generated by shifting the Id with 16 bit and adding the attribute Id.
        ///  For example _VARID_DOUBLE_PRECISION which has the Id 22 and attrbute 14
        ///      22 «16 = 1441792 +14 = 1441806
        /// </remarks>
        public int GetTLOId(string strTLOName)
        {
            // Ids are always resolved against the online device here, so the offline device is
            // never used for the lookup.
            return GetTLOId(strTLOName, Types.eOnOfflineIdx.Online);
        }

        /// <summary>
        /// Generates the TLO id and Attribute concatenating.
        ///
        ///    TLOID << 16 | Attribute
        ///
        /// </summary>
        /// <param name="shId">TLO id from telralor</param>
        /// <param name="shAttribute">Variable attribute id from telralor</param>
        /// <returns>TLO id and Attribute concatenated id</returns>
        public int GetTLOAttributeId(Int16 shId, Int16 shAttribute)
        {
            // The attribute is cast to ushort first so that a negative short is not sign-extended
            // over the TLO bits. Example: id 22, attribute 14 gives 22 << 16 | 14 = 1441806.
            int iAttributeId = ((int)shId << 16) | (ushort)shAttribute;
            return iAttributeId;
        }


        /// <summary>
        /// Full observation: the work is queued on the worker thread rather than triggering the
        /// observer at once.
        /// </summary>
        public Types.IAttributeValueBase StartObserveInternal(int iAttr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack pObserver, ref Types.tParamFlags penParamFlags)
        {
            return StartObserveInternal(iAttr, enOnOffline, pObserver, ref penParamFlags, false);
        }

        public Types.IAttributeValueBase StartObserveInternal(int iAttr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack pObserver, ref Types.tParamFlags penParamFlags, [MarshalAs(UnmanagedType.U1)] bool bTriggerOnly)
        {
            Types.IAttributeValueBase attributeValueBase = null;

            // A trigger-only call runs synchronously on the calling thread and skips the
            // bookkeeping, the refresh and the init actions.
            if (bTriggerOnly)
            {
                attributeValueBase = StartObserveInternalExecutor(iAttr, enOnOffline, pObserver, ref penParamFlags, true);
            }
            else
            {
                // Registration and refresh happen before the job is queued, so the worker finds
                // the variable already tracked.
                AddToOnlineObserverCollection(iAttr, enOnOffline);
                PerformVariableRefreshActions(iAttr, enOnOffline);

                CAssertion.Assert(_pWorkerThread != null);
                _pWorkerThread.AddSDKJob(new CSDKJobStartObserve(iAttr, enOnOffline, pObserver, ref penParamFlags));

                // The caller gets back the flags of the datastore only. The worker job got its own
                // copy of the flags when it was built.
                if (enOnOffline == Types.eOnOfflineIdx.Online)
                {
                    penParamFlags = Types.tParamFlags.OnlineDatastore;
                }
                else
                {
                    penParamFlags = Types.tParamFlags.OfflineDatastore;
                }

                // Init actions run after the start job is queued, so they come after the observer
                // is in place.
                PerformSourceWaveActions(iAttr, enOnOffline, CSDKJobExecuteAction.ActionType.InitActions);
            }

            return attributeValueBase;
        }

        /// <summary>
        /// Attaches the observer and invokes it once with the current value. Returns null and calls
        /// nothing when the attribute cannot be resolved.
        /// </summary>
        public Types.IAttributeValueBase StartObserveInternalExecutor(int iAttr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack pObserver, ref Types.tParamFlags penParamFlags, [MarshalAs(UnmanagedType.U1)] bool bTriggerOnly)
        {
            Types.IAttributeValueBase attributeValueBase = null;

            Types.tAttributeFlags attributeFlags = (Types.tAttributeFlags)48;
            attributeValueBase = ObserveAttribute(iAttr, enOnOffline, attributeFlags) as Types.IAttributeValueBase;

            if (attributeValueBase != null)
            {
                CDataStorage pDataStorage = null;
                if (!bTriggerOnly && AccessDataStorage(GetDataStorageId(iAttr), ref pDataStorage))
                {
                    pDataStorage.AddObserverCallBack(GetAttributeType(iAttr), enOnOffline, pObserver);
                }
                hCitemBase* pIB = GetItem(GetDataStorageId(iAttr), enOnOffline);
                if ((pIB != null) && ((int)Module.GetItemType(pIB) == 1))
                {
                    // A variable that is not valid changes the flags reported to the
                    // observer.
                    if (!((hCVar*)pIB)->IsValid())
                    {
                        attributeFlags = (Types.tAttributeFlags)16;
                        attributeFlags |= (Types.tAttributeFlags)32;
                    }
                }

                // DEFAULT becomes the flag of the addressed datastore.
                if (penParamFlags == Types.tParamFlags.DEFAULT)
                {
                    if (enOnOffline == Types.eOnOfflineIdx.Offline)
                    {
                        penParamFlags = Types.tParamFlags.OfflineDatastore;
                    }
                    else
                    {
                        penParamFlags = Types.tParamFlags.OnlineDatastore;
                    }
                }

                // The critical-reference and datastore flags are added only for full observation,
                // not for trigger-only calls.
                if (bTriggerOnly == false)
                {
                    penParamFlags |= (enOnOffline == Types.eOnOfflineIdx.Offline ? (Types.tParamFlags.CriticalParameterReference | Types.tParamFlags.OfflineDatastore) : (Types.tParamFlags.CriticalParameterReference | Types.tParamFlags.OnlineDatastore));
                }

                pObserver?.Invoke(attributeValueBase, attributeFlags, penParamFlags, iAttr, enOnOffline);
            }

            return attributeValueBase;
        }

        /// <summary>
        /// Stop is queued before the collection entry is removed and before the exit actions run;
        /// this mirrors the order used in StartObserveInternal.
        /// </summary>
        public void StopObserve(int iAttr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack pObserver)
        {
            CAssertion.Assert(null != _pWorkerThread);
            _pWorkerThread.AddSDKJob(new CSDKJobStopObserve(iAttr, enOnOffline, pObserver));
            RemoveFromOnlineObserverCollection(iAttr, enOnOffline);
            PerformSourceWaveActions(iAttr, enOnOffline, CSDKJobExecuteAction.ActionType.ExitActions);
        }
        
        public void ChangeValueHandler(int iId, Types.eOnOfflineIdx enOnOffline, Types.tParamFlags entAddParamFlags )
        {
            ChangeValueHandler( iId, enOnOffline, entAddParamFlags, new ArrayList() );
        }

        public void RefreshDynamicVariables()
        {
            RefreshDynamicVariables(Types.eOnOfflineIdx.Online);
        }

        public int DynamicRefreshTimeout
        {
            get { return _DynamicRefreshTimeout; }
        }

        public void HandleAdditionalCriticalParameters()
        {
            HandleAdditionalCriticalParameters(Types.eOnOfflineIdx.Online);
        }

        /// <summary>
        /// Reference-counted set: each Add must be paired with one Remove. The entry is dropped
        /// only when its count reaches zero.
        /// </summary>
        public void AddToObservedDynamicCollection(int iId)
        {
            CAssertion.Assert(_htObservedDynamicVarIDs != null);
            Monitor.Enter(_htObservedDynamicVarIDs);
            try
            {
                if (_htObservedDynamicVarIDs.ContainsKey(iId))
                {
                    int i = (int)_htObservedDynamicVarIDs[iId];
                    i++;
                    _htObservedDynamicVarIDs[iId] = i;
                }
                else
                {
                    int i = 1;
                    _htObservedDynamicVarIDs.Add(iId, i);
                }
            }
            finally
            {
                Monitor.Exit(_htObservedDynamicVarIDs);
            }
        }

        public void RemoveFromObservedDynamicCollection(int iId)
        {
            CAssertion.Assert(_htObservedDynamicVarIDs != null);
            Monitor.Enter(_htObservedDynamicVarIDs);
            try
            {
                // Removing an id that is not in the set does nothing.
                if (_htObservedDynamicVarIDs.ContainsKey(iId))
                {
                    int i = (int)_htObservedDynamicVarIDs[iId];
                    if (i > 1)
                    {
                        i--;
                        _htObservedDynamicVarIDs[iId] = i;
                    }
                    else
                    {
                        _htObservedDynamicVarIDs.Remove(iId);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_htObservedDynamicVarIDs);
            }
        }

        /// <summary>
        /// Blocks the caller until the worker thread finishes the copy. A null list copies the
        /// whole dataset.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        public bool CopyOnlineToOffline(IList tloIds)
        {
            CSDKJobCopyDataset sdkJob = null;
            sdkJob = new CSDKJobCopyDataset(tloIds, CSDKJobCopyDataset.enDirection.OnlineToOffline);
            _pWorkerThread.AddSDKJob(sdkJob);
            // The worker completes the job in a finally block, so this wait ends even when the
            // copy throws. In that case the result is false.
            sdkJob.WaitForDatasetCopied();

            bool bRetVal = sdkJob.Result;

            return bRetVal;
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public bool CopyOnlineToOffline()
        {
            bool bRetVal = CopyOnlineToOffline((IList)null);
            return bRetVal;
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public bool CopyOfflineToOnline()
        {
            CSDKJobCopyDataset sdkJob = null;
            sdkJob = new CSDKJobCopyDataset(CSDKJobCopyDataset.enDirection.OfflineToOnline);
            _pWorkerThread.AddSDKJob(sdkJob);
            sdkJob.WaitForDatasetCopied();

            bool bRetVal = sdkJob.Result;

            return bRetVal;
        }


        public void ComputeAttributeRelations(Types.eOnOfflineIdx enOnOffline)
        {
            CSDKJobComputeAttributeRelations sdkJob = null;
            sdkJob = new CSDKJobComputeAttributeRelations(enOnOffline);
            _pWorkerThread.AddSDKJob(sdkJob);
            // Blocks until the worker signals completion, which also happens when the computation
            // throws.
            sdkJob.WaitForAttributeRelationsComputed();
        }


        /// <summary>
        /// The filter status is worked out once and cached for the lifetime of the instance.
        /// </summary>
        public bool IsSIUnitFilterEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (!_SIUnitFilterInitialized)
                {
                    _StatusSIUnitFilterEnabled = StatusSIUnitFilter;
                    _SIUnitFilterInitialized = true;
                }
                return _StatusSIUnitFilterEnabled;
            }
        }
        /// <summary>
        /// Checks if a given unit string is part of the unit white list
        /// </summary>
        /// <param name="unitString">Unit to be checked</param>
        /// <returns>True if string is part of whitelist, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsUnitSI(String unitString)
        {
            bool isValid = false;
            // The unit is trimmed before the lookup, so leading or trailing blanks do not matter.
            // A null unit string throws.
            if (_UnitStringWhitelist.ContainsKey(unitString.Trim()))
            {
                isValid = true;
            }
            return isValid;
        }

        public void InvalidateAllVariables()
        {           
            // Fire-and-forget: the caller does not wait for the invalidation to finish.
            SDKJobInvalidateAllVariables sdkJob = new SDKJobInvalidateAllVariables();     
            _pWorkerThread.AddSDKJob(sdkJob);
        }

        public void AllowOnlineOperation([MarshalAs(UnmanagedType.U1)] bool isAllowed)
        {           
            _RefreshActionExecutor.AllowOnlineOperation(isAllowed); 
        }


        /// <summary>
        /// Get the dictionary translation for key based on the locale id of the device driver.
        /// </summary>
        /// <param name="key">The key to translate</param>
        /// <returns>The translated string</returns>
        public string Dict(string key)
        {
            string value = _pDeviceDriver.Dict(key);
            return value;
        }

        /// <summary>
        /// Dependent variables are collected in two passes, mode 1 and then mode 2, into the same
        /// list.
        /// </summary>
        private ArrayList ExtractDynamicDependentVariables(hCitemBase* pIB)
        {
            ArrayList dependentVariables = new ArrayList();
            ExtractDynamicDependentVariables(pIB, dependentVariables, 1);
            ExtractDynamicDependentVariables(pIB, dependentVariables, 2);
            return dependentVariables;
        }

        private CComplexReference AddComplexReferenceObject(string strTLOName)
        {
            CComplexReference complexReference = new CComplexReference(strTLOName, this);
            // The complex reference gets a newly generated TLO id before it is registered.
            short shTLOId = GenerateTLOId();
            complexReference.SetTLOID(shTLOId);
            int iTLOId = shTLOId;

            Monitor.Enter(SyncObject);
            try
            {
                // A duplicate name throws, because Hashtable.Add rejects an existing key. A
                // duplicate id is skipped silently.
                _htComplexReferences.Add(strTLOName, complexReference);
                if (!_htIDs.Contains(iTLOId))
                {
                    _htIDs.Add(iTLOId, complexReference);
                }
            }
            finally
            {
                Monitor.Exit(SyncObject);
            }

            return complexReference;
        }

        private void ChangeValueHandlerForComplexStructures(int iId, Types.eOnOfflineIdx enOnOffline, hCitemBase* pIB, CDataStorage pDataStorage, Types.tParamFlags entAddParamFlags)
        {
            ArrayList references = pDataStorage.GetReferences();
            if (references != null)
            {
                foreach (object reference in references)
                {
                    CDataStorage dataStorage = reference as CDataStorage;
                    // Every reference is assumed to be a CDataStorage; any other type leads to a
                    // null dereference.
                    if (dataStorage.IsComplex())
                    {
                        CComplexReference complexReference = dataStorage as CComplexReference;
                        // Observers are triggered only when the recalculation reports a change.
                        if (complexReference.Recalculate())
                        {
                            TriggerAllObserversForAnyItem(complexReference.GetFinalObject(enOnOffline), enOnOffline, complexReference, entAddParamFlags);
                        }
                    }
                }
            }
        }

        private void TriggerStatusAttributeObserverForVariable(hCitemBase* pIB, Types.eOnOfflineIdx enOnOffline, CDataStorage pDataStorage, Types.tParamFlags entAddParamFlags)
        {
            CAssertion.Assert(pDataStorage != null);

            // Only attributes 14 and 7 get status updates, in that order.
            Types.tObserverCallBack observerCallback = pDataStorage.GetObserverCallback(14, enOnOffline);
            if (observerCallback != null)
            {
                TriggerObserverForVariable(observerCallback, enOnOffline, pIB, pDataStorage, 14, entAddParamFlags);
            }

            observerCallback = pDataStorage.GetObserverCallback(7, enOnOffline);
            if (observerCallback != null)
            {
                TriggerObserverForVariable(observerCallback, enOnOffline, pIB, pDataStorage, 7, entAddParamFlags);
            }
        }

        private void TriggerObserverForVariable(Types.tObserverCallBack pObserverCallback, Types.eOnOfflineIdx enOnOffline, hCitemBase* pIB, CDataStorage pDataStorage, short shAttribute, Types.tParamFlags entAddParamFlags)
        {
            CAssertion.Assert(pIB != null);
            CAssertion.Assert((int)Module.GetItemType(pIB) == 1);
            CAssertion.Assert(pDataStorage != null);

            if (pObserverCallback != null)
            {
                Types.IAttributeValueBase attributeValueBase = GetObjectByVariableAttribute(shAttribute, enOnOffline, pIB, pDataStorage);
                CAssertion.Assert(attributeValueBase != null);
                if (attributeValueBase != null)
                {
                    hCVar* pVar = (hCVar*)pIB;
                    // The status of the variable is merged into the flags that the caller passed
                    // in.
                    entAddParamFlags = (Types.tParamFlags)((int)entAddParamFlags | (int)InterpretStatus(pVar, enOnOffline));
                    pObserverCallback(attributeValueBase, (Types.tAttributeFlags)48, entAddParamFlags, GetTLOAttributeId((short)Module.GetItemId((hCitemBase*)pVar), shAttribute), enOnOffline);
                }
            }
        }

        private void SDKJobExecutorForStartObserve(CSDKJobStartObserve pSDKJobStartObserve)
        {
            CAssertion.Assert(pSDKJobStartObserve != null);
            Types.tObserverCallBack pObserver = pSDKJobStartObserve.GetObserverCallback();
            CAssertion.Assert(pObserver != null);

            Types.IAttributeValueBase attributeValueBase = null;

            int iAttr = pSDKJobStartObserve.GetAttributeId();
            Types.eOnOfflineIdx enOnOffline = pSDKJobStartObserve.GetOnOffline();
            Types.tParamFlags penParamFlags = pSDKJobStartObserve.GetParamFlags();

            // The executor invokes the observer once with the current value.
            attributeValueBase = StartObserveInternalExecutor(iAttr, enOnOffline, pObserver, ref penParamFlags, false);
        }

        private void SDKJobExecutorForStopObserve(CSDKJobStopObserve pSDKJobStopObserve)
        {
            CAssertion.Assert(pSDKJobStopObserve != null);

            int iAttr = pSDKJobStopObserve.GetAttributeId();
            Types.eOnOfflineIdx enOnOffline = pSDKJobStopObserve.GetOnOffline();
            Types.tObserverCallBack pObserver = pSDKJobStopObserve.GetObserverCallback();
            StopObserveExecutor(iAttr, enOnOffline, pObserver);
        }

        private void SDKJobExecutorForInitializeComplexReference(CSDKJobInitializeComplexReference pSDKJobInitializeComplexReference)
        {
            CAssertion.Assert(pSDKJobInitializeComplexReference != null);
            CComplexReference objCR = pSDKJobInitializeComplexReference.GetComplexReference();
            string strTLOName = pSDKJobInitializeComplexReference.GetTLOString();

            objCR.Initialize(_pOnlineDev,_pOfflineDev, strTLOName);
        }

        private void SDKJobExecutorForWriteValue(SDKJobWriteValue sdkWriteValueJob)
        {
            CAssertion.Assert(sdkWriteValueJob != null);

            WriteValue(sdkWriteValueJob.TLOAttrId, sdkWriteValueJob.AccessType, sdkWriteValueJob.Value, sdkWriteValueJob.Callback);
        }

        private void SDKJobExecutorCopyDataset(CSDKJobCopyDataset sdkCopyDatasetJob)
        {
            DbC.RequireParameterNotNull(this, sdkCopyDatasetJob);

            bool bRetVal = false;

            // Complete job in the finally block to assure it is completed - 
            // even in case of an exception. The CopyDatasetInternal method 
            // can throw an exception, e. g. file not found while loading 
            // offline persistency files.
            try
            {
                if (sdkCopyDatasetJob.Direction == CSDKJobCopyDataset.enDirection.OnlineToOffline)
                {
                    if (sdkCopyDatasetJob.TloIds == null)
                    {
                        bRetVal = CopyOnlineToOfflineInternal();
                    }
                    else
                    {
                        bRetVal = CopyOnlineToOfflineInternal(sdkCopyDatasetJob.TloIds);
                    }
                }
                else
                {
                    bRetVal = CopyOfflineToOnlineInternal();
                }
            }
            finally
            {
                sdkCopyDatasetJob.SetDatasetCopiedComplete(bRetVal);
            }
        }

        private void SDKJobExecutorComputeAttributeRelations(CSDKJobComputeAttributeRelations sdkComputeAttributeRelationsJob)
        {
            DbC.RequireParameterNotNull(this, sdkComputeAttributeRelationsJob);

            // Complete job in the finally block to assure it is completed - 
            // even in case of an exception. The ComputeAttributeRelationsInternal method 
            // can throw an exception.
            try
            {
                ComputeAttributeRelationsInternal(sdkComputeAttributeRelationsJob.OnOfflineIdx);
            }
            finally
            {
                sdkComputeAttributeRelationsJob.SetAttributeRelationsComputed();
            }
        }

        // Invalidates all variables of the online device and bumps the observed variables, 
        // which triggers their update from the device.
        private void SDKJobExecutorInvalidateAllVariables()
        {
            // The online device is invalidated first. The bump then makes the observed variables
            // read fresh values from the device.
            Module.InvalidateDeviceVariables(this._pOnlineDev);

            BumpAllObservedVariables();

        }

        /// <summary>
        /// True only for the Japan locale, and only when a whitelist file is configured.
        /// </summary>
        private bool StatusSIUnitFilter
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool statusFilter = false;
                if (this.IsCountryJapan)
                {
                    string whiteListFile = _pDTMConfiguration.GetConfigurationSetting(CDTMConfiguration._cstrXmlTagSiUnitWhitelist);
                    statusFilter = whiteListFile != null;
                }
                return statusFilter;
            }

        }


        /// <summary>
        /// Turns a library return code into a localized message. Codes outside the application
        /// range get the unknown-code text.
        /// </summary>
        private string ErrorCodeToString(int returnCode)
        {
            string errorText = null;

            if (returnCode == _ciAppOutOfRangeErrorCode)
            {
                errorText = this.Dict("[APP_OUT_OF_RANGE_ERR]");
            }
            else if (returnCode >= _ciFirstAppErrorCode && returnCode <= _ciLastAppErrorCode)
            {
                errorText = string.Format(this.Dict("[Not-Mapped-Error-Code]"), returnCode);
            }
            else
            {
                errorText = string.Format(this.Dict("[Unknown-Error-Code]"), returnCode);
            }

            return errorText;
        }
    }
}
