/*
 * Exposes host-defined TLOs whose values live in private fields of this class. An attribute id is
 * split into a TLO id and an attribute type, and AccessDataStorage must find a data storage for
 * the TLO before anything is read, observed or set. Reads build a fresh attribute object from the
 * current field through GetObjectByVariableAttribute. Writes go through SetVariableValue and are
 * then reported to the observers of both the online and the offline dataset. The id table behind
 * GetTLOIds is read under SyncObject, and tag and bus address are saved and restored in a
 * versioned binary layout.
 */
namespace DeviceDriver
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Threading;
    using DeviceDriverHostRuntime.Properties;

    using EDDI = DeviceDriverAccess.HostTLOs;

    /// <summary>
    /// The values of the host-defined TLOs: observing, setting and persisting them.
    /// </summary>
    public partial class CDatasetExtension
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tloIdGenerator">The TLO id generator shared with the dataset</param>
        /// <param name="deviceDriver">The device driver</param>
        public CDatasetExtension(CTLOIdGenerator tloIdGenerator, CDeviceDriver deviceDriver) : base(tloIdGenerator)
        {
            _deviceDriver = deviceDriver;
            // The tag's label text is taken from the resources once; GetObjectByVariableAttribute
            // shows it as the tag TLO's label in place of its storage name.
            _cstrTagLabel = Resources.TagLabel;
        }

        /// <summary>
        /// The locale id (TLO_LocaleId).
        /// </summary>
        public int LocaleId
        {
            get { return _iLocaleId; }
        }

        /// <summary>
        /// A name made of letters, digits and underscores only; other characters become '_'.
        /// </summary>
        private static string GetValidUIDString(string strName)
        {
            // Each character outside ASCII letters, digits and underscore is replaced one for one,
            // so the length is kept: "Dev-1 A" becomes "Dev_1_A", and a letter such as "ä" also
            // becomes "_". A null name makes Regex.Replace throw.
            return Regex.Replace(strName, "[^A-Za-z0-9_]", "_");
        }

        /// <summary>
        /// The name of a TLO looked up before; null if unknown.
        /// </summary>
        public string GetTLOName(short shId)
        {
            CDataStorage pDataStorage = null;
            // pDataStorage is dereferenced only when AccessDataStorage returned true; an unknown
            // id gives null instead.
            return AccessDataStorage(shId, ref pDataStorage) ? pDataStorage.GetAttrName() : null;
        }

        /// <summary>
        /// The ids of the TLOs looked up so far.
        /// </summary>
        public ArrayList GetTLOIds()
        {
            ArrayList alTLOIds = new ArrayList();
            // The keys are copied into a new list while the lock is held, so the caller can walk
            // the result without the lock and does not see later additions.
            Monitor.Enter(SyncObject);
            try
            {
                foreach (int iId in _htIDs.Keys)
                {
                    // The foreach unboxes each key as int, so the table's keys must be boxed ints;
                    // each is then narrowed to short, the id type that GetTLOName takes.
                    alTLOIds.Add((short)iId);
                }
            }
            finally
            {
                // Exit sits in finally so the lock is released even when the copy throws.
                Monitor.Exit(SyncObject);
            }
            return alTLOIds;
        }

        /// <summary>
        /// Returns the current object of the attribute. A full observation registers the observer;
        /// a trigger with an observer calls it once. Null for an unknown TLO.
        /// </summary>
        public Types.IAttributeValueBase StartObserveInternal(int iAttr, Types.eOnOfflineIdx enOnOffline,
            Types.tObserverCallBack pObserver, ref Types.tAttributeFlags attrflags, ref Types.tParamFlags paramflags,
            bool bTriggerOnly)
        {
            Types.IAttributeValueBase pAttribute = null;
            CDataStorage pDataStorage = null;
            // iAttr carries both the TLO's storage id and the attribute type (value, label,
            // handling or range); the two helpers take it apart.
            short shId = GetDataStorageId(iAttr);
            short shAttribute = GetAttributeType(iAttr);

            if (AccessDataStorage(shId, ref pDataStorage))
            {
                // Only a full observation with an observer registers it, keyed by attribute type
                // and dataset, so it stays on the storage after this call; a trigger registers
                // nothing.
                if (!bTriggerOnly && (pObserver != null))
                {
                    pDataStorage.AddObserverCallBack(shAttribute, enOnOffline, pObserver);
                }
                pAttribute = GetObjectByVariableAttribute(shId, shAttribute, pDataStorage);
                // paramflags is set only for a known TLO and tells which datastore the object came
                // from; for an unknown TLO it keeps the caller's value, and attrflags is never
                // changed here.
                paramflags = (enOnOffline == Types.eOnOfflineIdx.Online) ? Types.tParamFlags.OnlineDatastore : Types.tParamFlags.OfflineDatastore;
                if (bTriggerOnly && (pObserver != null))
                {
                    // A trigger calls the observer once, before returning, with the value-updated
                    // flag and the very object that is returned, whichever attribute was asked
                    // for.
                    pObserver(pAttribute, Types.tAttributeFlags.UPDFLAG_VALUE, paramflags, iAttr, enOnOffline);
                }
            }
            // Null for an unknown TLO, and also when GetObjectByVariableAttribute has nothing for
            // the attribute, e.g. the range of a TLO that is not a method GUI value.
            return pAttribute;
        }

        /// <summary>
        /// Stores the value of a TLO, calls the callback with the stored value and notifies the
        /// observers of both datasets, as the value is one for both (a method dialog module
        /// observes offline what a method writes online). Only the value attribute can be set.
        /// </summary>
        public void ValueMenuItemSetValue(int iAttr, Types.eOnOfflineIdx enOnOffline, object oValue, Types.tSetValueCallBack pCallback)
        {
            CDataStorage pDataStorage = null;
            short shId = GetDataStorageId(iAttr);
            short shAttribute = GetAttributeType(iAttr);

            // Any attribute but the value, or an unknown TLO, is ignored silently: nothing is
            // stored and neither the callback nor the observers run.
            if ((shAttribute == (short)Types.eTLOAttributes.attrValue) && AccessDataStorage(shId, ref pDataStorage))
            {
                // SetVariableValue converts oValue to the field's type; if that conversion throws,
                // the method stops before the callback and before any observer is told.
                SetVariableValue(shId, oValue);
                if (pCallback != null)
                {
                    // The callback gets an object rebuilt from the stored field, so it sees the
                    // converted value rather than oValue, e.g. the string "1.5" set on the float
                    // TLO comes back as the float 1.5.
                    pCallback(GetObjectByVariableAttribute(shId, shAttribute, pDataStorage),
                        Types.tParamFlags.paramSetByValueHandler, iAttr, enOnOffline);
                }
                // Both datasets are notified whatever enOnOffline was, online first, because one
                // field backs both.
                ChangeValueHandler(shId, shAttribute, Types.eOnOfflineIdx.Online, Types.tParamFlags.paramSetByValueHandler);
                ChangeValueHandler(shId, shAttribute, Types.eOnOfflineIdx.Offline, Types.tParamFlags.paramSetByValueHandler);
            }
        }

        /// <summary>
        /// A changed structure is passed to the observers of the value.
        /// </summary>
        public void ChangeStructureHandler(int iId, Types.eOnOfflineIdx enOnOffline, Types.tParamFlags entAddParamFlags)
        {
            // The structure change is reported as a change of the value attribute, for the
            // caller's dataset only and with the caller's flags.
            ChangeValueHandler(iId, (short)Types.eTLOAttributes.attrValue, enOnOffline, entAddParamFlags);
        }

        /// <summary>
        /// Writes the persistent values: tag and bus address.
        /// </summary>
        public void WritePersistentData(BinaryWriter pWriter)
        {
            // The layout is version, tag, bus address; ReadPersistentData reads the version with
            // ReadInt32, so the constant must stay a 4-byte int and both methods must change in
            // step. BinaryWriter.Write throws on a null string, so _strTag must be set before
            // saving.
            pWriter.Write(_cPersistentDatastoreVersion);
            pWriter.Write(_strTag);
            pWriter.Write(_iBusAddress);
        }

        /// <summary>
        /// Reads the persistent values of the same version.
        /// </summary>
        public void ReadPersistentData(BinaryReader pReader)
        {
            // On another version only the version is consumed; tag and bus address keep their
            // current values and the rest of the record stays unread in the stream.
            if (pReader.ReadInt32() == _cPersistentDatastoreVersion)
            {
                // The working values and their _Persistent copies are set together, so right after
                // loading they start out the same.
                _strTag = _strTagPersistent = pReader.ReadString();
                _iBusAddress = _iBusAddressPersistent = pReader.ReadInt32();
            }
        }

        /// <summary>
        /// The object of an attribute of a TLO: value, label (its name), handling (read and write,
        /// as the method GUI value's handling info says) and range (of the method GUI values).
        /// </summary>
        private Types.IAttributeValueBase GetObjectByVariableAttribute(int iId, short shAttr, CDataStorage pDataStorage)
        {
            Types.IAttributeValueBase pAttribute = null;
            // Computed once because label, handling and range all depend on whether the TLO is a
            // method GUI value.
            bool bMethodGUIValue = IsMethodGUIValue(iId);

            // An attribute type outside these four cases leaves the result null.
            switch ((Types.eTLOAttributes)shAttr)
            {
                case Types.eTLOAttributes.attrValue:
                    pAttribute = GetVariableValue(iId);
                    break;
                case Types.eTLOAttributes.attrLabel:
                    // The tag TLO shows the resource text, every method GUI value TLO shares the
                    // one label in _strMethodGUI_ValueLabel, and any other TLO shows its storage
                    // name.
                    pAttribute = new CAttrValueStringIdValue((iId == _iIdTag) ? _cstrTagLabel :
                        (bMethodGUIValue ? _strMethodGUI_ValueLabel : pDataStorage.GetAttrName()));
                    break;
                case Types.eTLOAttributes.attrHandling:
                    // With handling info, the first argument is the negation of IsWriteOnly and
                    // the second of IsReadOnly; without it, or for any other TLO, both are true.
                    pAttribute = (bMethodGUIValue && (_MethodGUI_ValueHandlingInfo != null))
                        ? new CAttrValueHandling(!_MethodGUI_ValueHandlingInfo.IsWriteOnly, !_MethodGUI_ValueHandlingInfo.IsReadOnly)
                        : new CAttrValueHandling(true, true);
                    break;
                case Types.eTLOAttributes.attrRange:
                    // String and password values get a string range, the other method GUI values a
                    // numeric one, and any other TLO has no range, so the result stays null.
                    if ((iId == _iIdMethodGUI_ValueString) || (iId == _iIdMethodGUI_ValuePassword))
                    {
                        pAttribute = GetMethodGUIValueRangeString((short)iId);
                    }
                    else if (bMethodGUIValue)
                    {
                        pAttribute = GetMethodGUIValueRangeNumeric((short)iId);
                    }
                    break;
            }
            return pAttribute;
        }

        /// <summary>
        /// True for the TLOs holding the value edited in a method dialog.
        /// </summary>
        private bool IsMethodGUIValue(int iId)
        {
            // Id 0 is excluded first, so a method GUI id field that still holds 0 can never make
            // id 0 count as a method GUI value.
            return (iId != 0) && ((iId == _iIdMethodGUI_ValueChar) || (iId == _iIdMethodGUI_ValueSInt2) ||
                (iId == _iIdMethodGUI_ValueSInt4) || (iId == _iIdMethodGUI_ValueUInt2) || (iId == _iIdMethodGUI_ValueUInt4) ||
                (iId == _iIdMethodGUI_ValueFloat) || (iId == _iIdMethodGUI_ValueDouble) || (iId == _iIdMethodGUI_ValueDate) ||
                (iId == _iIdMethodGUI_ValueTime) || (iId == _iIdMethodGUI_ValueString) || (iId == _iIdMethodGUI_ValuePassword));
        }

        /// <summary>
        /// The value of a TLO as its value object; null for TLOs without a value.
        /// </summary>
        private Types.IAttributeValueBase GetVariableValue(int iId)
        {
            Types.IAttributeValueBase pValue = null;

            // The first matching id field wins, and id 0 is caught here so that an id field still
            // at 0 cannot match it; id 0 and unlisted ids, such as the dataset-initialization
            // request, give null. String TLOs wrap a null field as an empty string, the char value
            // is reported as its low byte in an unsigned 1-byte object, and float and double text
            // uses the invariant culture, e.g. 1.5 gives "1.5" in any locale.
            if (iId == 0) { }
            else if (iId == _iIdFDTUserLevelID) pValue = new CAttrValueSignedInt4Value(_iFDTUserLevel, _iFDTUserLevel.ToString());
            else if (iId == _iIdDatasetLockState) pValue = new CAttrValueBoolean(_bDatasetLockState);
            else if (iId == _iIdIdentCheckDone) pValue = new CAttrValueUnsignedInt1Value(_byIdentCheckDone, _byIdentCheckDone.ToString());
            else if (iId == _iIdBusAddress) pValue = new CAttrValueSignedInt4Value(_iBusAddress, _iBusAddress.ToString());
            else if (iId == _iIdTag) pValue = new CAttrValueStringAsciiValue(_strTag ?? string.Empty);
            else if (iId == _iIdDatasetModified) pValue = new CAttrValueBoolean(_bDatasetModified);
            else if (iId == _iIdLocaleId) pValue = new CAttrValueSignedInt4Value(_iLocaleId, _iLocaleId.ToString());
            else if (iId == _iIdHcfLibVersion) pValue = new CAttrValueStringAsciiValue(_strHcfLibVersion ?? string.Empty);
            else if (iId == _iIdCustomerLibVersion) pValue = new CAttrValueStringAsciiValue(_strCustomerLibVersion ?? string.Empty);
            else if (iId == _iIdMethodGUI_MethodPDTAG) pValue = new CAttrValueStringAsciiValue(_strMethodGUI_PDTAG ?? string.Empty);
            else if (iId == _iIdMethodGUI_MethodName) pValue = new CAttrValueStringAsciiValue(_strMethodGUI_MethodName ?? string.Empty);
            else if (iId == _iIdMethodGUI_MethodStatus) pValue = new CAttrValueEnum1Value(_enMethodGUI_MethodStatus, null);
            else if (iId == _iIdMethodGUI_GUIStatus) pValue = new CAttrValueEnum1Value(_enMethodGUI_GUIStatus, null);
            else if (iId == _iIdMethodGUI_MethodAccessMode) pValue = new CAttrValueEnum1Value(_enMethodGUI_MethodAccessMode, null);
            else if (iId == _iIdMethodGUI_ButtonBarAbort) pValue = new CAttrValueEnum1Value(_enMethodGUI_ButtonBarAbort, null);
            else if (iId == _iIdMethodGUI_VisibleDialogElements) pValue = new CAttrValueSignedInt2Value(_enMethodGUI_VisibleDialogElements, _enMethodGUI_VisibleDialogElements.ToString());
            else if (iId == _iIdMethodGUI_Choices) pValue = new CAttrValueStringAsciiValue(_strMethodGUI_Choices ?? string.Empty);
            else if (iId == _iIdMethodGUI_ChoicesResult) pValue = new CAttrValueSignedInt4Value(_iMethodGUI_ChoicesResult, _iMethodGUI_ChoicesResult.ToString());
            else if (iId == _iIdMethodGUI_MultiChoices) pValue = new CAttrValueStringAsciiValue(_strMethodGUI_MultiChoices ?? string.Empty);
            else if (iId == _iIdMethodGUI_MultiChoicesResult) pValue = new CAttrValueBitEnum4Value((uint)_uiMethodGUI_MultiChoicesResult, null);
            else if (iId == _iIdMethodGUI_PromptMessage) pValue = new CAttrValueStringAsciiValue(_strMethodGUI_PromptMessage ?? string.Empty);
            else if (iId == _iIdMethodGUI_Icon_Enum) pValue = new CAttrValueEnum1Value(_enMethodGUI_Icon, null);
            else if (iId == _iIdMethodGUI_EditFieldVarName) pValue = new CAttrValueStringAsciiValue(_strMethodGUI_EditFieldVarName ?? string.Empty);
            else if (iId == _iIdMethodGUI_DialogButton1) pValue = new CAttrValueEnum1Value(_enMethodGUI_DialogButton1, null);
            else if (iId == _iIdMethodGUI_ValueChar) pValue = new CAttrValueUnsignedInt1Value((byte)_chMethodGUI_Value, ((byte)_chMethodGUI_Value).ToString());
            else if (iId == _iIdMethodGUI_ValueSInt2) pValue = new CAttrValueSignedInt2Value(_shMethodGUI_Value, _shMethodGUI_Value.ToString());
            else if (iId == _iIdMethodGUI_ValueSInt4) pValue = new CAttrValueSignedInt4Value(_iMethodGUI_Value, _iMethodGUI_Value.ToString());
            else if (iId == _iIdMethodGUI_ValueUInt2) pValue = new CAttrValueUnsignedInt2Value(_ushMethodGUI_Value, _ushMethodGUI_Value.ToString());
            else if (iId == _iIdMethodGUI_ValueDate) pValue = new CAttrValueDateValue(_uiMethodGUIDate_Value, null);
            else if (iId == _iIdMethodGUI_ValueTime) pValue = new CAttrValueTimeValueValue(_oMethodGUITime_Value);
            else if (iId == _iIdMethodGUI_ValueUInt4) pValue = new CAttrValueUnsignedInt4Value(_uiMethodGUI_Value, _uiMethodGUI_Value.ToString());
            else if (iId == _iIdMethodGUI_ValueFloat) pValue = new CAttrValueFloatValue(_sglMethodGUI_Value, _sglMethodGUI_Value.ToString(CultureInfo.InvariantCulture));
            else if (iId == _iIdMethodGUI_ValueDouble) pValue = new CAttrValueDoubleValue(_dblMethodGUI_Value, _dblMethodGUI_Value.ToString(CultureInfo.InvariantCulture));
            else if (iId == _iIdMethodGUI_ValueString) pValue = new CAttrValueStringAsciiValue(_strMethodGUI_Value ?? string.Empty);
            else if (iId == _iIdMethodGUI_ValuePassword) pValue = new CAttrValueStringPasswordValue(_strMethodGUI_ValuePassword ?? string.Empty);
            else if (iId == _iIdDatasetInitializationState) pValue = new CAttrValueBitEnum4Value((uint)_datasetInitialization, null);
            else if (iId == _iIdLastCommunicationError) pValue = new CAttrValueErrorInfo(_strLastCommunicationError, 0);
            else if (iId == _iIdTouchModeEnabled) pValue = new CAttrValueSignedInt4Value(_iTouchModeEnabled, _iTouchModeEnabled.ToString());

            // A new object is built on every call, so a holder of an earlier one does not see
            // later changes to the field.
            return pValue;
        }

        /// <summary>
        /// Stores a value in the TLO's field; a request of the dataset initialization is evaluated
        /// instead of stored.
        /// </summary>
        private void SetVariableValue(int iId, object oValue)
        {
            // Id 0 and unlisted ids are ignored. Each branch converts to its field's type: floats
            // and doubles parse with the invariant culture, so "1.5" is 1.5 in any locale; the
            // time value is kept as the object passed; the dataset-initialization request stores
            // nothing and hands the value to EvaluateDatasetInitializationFlags. A value that
            // cannot be converted throws and leaves the field unchanged.
            if (iId == 0) { }
            else if (iId == _iIdFDTUserLevelID) _iFDTUserLevel = ConvertToInt(oValue);
            else if (iId == _iIdDatasetLockState) _bDatasetLockState = Convert.ToBoolean(oValue);
            else if (iId == _iIdIdentCheckDone) _byIdentCheckDone = ConvertToByte(oValue);
            else if (iId == _iIdBusAddress) _iBusAddress = ConvertToInt(oValue);
            else if (iId == _iIdTag) _strTag = Convert.ToString(oValue);
            else if (iId == _iIdDatasetModified) _bDatasetModified = Convert.ToBoolean(oValue);
            else if (iId == _iIdLocaleId) _iLocaleId = ConvertToInt(oValue);
            else if (iId == _iIdHcfLibVersion) _strHcfLibVersion = Convert.ToString(oValue);
            else if (iId == _iIdCustomerLibVersion) _strCustomerLibVersion = Convert.ToString(oValue);
            else if (iId == _iIdMethodGUI_MethodPDTAG) _strMethodGUI_PDTAG = Convert.ToString(oValue);
            else if (iId == _iIdMethodGUI_MethodName) _strMethodGUI_MethodName = Convert.ToString(oValue);
            else if (iId == _iIdMethodGUI_MethodStatus) _enMethodGUI_MethodStatus = ConvertToByte(oValue);
            else if (iId == _iIdMethodGUI_GUIStatus) _enMethodGUI_GUIStatus = ConvertToByte(oValue);
            else if (iId == _iIdMethodGUI_MethodAccessMode) _enMethodGUI_MethodAccessMode = ConvertToByte(oValue);
            else if (iId == _iIdMethodGUI_ButtonBarAbort) _enMethodGUI_ButtonBarAbort = ConvertToByte(oValue);
            else if (iId == _iIdMethodGUI_VisibleDialogElements) _enMethodGUI_VisibleDialogElements = (short)ConvertToInt(oValue);
            else if (iId == _iIdMethodGUI_Choices) _strMethodGUI_Choices = Convert.ToString(oValue);
            else if (iId == _iIdMethodGUI_ChoicesResult) _iMethodGUI_ChoicesResult = ConvertToInt(oValue);
            else if (iId == _iIdMethodGUI_MultiChoices) _strMethodGUI_MultiChoices = Convert.ToString(oValue);
            else if (iId == _iIdMethodGUI_MultiChoicesResult) _uiMethodGUI_MultiChoicesResult = Convert.ToUInt64(oValue);
            else if (iId == _iIdMethodGUI_PromptMessage) _strMethodGUI_PromptMessage = Convert.ToString(oValue);
            else if (iId == _iIdMethodGUI_Icon_Enum) _enMethodGUI_Icon = ConvertToByte(oValue);
            else if (iId == _iIdMethodGUI_EditFieldVarName) _strMethodGUI_EditFieldVarName = Convert.ToString(oValue);
            else if (iId == _iIdMethodGUI_DialogButton1) _enMethodGUI_DialogButton1 = ConvertToByte(oValue);
            else if (iId == _iIdMethodGUI_ValueChar) _chMethodGUI_Value = (char)ConvertToByte(oValue);
            else if (iId == _iIdMethodGUI_ValueSInt2) _shMethodGUI_Value = (short)ConvertToInt(oValue);
            else if (iId == _iIdMethodGUI_ValueSInt4) _iMethodGUI_Value = ConvertToInt(oValue);
            else if (iId == _iIdMethodGUI_ValueUInt2) _ushMethodGUI_Value = (ushort)ConvertToInt(oValue);
            else if (iId == _iIdMethodGUI_ValueDate) _uiMethodGUIDate_Value = Convert.ToUInt32(oValue);
            else if (iId == _iIdMethodGUI_ValueTime) _oMethodGUITime_Value = oValue;
            else if (iId == _iIdMethodGUI_ValueUInt4) _uiMethodGUI_Value = Convert.ToUInt32(oValue);
            else if (iId == _iIdMethodGUI_ValueFloat) _sglMethodGUI_Value = Convert.ToSingle(oValue, CultureInfo.InvariantCulture);
            else if (iId == _iIdMethodGUI_ValueDouble) _dblMethodGUI_Value = Convert.ToDouble(oValue, CultureInfo.InvariantCulture);
            else if (iId == _iIdMethodGUI_ValueString) _strMethodGUI_Value = Convert.ToString(oValue);
            else if (iId == _iIdMethodGUI_ValuePassword) _strMethodGUI_ValuePassword = Convert.ToString(oValue);
            else if (iId == _iIdDatasetInitializationState) _datasetInitialization = (EDDI.eDatasetInitializationState)Convert.ToUInt32(oValue);
            else if (iId == _iIdRequestDatasetInitialization) EvaluateDatasetInitializationFlags(oValue);
            else if (iId == _iIdLastCommunicationError) _strLastCommunicationError = Convert.ToString(oValue);
            else if (iId == _iIdTouchModeEnabled) _iTouchModeEnabled = ConvertToInt(oValue);
        }
    }
}
