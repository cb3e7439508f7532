using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using CoDIA.Infrastructure.Logging;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension.Localization;

namespace DeviceDriver
{
    /// <summary>
    /// The dataset over the DD interpreter's devices: TLO lookups, attribute values, observers,
    /// writing values, menu scopes and the SDK jobs.
    /// </summary>
    public unsafe partial class CDataset
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tloIdGenerator">The TLO id generator shared with the extension</param>
        /// <param name="pDeviceDriver">The device driver</param>
        /// <param name="pWorkerThread">The worker thread running the SDK jobs</param>
        /// <param name="pOnlineDev">The online device</param>
        /// <param name="pOfflineDev">The offline device</param>
        /// <param name="pDatasetExtension">The dataset extension</param>
        /// <param name="pDTMConfiguration">The DTM configuration (its refresh time of dynamic variables)</param>
        public CDataset(CTLOIdGenerator tloIdGenerator, CDeviceDriver pDeviceDriver, WorkerThread pWorkerThread,
            hCddbDevice* pOnlineDev, hCddbDevice* pOfflineDev, CDatasetExtension pDatasetExtension, CDTMConfiguration pDTMConfiguration)
            : base(tloIdGenerator)
        {
            _pDeviceDriver = pDeviceDriver;
            _pWorkerThread = pWorkerThread;
            _pOnlineDev = pOnlineDev;
            _pOfflineDev = pOfflineDev;
            _pDatasetExtension = pDatasetExtension;
            _htObservedDynamicVarIDs = new Hashtable();
            _htComplexReferences = new Hashtable();
            _htReferences = new Hashtable();
            _stackEditDisplayAndWAOs = new Stack();
            _stackSelMenuNavigation = new Stack();
            _RefreshActionExecutor = new CDatasetRefreshActionExecutor(pWorkerThread);
            _RefreshDynamicVariablesSyncObject = new Object();
            _pDTMConfiguration = pDTMConfiguration;
            string strDynamicRefreshTime = pDTMConfiguration.GetConfigurationSetting(CDTMConfiguration._cstrXmlTagDynamicRefreshTime);
            _DynamicRefreshTimeout = ((strDynamicRefreshTime != null) ? int.Parse(strDynamicRefreshTime, CultureInfo.InvariantCulture)
                : _DefaultRefreshingDynamicVariablesIntervalInSec) * 1000;
            _pParameterCallback = new ParameterCallback(pDeviceDriver);
            _pMethodGUIOperation = CMethodGUIOperation.Create(pDeviceDriver, _pParameterCallback);
        }

        /// <summary>
        /// Waits for the buttons of the method dialog.
        /// </summary>
        private ParameterCallback _pParameterCallback;

        /// <summary>
        /// Ends the wait of a method in its dialog as terminated.
        /// </summary>
        public void InterruptMethodDialog()
        {
            _pParameterCallback.Interrupt();
        }

        /// <summary>
        /// The TLO id of a name: a DD item of the addressed device, a member of a collection
        /// (collection.index.member: the id of the item it refers to, which may be a TLO of the
        /// driver's own) or a static text reference. The TLO gets its data storage on the first
        /// lookup. 0 if the name is unknown.
        /// </summary>
        public int GetTLOId(string strTLOName, Types.eOnOfflineIdx enOnOffline)
        {
            int iTLOId = 0;
            string strReference = null;
            hCitemBase* pIB = GetDevice(enOnOffline)->GetItemByName(strTLOName);
            if (pIB != null)
            {
                iTLOId = (int)Module.GetItemId(pIB);
                AddId(iTLOId, strTLOName);
            }
            else if ((strReference = GetDevice(enOnOffline)->GetMemberReference(strTLOName)) != null)
            {
                iTLOId = _pDeviceDriver.GetTLOId(strReference);
            }
            else if (CStaticTextReference.IsStaticTextTLOName(strTLOName))
            {
                Monitor.Enter(SyncObject);
                try
                {
                    CStaticTextReference pStaticTextReference = _htStaticTextReferences[strTLOName] as CStaticTextReference;
                    if (pStaticTextReference != null)
                    {
                        iTLOId = pStaticTextReference.GetTLOID();
                    }
                }
                finally
                {
                    Monitor.Exit(SyncObject);
                }
            }
            return iTLOId;
        }

        /// <summary>
        /// The kind of a DD item: variable, menu, method, chart, graph, waveform or grid.
        /// </summary>
        internal static Types.eTLOKind GetTLOKind(hCitemBase* pIB)
        {
            Types.eTLOKind enKind = Types.eTLOKind.Unknown;
            switch ((int)Module.GetItemType(pIB))
            {
                case 1:
                    enKind = Types.eTLOKind.eTLO_Variable;
                    break;
                case 3:
                    enKind = Types.eTLOKind.TLO_MENU_REF;
                    break;
                case 5:
                    enKind = Types.eTLOKind.eTLO_Method;
                    break;
                case 20:
                    enKind = Types.eTLOKind.TLO_CHART;
                    break;
                case 21:
                    enKind = Types.eTLOKind.TLO_GRAPH;
                    break;
                case 23:
                    enKind = Types.eTLOKind.TLO_WAVEFORM;
                    break;
                case 26:
                    enKind = Types.eTLOKind.TLO_GRID;
                    break;
            }
            return enKind;
        }

        public Types.eTLOKind GetTLOKind(short shTLOId)
        {
            hCitemBase* pIB = GetItem(shTLOId, Types.eOnOfflineIdx.Offline);
            return (pIB != null) ? GetTLOKind(pIB) : Types.eTLOKind.Unknown;
        }

        /// <summary>
        /// The name of a DD item, else the name of a registered reference; null if unknown.
        /// </summary>
        public string GetTLOName(short shTLOId)
        {
            string strTLOName = null;
            CDataStorage pDataStorage = null;
            hCitemBase* pIB = GetItem(shTLOId, Types.eOnOfflineIdx.Offline);
            if (pIB != null)
            {
                strTLOName = new string(Module.GetStringChars(Module.GetItemName(pIB)));
            }
            else if (AccessDataStorage(shTLOId, ref pDataStorage))
            {
                strTLOName = pDataStorage.GetAttrName();
            }
            return strTLOName;
        }

        /// <summary>
        /// The TLO ids of all items of the device description.
        /// </summary>
        public ArrayList GetTLOIds()
        {
            ArrayList alTLOIds = new ArrayList();
            for (int i = 0; i < _pOfflineDev->GetItemCount(); i++)
            {
                alTLOIds.Add((short)Module.GetItemId(_pOfflineDev->GetItem(i)));
            }
            return alTLOIds;
        }

        public void ChangeValueHandler(int iId, Types.eOnOfflineIdx enOnOffline, Types.tParamFlags entAddParamFlags, ArrayList alHandledIds)
        {
            // The list of handled ids keeps references from notifying an item twice.
            CDataStorage pDataStorage = null;
            if (!alHandledIds.Contains(iId) && AccessDataStorage(iId, ref pDataStorage))
            {
                alHandledIds.Add(iId);
                hCitemBase* pIB = GetItem(iId, enOnOffline);
                if (pIB != null)
                {
                    TriggerAllObserversForAnyItem(pIB, enOnOffline, pDataStorage, entAddParamFlags);
                    ChangeValueHandlerForComplexStructures(iId, enOnOffline, pIB, pDataStorage, entAddParamFlags);
                }
            }
        }

        /// <summary>
        /// A changed structure (e.g. the entries of a menu) is passed to the observers like a
        /// changed value.
        /// </summary>
        public void ChangeStructureHandler(int iId, Types.eOnOfflineIdx enOnOffline, Types.tParamFlags entAddParamFlags)
        {
            ChangeValueHandler(iId, enOnOffline, entAddParamFlags);
        }

        /// <summary>
        /// Queues the write of a variable's value; the worker stores it, calls the callback and
        /// notifies the observers.
        /// </summary>
        public void ValueMenuItemSetValue(int iAttr, Types.eOnOfflineIdx enOnOffline, object value, Types.tSetValueCallBack pCallback)
        {
            _pWorkerThread.AddSDKJob(new SDKJobWriteValue(iAttr, enOnOffline, value, pCallback));
        }

        /// <summary>
        /// Queues the execution of a method given by an attribute id of its TLO; anything else is
        /// rejected at once.
        /// </summary>
        public void MethodMenuItemExecute(int iAttr, Types.eOnOfflineIdx enOnOffline, Types.tMethodExecCallBack pCallback)
        {
            short shId = GetDataStorageId(iAttr);
            hCitemBase* pIB = GetItem(shId, enOnOffline);
            if ((pIB != null) && (GetTLOKind(pIB) == Types.eTLOKind.eTLO_Method))
            {
                _pWorkerThread.AddSDKJob(new CSDKJobExecuteMethod(shId, (hCmethod*)pIB, pCallback, enOnOffline));
            }
            else if (pCallback != null)
            {
                pCallback(Types.eMethodExecStatus.Rejected);
            }
        }

        /// <summary>
        /// Enters the scope of a menu item: it becomes the current level of the menu navigation.
        /// </summary>
        public void AnyMenuItemEnterScope(int iId, Types.eOnOfflineIdx enOnOffline, Types.tChangeScopeCallback pCallback)
        {
            hCitemBase* pIB = GetItem(iId, enOnOffline);
            if (pIB != null)
            {
                _stackSelMenuNavigation.Push(iId);
            }
            if (pCallback != null)
            {
                pCallback((pIB != null) ? Types.eChangeScopeStatus.inScope : Types.eChangeScopeStatus.Error);
            }
        }

        /// <summary>
        /// Leaves the scope of a menu item and of every level entered after it.
        /// </summary>
        public void AnyMenuItemExitScope(int iId, Types.eOnOfflineIdx enOnOffline, Types.tChangeScopeCallback pCallback)
        {
            bool bInScope = _stackSelMenuNavigation.Contains(iId);
            if (bInScope)
            {
                while ((int)_stackSelMenuNavigation.Pop() != iId)
                {
                }
                _iLastLeftMenuId = iId;
            }
            if (pCallback != null)
            {
                pCallback(bInScope ? Types.eChangeScopeStatus.outOfScope : Types.eChangeScopeStatus.Error);
            }
        }

        /// <summary>
        /// Runs one SDK job on the worker thread.
        /// </summary>
        public void SDKJobExecutor(CSDKJobBase pSDKJobBase)
        {
            if (pSDKJobBase is CSDKJobStartObserve)
            {
                SDKJobExecutorForStartObserve((CSDKJobStartObserve)pSDKJobBase);
            }
            else if (pSDKJobBase is CSDKJobStopObserve)
            {
                SDKJobExecutorForStopObserve((CSDKJobStopObserve)pSDKJobBase);
            }
            else if (pSDKJobBase is SDKJobWriteValue)
            {
                SDKJobExecutorForWriteValue((SDKJobWriteValue)pSDKJobBase);
            }
            else if (pSDKJobBase is CSDKJobExecuteMethod)
            {
                SDKJobExecutorForExecuteMethod((CSDKJobExecuteMethod)pSDKJobBase);
            }
            else if (pSDKJobBase is CSDKJobInitializeComplexReference)
            {
                SDKJobExecutorForInitializeComplexReference((CSDKJobInitializeComplexReference)pSDKJobBase);
            }
            else if (pSDKJobBase is CSDKJobCopyDataset)
            {
                SDKJobExecutorCopyDataset((CSDKJobCopyDataset)pSDKJobBase);
            }
            else if (pSDKJobBase is CSDKJobComputeAttributeRelations)
            {
                SDKJobExecutorComputeAttributeRelations((CSDKJobComputeAttributeRelations)pSDKJobBase);
            }
            else if (pSDKJobBase is SDKJobInvalidateAllVariables)
            {
                SDKJobExecutorInvalidateAllVariables();
            }
            else if (pSDKJobBase is CSDKJobExecuteAction)
            {
                SDKJobExecutorForExecuteAction((CSDKJobExecuteAction)pSDKJobBase);
            }
        }

        /// <summary>
        /// Reads the variables of the device and reports the online dataset as initialized; the
        /// observers get the values read.
        /// </summary>
        public void HandleAdditionalCriticalParameters(Types.eOnOfflineIdx enOnOffline)
        {
            hCddbDevice* pDev = GetDevice(enOnOffline);
            for (int i = 0; i < pDev->GetItemCount(); i++)
            {
                hCitemBase* pIB = pDev->GetItem(i);
                if ((int)Module.GetItemType(pIB) == 1)
                {
                    ((hCVar*)pIB)->Read();
                }
            }
            _pDeviceDriver.SetOnlineDatasetInitializationComplete(true);
            BumpAllObservedVariables();
        }

        /// <summary>
        /// Reads the observed dynamic variables again and notifies their observers, once the
        /// refresh time has passed since the last refresh.
        /// </summary>
        public void RefreshDynamicVariables(Types.eOnOfflineIdx enOnOffline)
        {
            ArrayList alIds = null;
            Monitor.Enter(_RefreshDynamicVariablesSyncObject);
            try
            {
                if (Environment.TickCount - _LastDynamicVariablesRefreshed >= _DynamicRefreshTimeout)
                {
                    _LastDynamicVariablesRefreshed = Environment.TickCount;
                    lock (_htObservedDynamicVarIDs)
                    {
                        alIds = new ArrayList(_htObservedDynamicVarIDs.Keys);
                    }
                    foreach (int iId in alIds)
                    {
                        hCitemBase* pIB = GetItem(iId, enOnOffline);
                        if (pIB != null)
                        {
                            ((hCVar*)pIB)->Read();
                            ChangeValueHandler(iId, enOnOffline, Types.tParamFlags.DEFAULT);
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(_RefreshDynamicVariablesSyncObject);
            }
        }

        /// <summary>
        /// The variables of the device description carry no loop warning, so no question is asked
        /// and no button comes back.
        /// </summary>
        public enumSDKMessageBoxButton CheckLoopWarningVariablesInDownloadMenu(string strDownloadMenu)
        {
            return default(enumSDKMessageBoxButton);
        }

        /// <summary>
        /// The device description has no commands, so there are no command states to reset.
        /// </summary>
        public void ResetCommandStates()
        {
        }

        /// <summary>
        /// Writes the offline values (name and value of every variable, an empty name ends them).
        /// </summary>
        public void WritePersistentData(BinaryWriter pWriter)
        {
            pWriter.Write(_cOfflineDatastoreVersion);
            for (int i = 0; i < _pOfflineDev->GetItemCount(); i++)
            {
                hCitemBase* pIB = _pOfflineDev->GetItem(i);
                if ((int)Module.GetItemType(pIB) == 1)
                {
                    pWriter.Write(new string(Module.GetStringChars(Module.GetItemName(pIB))));
                    pWriter.Write(((hCVar*)pIB)->GetValue());
                }
            }
            pWriter.Write(string.Empty);
        }

        /// <summary>
        /// Reads the offline values; names the description does not have are skipped.
        /// </summary>
        public void ReadPersistentData(BinaryReader pReader)
        {
            if (pReader.ReadInt32() == _cOfflineDatastoreVersion)
            {
                for (string strName = pReader.ReadString(); strName.Length > 0; strName = pReader.ReadString())
                {
                    string strValue = pReader.ReadString();
                    hCitemBase* pIB = _pOfflineDev->GetItemByName(strName);
                    if ((pIB != null) && ((int)Module.GetItemType(pIB) == 1))
                    {
                        ((hCVar*)pIB)->SetValue(strValue);
                    }
                }
            }
        }

        /// <summary>
        /// True when the locale of the dataset is the Japanese one.
        /// </summary>
        private bool IsCountryJapan
        {
            get { return _pDatasetExtension.LocaleId == _LocaleIdJapan; }
        }

        private hCddbDevice* GetDevice(Types.eOnOfflineIdx enOnOffline)
        {
            return (enOnOffline == Types.eOnOfflineIdx.Online) ? _pOnlineDev : _pOfflineDev;
        }

        /// <summary>
        /// The DD item of a TLO id in the addressed device; null for generated ids and unknown ones.
        /// </summary>
        private hCitemBase* GetItem(int iId, Types.eOnOfflineIdx enOnOffline)
        {
            return (iId > 0) ? GetDevice(enOnOffline)->GetItemById((uint)iId) : null;
        }

        /// <summary>
        /// The current object of an attribute: of a DD item (its data storage is made on demand)
        /// or of a static text reference (its label). Null if the attribute has none.
        /// </summary>
        private object ObserveAttribute(int iAttr, Types.eOnOfflineIdx enOnOffline, Types.tAttributeFlags enAttributeFlags)
        {
            object pObject = null;
            short shId = GetDataStorageId(iAttr);
            short shAttribute = GetAttributeType(iAttr);
            CDataStorage pDataStorage = null;
            hCitemBase* pIB = GetItem(shId, enOnOffline);
            if (pIB != null)
            {
                pDataStorage = AddId(shId, new string(Module.GetStringChars(Module.GetItemName(pIB))));
                pObject = GetObjectByItemAttribute(shAttribute, enOnOffline, pIB, pDataStorage);
            }
            else if (AccessDataStorage(shId, ref pDataStorage) && (pDataStorage is CStaticTextReference)
                     && (shAttribute == (short)Types.eTLOAttributes.attrLabel))
            {
                std.ar strLabel = new std.ar();
                if (0 == pDataStorage.Label(&strLabel))
                {
                    pObject = new CAttrValueStringIdValue(new string(Module.GetWideStringChars(&strLabel)));
                }
            }
            return pObject;
        }

        /// <summary>
        /// The object of an attribute of any DD item: variables have their own; a menu has its
        /// entries as value, a chart, graph, waveform and grid their parts (see GetPartsObject) and their
        /// type, every item its label.
        /// </summary>
        private Types.IAttributeValueBase GetObjectByItemAttribute(short shAttribute, Types.eOnOfflineIdx enOnOffline, hCitemBase* pIB, CDataStorage pDataStorage)
        {
            Types.IAttributeValueBase pObject = null;
            if ((int)Module.GetItemType(pIB) == 1)
            {
                pObject = GetObjectByVariableAttribute(shAttribute, enOnOffline, pIB, pDataStorage);
            }
            else if (shAttribute == (short)Types.eTLOAttributes.attrLabel)
            {
                pObject = new CAttrValueStringIdValue(DDLocalizer.Localize(pIB->GetLabel(), _pDeviceDriver.CurrentLanguage));
            }
            else if ((shAttribute == (short)Types.eTLOAttributes.attrValue) && (GetTLOKind(pIB) == Types.eTLOKind.TLO_MENU_REF))
            {
                CAttrValueMenuItems pMenuItems = new CAttrValueMenuItems();
                for (int i = 0; i < pIB->GetMenuItemCount(); i++)
                {
                    pMenuItems.AddItem(pIB->GetMenuItem(i), this);
                }
                pObject = pMenuItems;
            }
            else if (shAttribute == (short)Types.eTLOAttributes.attrValue)
            {
                pObject = GetPartsObject(pIB);
            }
            else if ((shAttribute == (short)Types.eTLOAttributes.attrVarType) && (GetTLOKind(pIB) == Types.eTLOKind.TLO_CHART))
            {
                pObject = new CAttrValueChartType((Types.eChartType)Enum.Parse(typeof(Types.eChartType), pIB->GetTypeName()));
            }
            else if ((shAttribute == (short)Types.eTLOAttributes.attrVarType) && (GetTLOKind(pIB) == Types.eTLOKind.TLO_GRID))
            {
                pObject = new CAttrValueOrientation((Types.eOrientation)Enum.Parse(typeof(Types.eOrientation), pIB->GetTypeName()));
            }
            return pObject;
        }

        /// <summary>
        /// The parts of a chart or a graph (its entries: the variables it draws, its waveforms), of
        /// a waveform (its points) or of a grid (its vectors: a static text of the vector's label
        /// and references to its variables); null for other items.
        /// </summary>
        private Types.IAttributeValueBase GetPartsObject(hCitemBase* pIB)
        {
            switch (GetTLOKind(pIB))
            {
                case Types.eTLOKind.TLO_CHART:
                case Types.eTLOKind.TLO_GRAPH:
                    CAttrValueNamedMembers pMembers = new CAttrValueNamedMembers();
                    for (int i = 0; i < pIB->GetMenuItemCount(); i++)
                    {
                        CAttrValueReference pReference = GetReference(pIB->GetMenuItem(i)->pItem);
                        pMembers.AddItem(pReference.GetName(), pReference);
                    }
                    return pMembers;
                case Types.eTLOKind.TLO_WAVEFORM:
                    CAttrValueWaveFormXYData pWaveForm = new CAttrValueWaveFormXYData();
                    double[] adX = pIB->GetX(), adY = pIB->GetY();
                    for (int i = 0; i < Math.Min(adX.Length, adY.Length); i++)
                    {
                        pWaveForm.AddPoint(new CAttrValueDoubleValue(adX[i], adX[i].ToString(CultureInfo.InvariantCulture)),
                            new CAttrValueDoubleValue(adY[i], adY[i].ToString(CultureInfo.InvariantCulture)));
                    }
                    return pWaveForm;
                case Types.eTLOKind.TLO_GRID:
                    CAttrValueGridVectors pVectors = new CAttrValueGridVectors();
                    for (int i = 0; i < pIB->GetGroupCount(); i++)
                    {
                        string strLabel = DDLocalizer.Localize(pIB->GetGroupLabel(i), _pDeviceDriver.CurrentLanguage);
                        CAttrValueSingleValueList pItems = new CAttrValueSingleValueList();
                        foreach (hCitemBase* pItem in pIB->GetGroupItems(i))
                        {
                            pItems.AddItem(GetReference(pItem));
                        }
                        pVectors.AddItem(new CAttrValueReference(AddStaticTextReference(strLabel).GetTLOID(),
                            CStaticTextReference.GenerateTLOName(strLabel), Types.eTLOKind.Unknown), pItems);
                    }
                    return pVectors;
            }
            return null;
        }

        private CAttrValueReference GetReference(hCitemBase* pIB)
        {
            return new CAttrValueReference((short)Module.GetItemId(pIB), new string(Module.GetStringChars(Module.GetItemName(pIB))), GetTLOKind(pIB));
        }

        /// <summary>
        /// The object of a variable attribute: value (by the variable's type), label, help, unit
        /// (the format attribute), handling, range and its limits, type and status (validity).
        /// Null for others.
        /// </summary>
        private Types.IAttributeValueBase GetObjectByVariableAttribute(short shAttribute, Types.eOnOfflineIdx enOnOffline, hCitemBase* pIB, CDataStorage pDataStorage)
        {
            Types.IAttributeValueBase pObject = null;
            hCVar* pVar = (hCVar*)pIB;
            short shId = (short)Module.GetItemId(pIB);
            switch ((Types.eTLOAttributes)shAttribute)
            {
                case Types.eTLOAttributes.attrValue:
                    pObject = GetValueObject(pVar);
                    break;
                case Types.eTLOAttributes.attrLabel:
                    pObject = new CAttrValueStringIdValue(DDLocalizer.Localize(pIB->GetLabel(), _pDeviceDriver.CurrentLanguage));
                    break;
                case Types.eTLOAttributes.attrToolTip:
                    pObject = new CAttrValueStringIdValue(DDLocalizer.Localize(pIB->GetHelp(), _pDeviceDriver.CurrentLanguage));
                    break;
                case Types.eTLOAttributes.attrFormat:
                    pObject = new CAttrValueStringIdValue(pVar->GetUnit());
                    break;
                case Types.eTLOAttributes.attrHandling:
                    pObject = new CAttrValueHandling(pVar->IsReadable(), pVar->IsWritable());
                    break;
                case Types.eTLOAttributes.attrRange:
                    pObject = GetRangeObject(pVar, shId);
                    break;
                case Types.eTLOAttributes.attrVarType:
                    pObject = new CAttrVariableType(pVar);
                    break;
                case (Types.eTLOAttributes)14:
                    pObject = new CAttrValueBoolean(pVar->IsValid());
                    break;
                case (Types.eTLOAttributes)15:
                case (Types.eTLOAttributes)16:
                    // The limits of the range (see CAttrValueRange).
                    hCRangeList* pRange = pVar->GetRangeList();
                    if (pRange != null)
                    {
                        double dblLimit = (shAttribute == 15) ? pRange->GetMinimum() : pRange->GetMaximum();
                        pObject = new CAttrValueDoubleValue(dblLimit, dblLimit.ToString("R", CultureInfo.InvariantCulture));
                        Module.DeleteRangeList(pRange, 1u);
                    }
                    break;
            }
            return pObject;
        }

        private Types.IAttributeValueBase GetValueObject(hCVar* pVar)
        {
            Types.IAttributeValueBase pObject = null;
            string strValue = pVar->GetValue();
            switch (pVar->GetTypeName())
            {
                case "Double":
                    pObject = new CAttrValueDoubleValue(double.Parse(strValue, CultureInfo.InvariantCulture), strValue);
                    break;
                case "Integer":
                    pObject = new CAttrValueSignedInt4Value(int.Parse(strValue, CultureInfo.InvariantCulture), strValue);
                    break;
                case "Unsigned":
                    pObject = new CAttrValueUnsignedInt4Value(uint.Parse(strValue, CultureInfo.InvariantCulture), strValue);
                    break;
                case "Enum":
                    pObject = new CAttrValueEnum4Value(uint.Parse(strValue, CultureInfo.InvariantCulture), strValue);
                    break;
                case "BitEnum":
                    pObject = new CAttrValueBitEnum4Value(uint.Parse(strValue, CultureInfo.InvariantCulture), strValue);
                    break;
                case "Ascii":
                    pObject = new CAttrValueStringAsciiValue(strValue);
                    break;
                default:
                    pObject = new CAttrValueFloatValue(float.Parse(strValue, CultureInfo.InvariantCulture), strValue);
                    break;
            }
            return pObject;
        }

        /// <summary>
        /// The range of a variable: the enumeration of an Enum, the bits of a BitEnum with their
        /// help, the length of an Ascii, the numeric range otherwise (empty without one).
        /// </summary>
        private Types.IAttributeValueBase GetRangeObject(hCVar* pVar, short shId)
        {
            Types.IAttributeValueBase pObject = null;
            switch (pVar->GetTypeName())
            {
                case "Enum":
                case "BitEnum":
                    var enumerations = pVar->GetEnumerations();
                    EnumDesc[] enumDesc = new EnumDesc[enumerations.Count];
                    for (int i = 0; i < enumDesc.Length; i++)
                    {
                        enumDesc[i] = new EnumDesc((uint)i, enumerations[i].Key,
                            DDLocalizer.Localize(enumerations[i].Value, _pDeviceDriver.CurrentLanguage));
                    }
                    pObject = (pVar->GetTypeName() == "BitEnum")
                        ? new CAttrValueBitEnumList(enumDesc, pVar->GetEnumerationHelps().ConvertAll(
                            strHelp => DDLocalizer.Localize(strHelp, _pDeviceDriver.CurrentLanguage)).ToArray(), shId, _pDeviceDriver)
                        : new CAttrValueEnumList(enumDesc, shId, _pDeviceDriver);
                    break;
                case "Ascii":
                    pObject = new CAttrValueRange(pVar->GetStringLength(), shId);
                    break;
                default:
                    hCRangeList* pRange = pVar->GetRangeList();
                    if (pRange != null)
                    {
                        pObject = new CAttrValueRange(pRange, shId);
                        Module.DeleteRangeList(pRange, 1u);
                    }
                    else
                    {
                        pObject = new CAttrValueRange(shId);
                    }
                    break;
            }
            return pObject;
        }

        /// <summary>
        /// The datastore a status comes from.
        /// </summary>
        private Types.tParamFlags InterpretStatus(hCVar* pVar, Types.eOnOfflineIdx enOnOffline)
        {
            return (enOnOffline == Types.eOnOfflineIdx.Online) ? Types.tParamFlags.OnlineDatastore : Types.tParamFlags.OfflineDatastore;
        }

        /// <summary>
        /// An observed online value that is not valid is read from the device again while the
        /// device is online; an observed online dynamic variable is refreshed cyclically.
        /// </summary>
        private void PerformVariableRefreshActions(int iAttr, Types.eOnOfflineIdx enOnOffline)
        {
            hCitemBase* pIB = GetOnlineValueVariable(iAttr, enOnOffline);
            if ((pIB != null) && ((hCVar*)pIB)->IsDynamic())
            {
                AddToObservedDynamicCollection(GetDataStorageId(iAttr));
            }
            if ((pIB != null) && _pDeviceDriver.IsOnlineDevOnline() && !((hCVar*)pIB)->IsValid())
            {
                ((hCVar*)pIB)->Read();
            }
        }

        /// <summary>
        /// The variable of an online value attribute; null for anything else.
        /// </summary>
        private hCitemBase* GetOnlineValueVariable(int iAttr, Types.eOnOfflineIdx enOnOffline)
        {
            hCitemBase* pIB = GetItem(GetDataStorageId(iAttr), enOnOffline);
            return ((enOnOffline == Types.eOnOfflineIdx.Online) && (pIB != null) && ((int)Module.GetItemType(pIB) == 1)
                && (GetAttributeType(iAttr) == (short)Types.eTLOAttributes.attrValue)) ? pIB : null;
        }

        /// <summary>
        /// A variable with a refresh cycle is refreshed by the refresh action executor while its
        /// online value is observed: the init actions register it, the exit actions remove it.
        /// </summary>
        private void PerformSourceWaveActions(int iAttr, Types.eOnOfflineIdx enOnOffline, CSDKJobExecuteAction.ActionType enActionType)
        {
            hCitemBase* pIB = GetOnlineValueVariable(iAttr, enOnOffline);
            if ((pIB != null) && (((hCVar*)pIB)->GetCycleTime() > 0))
            {
                if (enActionType == CSDKJobExecuteAction.ActionType.InitActions)
                {
                    _RefreshActionExecutor.AddItem(pIB, enOnOffline);
                }
                else
                {
                    _RefreshActionExecutor.RemoveItem(pIB);
                }
            }
        }

        /// <summary>
        /// Runs the refresh actions of a variable (it is read again and its online observers are
        /// notified) and reports the end to the callback.
        /// </summary>
        private void SDKJobExecutorForExecuteAction(CSDKJobExecuteAction pSDKJobExecuteAction)
        {
            hCitemBase* pIB = pSDKJobExecuteAction.GetItemBase();
            ((hCVar*)pIB)->Read();
            ChangeValueHandler((int)Module.GetItemId(pIB), Types.eOnOfflineIdx.Online, Types.tParamFlags.DEFAULT);
            if (pSDKJobExecuteAction.GetCallback() != null)
            {
                pSDKJobExecuteAction.GetCallback()(Types.eChangeScopeStatus.inScope);
            }
        }

        /// <summary>
        /// The device description has no relations between variables, so no variable depends on
        /// another one.
        /// </summary>
        private void ExtractDynamicDependentVariables(hCitemBase* pIB, ArrayList alDependentVariables, int iMode)
        {
        }

        /// <summary>
        /// The device description has no relations between variables to compute.
        /// </summary>
        private void ComputeAttributeRelationsInternal(Types.eOnOfflineIdx enOnOffline)
        {
        }

        private void StopObserveExecutor(int iAttr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack pObserver)
        {
            hCitemBase* pIB = GetOnlineValueVariable(iAttr, enOnOffline);
            if ((pIB != null) && ((hCVar*)pIB)->IsDynamic())
            {
                RemoveFromObservedDynamicCollection(GetDataStorageId(iAttr));
            }
            CDataStorage pDataStorage = null;
            if (AccessDataStorage(GetDataStorageId(iAttr), ref pDataStorage))
            {
                pDataStorage.RemoveObserverCallBack(GetAttributeType(iAttr), enOnOffline, pObserver);
            }
        }

        /// <summary>
        /// Calls every observer of the item's attributes with the current objects.
        /// </summary>
        private void TriggerAllObserversForAnyItem(hCitemBase* pIB, Types.eOnOfflineIdx enOnOffline, CDataStorage pDataStorage, Types.tParamFlags entAddParamFlags)
        {
            foreach (short shAttribute in pDataStorage.GetObservedAttributes(enOnOffline))
            {
                Types.tObserverCallBack pObserver = pDataStorage.GetObserverCallback(shAttribute, enOnOffline);
                if ((int)Module.GetItemType(pIB) == 1)
                {
                    TriggerObserverForVariable(pObserver, enOnOffline, pIB, pDataStorage, shAttribute, entAddParamFlags);
                }
                else if (pObserver != null)
                {
                    pObserver(GetObjectByItemAttribute(shAttribute, enOnOffline, pIB, pDataStorage), (Types.tAttributeFlags)48,
                        entAddParamFlags, GetTLOAttributeId((short)Module.GetItemId(pIB), shAttribute), enOnOffline);
                }
            }
        }

        /// <summary>
        /// Notifies the online observers of every item, e.g. after the values were read or
        /// invalidated.
        /// </summary>
        private void BumpAllObservedVariables()
        {
            ArrayList alIds = null;
            Monitor.Enter(SyncObject);
            try
            {
                alIds = new ArrayList(_htIDs.Keys);
            }
            finally
            {
                Monitor.Exit(SyncObject);
            }
            foreach (int iId in alIds)
            {
                ChangeValueHandler(iId, Types.eOnOfflineIdx.Online, Types.tParamFlags.DEFAULT);
            }
        }

        /// <summary>
        /// Stores a value of a variable, calls the callback with the variable's value afterwards
        /// and notifies the observers of a change. A variable that cannot be written keeps its
        /// value; so does one given a value out of its range, which is reported to the user.
        /// </summary>
        private void WriteValue(int iAttr, Types.eOnOfflineIdx enOnOffline, object value, Types.tSetValueCallBack pCallback)
        {
            short shId = GetDataStorageId(iAttr);
            hCitemBase* pIB = GetItem(shId, enOnOffline);
            if ((pIB != null) && ((int)Module.GetItemType(pIB) == 1) && (GetAttributeType(iAttr) == (short)Types.eTLOAttributes.attrValue))
            {
                hCVar* pVar = (hCVar*)pIB;
                string strValue = null;
                if (!pVar->IsWritable())
                {
                    Log.Warn(this, String.Format("WriteValue: the variable {0} cannot be written.", shId));
                }
                else
                {
                    strValue = ConvertWriteValue(pVar, value);
                    if (strValue == null)
                    {
                        _pDeviceDriver.ShowErrorMessage(CDefinitions._sstrModuleId, ErrorCodeToString(_ciAppOutOfRangeErrorCode));
                    }
                }
                if (strValue != null)
                {
                    pVar->SetValue(strValue);
                    if ((enOnOffline != Types.eOnOfflineIdx.Online) && (_pDatasetExtension != null))
                    {
                        _pDatasetExtension.SetDatasetModified();
                    }
                }
                if (pCallback != null)
                {
                    pCallback(GetValueObject(pVar), InterpretStatus(pVar, enOnOffline) | Types.tParamFlags.paramSetByValueHandler, iAttr, enOnOffline);
                }
                if (strValue != null)
                {
                    ChangeValueHandler(shId, enOnOffline, Types.tParamFlags.paramSetByValueHandler);
                }
            }
        }

        /// <summary>
        /// The value converted to the variable's type (as invariant text); null if it does not
        /// convert or lies outside the range, the enumeration (the bits of a BitEnum) or the length
        /// of the variable.
        /// </summary>
        private string ConvertWriteValue(hCVar* pVar, object value)
        {
            string strValue = null;
            try
            {
                string strTypeName = pVar->GetTypeName();
                if (strTypeName == "Ascii")
                {
                    strValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                    if ((pVar->GetStringLength() > 0) && (strValue.Length > pVar->GetStringLength()))
                    {
                        strValue = null;
                    }
                }
                else if (strTypeName == "Enum")
                {
                    uint uiValue = Convert.ToUInt32(value, CultureInfo.InvariantCulture);
                    if (pVar->GetEnumerations().Exists(entry => entry.Key == uiValue))
                    {
                        strValue = uiValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else if (strTypeName == "BitEnum")
                {
                    uint uiValue = Convert.ToUInt32(value, CultureInfo.InvariantCulture);
                    uint uiBits = 0;
                    foreach (var entry in pVar->GetEnumerations())
                    {
                        uiBits |= entry.Key;
                    }
                    if ((uiValue & ~uiBits) == 0)
                    {
                        strValue = uiValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    double dblValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    hCRangeList* pRange = pVar->GetRangeList();
                    if ((pRange == null) || ((dblValue >= pRange->GetMinimum()) && (dblValue <= pRange->GetMaximum())))
                    {
                        switch (strTypeName)
                        {
                            case "Double":
                                strValue = dblValue.ToString("R", CultureInfo.InvariantCulture);
                                break;
                            case "Integer":
                                strValue = Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                                break;
                            case "Unsigned":
                                strValue = Convert.ToUInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                                break;
                            default:
                                strValue = ((float)dblValue).ToString("R", CultureInfo.InvariantCulture);
                                break;
                        }
                    }
                    if (pRange != null)
                    {
                        Module.DeleteRangeList(pRange, 1u);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn(this, "ConvertWriteValue: the value does not convert to the variable's type.", ex);
                strValue = null;
            }
            return strValue;
        }

        /// <summary>
        /// Runs a method. The interpreter executes it with the method dialog; one more worker
        /// thread serves the jobs meanwhile. The callback gets the result: cmpTRUE when the method
        /// ended, cmpFALSE when it was aborted.
        /// </summary>
        private void SDKJobExecutorForExecuteMethod(CSDKJobExecuteMethod pSDKJobExecuteMethod)
        {
            _pWorkerThread.StartWorkerThread();
            bool bSuccess = pSDKJobExecuteMethod.GetMethod()->Execute(_pMethodGUIOperation);
            _pWorkerThread.StopActiveWorkerThread(_pParameterCallback.SyncSuspendEvent);
            Types.tMethodExecCallBack pCallback = pSDKJobExecuteMethod.GetMethodCallback();
            if (pCallback != null)
            {
                pCallback(bSuccess ? Types.eMethodExecStatus.cmpTRUE : Types.eMethodExecStatus.cmpFALSE);
            }
        }

        private bool CopyOnlineToOfflineInternal()
        {
            return CopyDevice(_pOnlineDev, _pOfflineDev, null, Types.eOnOfflineIdx.Offline);
        }

        private bool CopyOnlineToOfflineInternal(IList tloIds)
        {
            return CopyDevice(_pOnlineDev, _pOfflineDev, tloIds, Types.eOnOfflineIdx.Offline);
        }

        private bool CopyOfflineToOnlineInternal()
        {
            return CopyDevice(_pOfflineDev, _pOnlineDev, null, Types.eOnOfflineIdx.Online);
        }

        /// <summary>
        /// Copies the values of all variables (or of the given TLO ids) to the other device and
        /// notifies the observers there.
        /// </summary>
        private bool CopyDevice(hCddbDevice* pFrom, hCddbDevice* pTo, IList tloIds, Types.eOnOfflineIdx enTo)
        {
            for (int i = 0; i < pFrom->GetItemCount(); i++)
            {
                hCitemBase* pIB = pFrom->GetItem(i);
                int iId = (int)Module.GetItemId(pIB);
                if (((int)Module.GetItemType(pIB) == 1) && ((tloIds == null) || tloIds.Contains((short)iId)))
                {
                    ((hCVar*)pTo->GetItem(i))->SetValue(((hCVar*)pIB)->GetValue());
                    ChangeValueHandler(iId, enTo, Types.tParamFlags.DEFAULT);
                }
            }
            if ((enTo != Types.eOnOfflineIdx.Online) && (_pDatasetExtension != null))
            {
                _pDatasetExtension.SetDatasetModified();
            }
            return true;
        }
    }
}
