/*
 * Connects TLO names (technology-specific objects) to numeric ids and works with the per-id data
 * storages behind them. GetTLOId is the entry point: a name it recognises gets an id, which is
 * created on first request, cached in an _iId* field and registered with AddId. GetTLOAttributeId
 * packs a TLO id and an attribute number into one attribute id, and returns 0 when the TLO has no
 * storage or the attribute is not allowed for its kind. The observer, value and scope helpers find
 * storages with AccessDataStorage, so a name must be resolved through GetTLOId before they can
 * find it.
 */
namespace DeviceDriver
{
    using System;
    using System.Globalization;
    using System.Security.Cryptography;
	using CoDIA.Infrastructure.Logging;

    using DeviceDriverConfiguration;
    using DeviceDriverAccess;
    using DeviceDriverAccess.HostTLOs;
	using DeviceDriverHostRuntime.Properties;

    /// <summary>
    /// equivalent to CDataset_ExtensionTLO.cpp
    /// (TLO = TechnologySpecificObject)
    /// </summary>
    public partial class CDatasetExtension : CDatasetBase
    {
		#region Constants

		/// <summary>
		/// Variable name for user level flag
		/// </summary>
		static private string _cstrVarNameUserLevel = "TLO_UserLevel";

		/// <summary>
		/// Variable name for dataset lock state
		/// </summary>
		static private string _cstrVarNameDatasetLockState = "TLO_DatasetLockState";

		/// <summary>
		/// Variable name for the ident check done flag
		/// </summary>
		static private string _cstrVarNameIdentCheckDone = "TLO_IdentCheckDone";

		/// <summary>
		/// Variable name for the short address
		/// </summary>
		static private string _cstrVarNameBusAddress = "TLO_BusAddress";

		/// <summary>
		/// Variable nname of tag attribute
		/// </summary>
		static private string _cstrVarNameTag = GetValidUIDString(Resources.TagLabel.ToLower());
	
		/// <summary>
		/// indicates if the dataset has been modified
		/// </summary>
		static private string _cstrVarNameDatasetModified = "TLO_DatasetModified";

		/// <summary>
		/// Variable name for locale id
		/// </summary>
		static private string _cstrVarNameLocaleId = "TLO_LocaleId";

		/// <summary>
		/// Variable name used for invoke function
		/// </summary>
		static private string _cstrVarNameInvokeFunctionId = "TLO_InvokeFunctionId";

		/// <summary>
		/// String that indicates the last communication error
		/// </summary>
		static private String _cstrVarLastCommunicationError = "TLO_LastCommunicationError";

		/// <summary>
		/// The user preference for the touch mode
		/// </summary>
		static private String _cstrVarTouchModeEnabled = "TLO_IsTouchModeEnabled";

		/// <summary>
		/// Label of the tag attribute
		/// </summary>
		static private string _cstrTagLabel;

		#endregion Constants

        /// <summary>
        /// checks if a data storage exists for the given TLO id
        /// </summary>
        /// <param name="iId"></param>
        /// <returns></returns>
        public bool FoundId(int iId)
        {
            // The storage reference is fetched only to test whether it exists; the method keeps
            // only the boolean result.
            CDataStorage pDataStorage = null;
            bool drcFound = AccessDataStorage(iId, ref pDataStorage);

            return drcFound;
        }

        /// <summary>
        /// checks if a data storage exists for the TLO of the given attribute id
        /// </summary>
        /// <param name="iAttributeId"></param>
        /// <returns></returns>
        public bool FoundIdFromAttribute(int iAttributeId)
        {
            // The attribute id is turned back into its TLO id with GetDataStorageId, then the same
            // existence test is run, so any attribute of an existing TLO reports true.
            bool drcFound = FoundId(GetDataStorageId(iAttributeId));

            return drcFound;
        }

		/// <summary>
        /// DD_AOF_Variable: "TLO_UserLevel"
        /// </summary>
        /// <param name="strTLOName"></param>
        /// <returns></returns>
        public int GetTLOId(string strTLOName)
        {
            // Each known name has its own cached id field. The name is compared without regard to
            // case, using the invariant culture, and the first match wins. An unrecognised name
            // leaves iTLOId at 0, so nothing is registered and 0 is returned. Example: the first
            // call with "tlo_userlevel" matches TLO_UserLevel, finds the field still 0, generates
            // an id and caches it; a later call with "TLO_USERLEVEL" returns that same id.
            int iTLOId = 0;

            // Comparing without case means callers may pass the name in any casing and still reach
            // the same cached id.
            if (0 == string.Compare(strTLOName, _cstrVarNameUserLevel, true, CultureInfo.InvariantCulture))
            {
                if (_iIdFDTUserLevelID == 0)
                {
                    // A field value of 0 means no id has been generated yet, so each id is created
                    // at most once per instance and stays stable afterwards.
                    _iIdFDTUserLevelID = GenerateTLOId();
                }
                iTLOId = _iIdFDTUserLevelID;
            }
            else if (0 == string.Compare(strTLOName, _cstrVarNameDatasetLockState, true, CultureInfo.InvariantCulture))
            {
                if (_iIdDatasetLockState == 0)
                {
                    _iIdDatasetLockState = GenerateTLOId();
                }
                iTLOId = _iIdDatasetLockState;
            }
            else if (0 == string.Compare(strTLOName, _cstrVarNameIdentCheckDone, true, CultureInfo.InvariantCulture))
            {
                if (_iIdIdentCheckDone == 0)
                {
                    _iIdIdentCheckDone = GenerateTLOId();
                }
                iTLOId = _iIdIdentCheckDone;
            }
            else if (0 == string.Compare(strTLOName, _cstrVarNameBusAddress, true, CultureInfo.InvariantCulture))
            {
                if (_iIdBusAddress == 0)
                {
                    _iIdBusAddress = GenerateTLOId();
                }
                iTLOId = _iIdBusAddress;
            }
            else if (0 == string.Compare(strTLOName, _cstrVarNameLocaleId, true, CultureInfo.InvariantCulture))
            {
                if (_iIdLocaleId == 0)
                {
                    _iIdLocaleId = GenerateTLOId();
                }
                iTLOId = _iIdLocaleId;
            }
            else if (0 == string.Compare(strTLOName, _cstrVarNameTag, true, CultureInfo.InvariantCulture))
            {
                if (_iIdTag == 0)
                {
                    _iIdTag = GenerateTLOId();
                }
                iTLOId = _iIdTag;
            }
            else if (0 == string.Compare(strTLOName, _cstrVarNameDatasetModified, true, CultureInfo.InvariantCulture))
            {
                if (_iIdDatasetModified == 0)
                {
                    _iIdDatasetModified = GenerateTLOId();
                }
                iTLOId = _iIdDatasetModified;
            }
            else if (0 == string.Compare(strTLOName, CDatasetExtension._cstrVarNameHcfLibVersion, true, CultureInfo.InvariantCulture))
            {
                if (_iIdHcfLibVersion == 0)
                {
                    _iIdHcfLibVersion = GenerateTLOId();
                }
                iTLOId = _iIdHcfLibVersion;
            }
            else if (0 == string.Compare(strTLOName, CDatasetExtension._cstrVarNameCustomerLibVersion, true, CultureInfo.InvariantCulture))
            {
                if (_iIdCustomerLibVersion == 0)
                {
                    _iIdCustomerLibVersion = GenerateTLOId();
                }
                iTLOId = _iIdCustomerLibVersion;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrMethodGUI_MainMenu, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_MethodMenu == 0)
                {
                    _iIdMethodGUI_MethodMenu = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_MethodMenu;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_PDTAG, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_MethodPDTAG == 0)
                {
                    _iIdMethodGUI_MethodPDTAG = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_MethodPDTAG;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_MethodName, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_MethodName == 0)
                {
                    _iIdMethodGUI_MethodName = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_MethodName;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_MethodStatus, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_MethodStatus == 0)
                {
                    _iIdMethodGUI_MethodStatus = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_MethodStatus;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_GUIStatus, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_GUIStatus == 0)
                {
                    _iIdMethodGUI_GUIStatus = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_GUIStatus;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_MethodAccessMode, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_MethodAccessMode == 0)
                {
                    _iIdMethodGUI_MethodAccessMode = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_MethodAccessMode;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_ButtonBarAbort, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ButtonBarAbort == 0)
                {
                    _iIdMethodGUI_ButtonBarAbort = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ButtonBarAbort;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_VisibleDialogElements, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_VisibleDialogElements == 0)
                {
                    _iIdMethodGUI_VisibleDialogElements = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_VisibleDialogElements;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_Choices, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_Choices == 0)
                {
                    _iIdMethodGUI_Choices = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_Choices;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_ChoicesResult, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ChoicesResult == 0)
                {
                    _iIdMethodGUI_ChoicesResult = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ChoicesResult;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_MultiChoices, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_MultiChoices == 0)
                {
                    _iIdMethodGUI_MultiChoices = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_MultiChoices;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_MultiChoicesResult, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_MultiChoicesResult == 0)
                {
                    _iIdMethodGUI_MultiChoicesResult = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_MultiChoicesResult;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_PromptMessage, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_PromptMessage == 0)
                {
                    _iIdMethodGUI_PromptMessage = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_PromptMessage;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_Icon, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_Icon_Enum == 0)
                {
                    _iIdMethodGUI_Icon_Enum = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_Icon_Enum;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_EditFieldVarName, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_EditFieldVarName == 0)
                {
                    _iIdMethodGUI_EditFieldVarName = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_EditFieldVarName;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodGUI_DialogButton1, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_DialogButton1 == 0)
                {
                    _iIdMethodGUI_DialogButton1 = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_DialogButton1;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueChar, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueChar == 0)
                {
                    _iIdMethodGUI_ValueChar = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueChar;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueSInt2, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueSInt2 == 0)
                {
                    _iIdMethodGUI_ValueSInt2 = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueSInt2;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueSInt4, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueSInt4 == 0)
                {
                    _iIdMethodGUI_ValueSInt4 = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueSInt4;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueUInt2, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueUInt2 == 0)
                {
                    _iIdMethodGUI_ValueUInt2 = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueUInt2;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueDate, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueDate == 0)
                {
                    _iIdMethodGUI_ValueDate = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueDate;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueTime, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueTime == 0)
                {
                    _iIdMethodGUI_ValueTime = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueTime;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueUInt4, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueUInt4 == 0)
                {
                    _iIdMethodGUI_ValueUInt4 = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueUInt4;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueFloat, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueFloat == 0)
                {
                    _iIdMethodGUI_ValueFloat = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueFloat;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueDouble, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueDouble == 0)
                {
                    _iIdMethodGUI_ValueDouble = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueDouble;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValueString, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValueString == 0)
                {
                    _iIdMethodGUI_ValueString = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValueString;
            }
            else if (0 == string.Compare(strTLOName, CMethodGUIConsts._cstrVarName_MethodExec_ValuePassword, true, CultureInfo.InvariantCulture))
            {
                if (_iIdMethodGUI_ValuePassword == 0)
                {
                    _iIdMethodGUI_ValuePassword = GenerateTLOId();
                }
                iTLOId = _iIdMethodGUI_ValuePassword;
            }
            else if (0 == string.Compare(strTLOName, _cstrVarNameInvokeFunctionId, true, CultureInfo.InvariantCulture))
            {
                if (_iIdInvokeFunctionID == 0)
                {
                    _iIdInvokeFunctionID = GenerateTLOId();
                }
                iTLOId = _iIdInvokeFunctionID;
            }
            else if (0 == string.Compare(strTLOName, "__DDC_ADDONS.0.__DDC__DATASET_INITIALIZATION_STATE", true, CultureInfo.InvariantCulture))
            {
                if (_iIdDatasetInitializationState == 0)
                {
                    _iIdDatasetInitializationState = GenerateTLOId();
                }
                iTLOId = _iIdDatasetInitializationState;
            }
            else if (0 == string.Compare(strTLOName, "__DDC_ADDONS.0.__DDC__REQUEST_DATASET_INITIALIZATION", true, CultureInfo.InvariantCulture))
            {
                if (_iIdRequestDatasetInitialization == 0)
                {
                    _iIdRequestDatasetInitialization = GenerateTLOId();
                }
                iTLOId = _iIdRequestDatasetInitialization;
            }
            else if (0 == string.Compare(strTLOName, CDatasetExtension._cstrVarLastCommunicationError, true, CultureInfo.InvariantCulture))
            {
                if (_iIdLastCommunicationError == 0)
                {
                    _iIdLastCommunicationError = GenerateTLOId();
                }
                iTLOId = _iIdLastCommunicationError;
            }
            else if (0 == string.Compare(strTLOName, CDatasetExtension._cstrVarTouchModeEnabled, true, CultureInfo.InvariantCulture))
            {
                if (_iIdTouchModeEnabled == 0)
                {
					_iIdTouchModeEnabled = GenerateTLOId();
                }
                iTLOId = _iIdTouchModeEnabled;
            }

            // AddId is called on every successful lookup, including repeat calls that return an id
            // generated earlier.
            if (iTLOId != 0)
            {
                this.AddId(iTLOId, strTLOName);
            }

            return iTLOId;
        }

        /// <summary>
        /// eTLO_Method (TLO_MethodGUI_MainMenu_MethodMenu)
        /// eTLO_Variable
        /// TLO_FDTDynamicBase
        /// </summary>
        /// <param name="shId"></param>
        /// <returns></returns>
        public Types.eTLOKind GetTLOKind(short shId)
        {
            // The method main menu is the only TLO treated as a method. Every other stored id is a
            // variable, and an id with no data storage is Unknown.
            Types.eTLOKind enTloKind = Types.eTLOKind.Unknown;

            // An id with no data storage stays Unknown, even if it equals one of the cached
            // fields.
            if (FoundId(shId))
            {
                if (shId != _iIdMethodGUI_MethodMenu)
                {
                    enTloKind = Types.eTLOKind.eTLO_Variable;
                }
                else
                {
                    enTloKind = Types.eTLOKind.eTLO_Method;
                }
            }

            return enTloKind;
        }

        /// see GetTLOAttributeId() from CDataStorageOriginal
        public int GetTLOAttributeId(short shId, short shAttribute)
        {
            // The result is 0 when the TLO has no storage or the attribute is not in the list for
            // its kind; otherwise the TLO id fills the upper 16 bits and the attribute number the
            // lower bits. Example: TLO id 5 with attribute number 3 gives 5 × 65536 + 3 = 327683.
            int id = 0;

            if (FoundId(shId))
            {
                // GetTLOKind repeats the storage lookup and returns Variable or Method here,
                // because FoundId has already passed.
                if (GetTLOKind(shId) == Types.eTLOKind.eTLO_Variable)
                {
                    switch (shAttribute)
                    {
                        case (short)Types.eTLOAttributes.attrValue:
                        case (short)Types.eTLOAttributes.attrFormat:
                        case (short)Types.eTLOAttributes.attrOrder:
                        case (short)Types.eTLOAttributes.attrRange:
                        case (short)Types.eTLOAttributes.attrHandling:
                        case (short)Types.eTLOAttributes.attrEmphasis:
                        case (short)Types.eTLOAttributes.attrToolTip:
                        case (short)Types.eTLOAttributes.attrLength:
                        case (short)Types.eTLOAttributes.attrLabel:
                        case (short)Types.eTLOAttributes.attrVarType:
                        case (short)Types.eTLOAttributes.attrStaticFlags:
                        case (short)Types.eTLOAttributes.attrDefaultValue:
                        case (short)Types.eTLOAttributes.attrInitialValue:
                            // Shifting by 16 keeps the TLO id and the attribute number in separate
                            // halves, so GetDataStorageId and GetAttributeType can take them apart
                            // again.
                            id = (shId << 16) + shAttribute;
                            break;
                        default:
                            break;
                    }
                }
                else if (GetTLOKind(shId) == Types.eTLOKind.eTLO_Method)
                {
                    // A method accepts only format, order, handling, length and label, so asking
                    // for the value attribute of the main menu returns 0.
                    switch (shAttribute)
                    {
                        case (short)Types.eTLOAttributes.attrFormat:
                        case (short)Types.eTLOAttributes.attrOrder:
                        case (short)Types.eTLOAttributes.attrHandling:
                        case (short)Types.eTLOAttributes.attrLength:
                        case (short)Types.eTLOAttributes.attrLabel:
                            id = (shId << 16) + shAttribute;
                            break;
                        default:
                            break;
                    }
                }
            }

            // Callers pass this result straight to ValueMenuItemSetValue, so a 0 here reaches them
            // as the attribute id.
            return id;
        }

        /// <summary>
        /// DD_AOF_InvokeFunction DDstopObserve(tFdtAttributeId iAttr, tOnOfflineIdx enOnOffline, tFdtObserverCallback pObserver)
        /// </summary>
        /// <param name="iAttr"></param>
        /// <param name="enOnOffline"></param>
        /// <param name="pObserver"></param>
        public void StopObserve(int iAttr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack pObserver)
        {
            CDataStorage pDataStorage = null;
            bool drcSucceeded;
            short shId;
            short shAttribute;

            // The combined attribute id is split into its attribute number and its TLO id, and the
            // TLO id is used to find the storage.
            shAttribute = GetAttributeType(iAttr);
            shId = GetDataStorageId(iAttr);
            pDataStorage = null;
            drcSucceeded = AccessDataStorage(shId, ref pDataStorage);

            // If no storage exists the call does nothing, and no error is reported.
            if (drcSucceeded)
            {
                // Removes the callback only for the given attribute and online/offline index;
                // observers registered for other attributes or the other index stay in place.
                pDataStorage.RemoveObserverCallBack(shAttribute, enOnOffline, pObserver);
            }
        }

        /// <summary>
        /// DD_AOF_InvokeFunction
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="shAttr"></param>
        /// <param name="enOnOffline"></param>
        /// <param name="entAddParamFlags"></param>
        public void ChangeValueHandler(int iId, short shAttr, Types.eOnOfflineIdx enOnOffline,
            Types.tParamFlags entAddParamFlags)
        {
            bool drcSucceeded;
            Types.IAttributeValueBase pAttribute;
            Types.tObserverCallBack pObserver;
            CDataStorage pDataStorage = null;

            pObserver = null;
            pAttribute = null;
            pDataStorage = null;
            // iId here is a TLO id, not a packed attribute id. SetDatasetModified, for example,
            // passes _iIdDatasetModified together with the value attribute.
            drcSucceeded = AccessDataStorage(iId, ref pDataStorage);

            if (drcSucceeded)
            {
                //# Get observer for attribute
                pObserver = pDataStorage.GetObserverCallback(shAttr, enOnOffline);

                // Without a registered observer for this attribute and index, the change is not
                // reported to anyone.
                if (pObserver != null)
                {
                    //# Get attribute object
                    pAttribute = GetObjectByVariableAttribute(iId, shAttr, pDataStorage);
                    // The assertion flags a missing attribute object, and the check that follows
                    // still skips the call when assertions do not stop execution.
                    CAssertion.Assert(pAttribute != null);

                    if (pAttribute != null)
                    {
                        //# Cal observer
                        Types.tParamFlags enParamFlags = entAddParamFlags | Types.tParamFlags.paramSetByValueHandler;
                        // The observer receives the caller's flags plus paramSetByValueHandler,
                        // the attribute marked rule-dirty and modified, and the attribute id
                        // rebuilt with GetTLOAttributeId. The index passed on is always
                        // idxOffline, whatever enOnOffline was given.
                        pObserver(pAttribute, Types.tAttributeFlags.afRuleDirty |
                            Types.tAttributeFlags.afStateModified, enParamFlags, GetTLOAttributeId((short)iId, shAttr),
                            Types.eOnOfflineIdx.idxOffline);
                    }
                }
            }
        }

        /// <summary>
        /// Writes true into the ident-check value of its TLO, but only when that TLO's storage
        /// exists; otherwise nothing happens.
        /// </summary>
        public void SetIdentCheckResult()
        {
            CDataStorage pDataStorage = null;
            byte chResult;

            // The assertion evaluates the lookup once, and the if below looks it up again, so the
            // write is guarded even when the assertion does not stop execution.
            CAssertion.Assert(AccessDataStorage(_iIdIdentCheckDone, ref pDataStorage));

            if (AccessDataStorage(_iIdIdentCheckDone, ref pDataStorage))
            {
                // chResult is set to 1 here, so the branch below is taken and the value written is
                // true.
                chResult = 1;

                if (chResult == 1 ? true : false)
                {
                    // if ident check was done 
                    ValueMenuItemSetValue(GetTLOAttributeId((short)_iIdIdentCheckDone, 
                        (short)Types.eTLOAttributes.attrValue), Types.eOnOfflineIdx.idxOffline,
						chResult == 1 ? true : false, null);
                }
            }
        }

        /// <summary>
        /// Stores a new tag in the offline value of the tag TLO.
        /// </summary>
        public void SetTag(string strNewValue)
        {
            CDataStorage pDataStorage = null;

            // Generates the tag id on first use through GetTLOId, so that AccessDataStorage below
            // is called with a real id and not with 0.
            if (_iIdTag == 0)
            {
                GetTLOId(CDatasetExtension._cstrVarNameTag);
            }

            CAssertion.Assert(AccessDataStorage(_iIdTag, ref pDataStorage));

            if (AccessDataStorage(_iIdTag, ref pDataStorage))
            {
                // The write goes through the packed attribute id of the value attribute, offline
                // index.
                ValueMenuItemSetValue(GetTLOAttributeId((short)_iIdTag, (short)Types.eTLOAttributes.attrValue),
                    Types.eOnOfflineIdx.idxOffline, strNewValue, null);
            }
        }

        /// <summary>
        /// Reports inScope when a storage exists for iId and outOfScope otherwise. enOnOffline does
        /// not affect the result, and a null callback means nothing is reported.
        /// </summary>
        public void AnyMenuItemEnterScope(int iId, Types.eOnOfflineIdx enOnOffline,
            Types.tChangeScopeCallback pCallback)
        {
            CDataStorage pDataStorage = null;
            if (pCallback != null)
            {
                pDataStorage = null;

                if (AccessDataStorage(iId, ref pDataStorage))
                {
                    pCallback(Types.eChangeScopeStatus.inScope);
                }
                else
                {
                    pCallback(Types.eChangeScopeStatus.outOfScope);
                }
            }
        }

        /// <summary>
        /// Uses the same test as AnyMenuItemEnterScope, so an existing storage reports inScope here
        /// as well.
        /// </summary>
        public void AnyMenuItemExitScope(int iId, Types.eOnOfflineIdx enOnOffline,
            Types.tChangeScopeCallback pCallback)
        {
            CDataStorage pDataStorage = null;
            if (pCallback != null)
            {
                pDataStorage = null;

                if (AccessDataStorage(iId, ref pDataStorage))
                {
                    pCallback(Types.eChangeScopeStatus.inScope);
                }
                else
                {
                    pCallback(Types.eChangeScopeStatus.outOfScope);
                }
            }
        }
    }
}
