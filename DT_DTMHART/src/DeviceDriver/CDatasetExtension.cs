namespace DeviceDriver
{
    using System;
    using System.Runtime.InteropServices;
	using CoDIA.Infrastructure.Logging;

    using DeviceDriverConfiguration;
    using DeviceDriverAccess;
	using ICSharpCode.SharpZipLib.Zip;


	using EDDI = DeviceDriverAccess.HostTLOs;

    /// <summary>
    /// equivalent to CDataset_Extension.h
    /// </summary>
	[ComVisible(false)]
    public partial class CDatasetExtension : CDatasetBase
    {
        #region Variables

        /// <summary>
        /// see TLO_ChannelCommonisation for details
        /// </summary>
        static public string _cstrVarNameHcfLibVersion = "__DDC__HCF_LIB_VERSION";

        /// <summary>
        /// see TLO_ChannelCommonisation for details
        /// </summary>
        static public string _cstrVarNameCustomerLibVersion = "__DDC__CUSTOMER_LIB_VERSION";

        #endregion Variables

        #region Constants

        /// <summary>
        /// length (in bytes) of bus address object in persistent storage
        /// </summary>
        private const int _ciPersistentLengthOfBusAddress = 4;

		/// <summary>
		/// Variable name of the persistent data storage version
		/// </summary>
		private static int _cPersistentDatastoreVersion = 1;

        /// <summary>
        /// TLO id of user level id
        /// </summary>
        private int _iIdFDTUserLevelID = 0;

        /// <summary>
        /// TLO id of dataset lock state
        /// </summary>
        private int _iIdDatasetLockState = 0;

        /// <summary>
        /// TLO id of ident check
        /// </summary>
        private int _iIdIdentCheckDone = 0;

        /// <summary>
        /// TLO id of bus address
        /// </summary>
        private int _iIdBusAddress = 0;

        /// <summary>
        /// TLO id of tag of device
        /// </summary>
        private int _iIdTag = 0;

        /// <summary>
        /// TLO id of the dataset modified flag
        /// </summary>
        private int _iIdDatasetModified = 0;

        /// <summary>
        /// TLO id of the language id
        /// </summary>
        private int _iIdLocaleId = 0;

        /// <summary>
        /// TLO id HCF Library version
        /// </summary>
        private int _iIdHcfLibVersion = 0;

        /// <summary>
        /// TLO id Customer Library version
        /// </summary>
        private int _iIdCustomerLibVersion = 0;

        /// <summary>
        /// TLO id of main menu
        /// containts list of all tlo`s along with TLO_MethodGUI_MainMenu_MethodMenu
        /// </summary>
        private int _iIdMethodGUI_MethodMenu = 0;

        /// <summary>
        /// TLO id of method help info
        /// </summary>
        private int _iIdMethodGUI_MethodPDTAG = 0;
		
        /// <summary>
        /// TLO id of method name
        /// </summary>
        private int _iIdMethodGUI_MethodName = 0;

        /// <summary>
        /// TLO id of method status
        /// </summary>
        private int _iIdMethodGUI_MethodStatus = 0;

        /// <summary>
        /// TLO id of gui dialog handling
        /// </summary>
        private int _iIdMethodGUI_GUIStatus = 0;

        /// <summary>
        /// TLO id of access mode info tlo
        /// </summary>
        private int _iIdMethodGUI_MethodAccessMode = 0;

        /// <summary>
        /// TLO id buttonbar abort tlo
        /// </summary>
        private int _iIdMethodGUI_ButtonBarAbort = 0;

        /// <summary>
        /// TLO id dialog handling tlo
        /// </summary>
        private int _iIdMethodGUI_VisibleDialogElements = 0;

        /// <summary>
        /// TLO id contains the fix list
        /// </summary>
        private int _iIdMethodGUI_Choices = 0;

        /// <summary>
        /// TLO id of result from fix list
        /// </summary>
        private int _iIdMethodGUI_ChoicesResult = 0;

        /// <summary>
        /// TLO id multi choices method info data
        /// </summary>
        private int _iIdMethodGUI_MultiChoices = 0;

        /// <summary>
        /// TLO id result from multi choices method
        /// </summary>
        private int _iIdMethodGUI_MultiChoicesResult = 0;

        /// <summary>
        /// Tlo id containing prompt message string
        /// </summary>
        private int _iIdMethodGUI_PromptMessage = 0;

        /// <summary>
        /// Tlo id containing icon to display next to prompt sting
        /// </summary>
        private int _iIdMethodGUI_Icon_Enum = 0;

        /// <summary>
        /// Tlo id containing variable name used for edit field
        /// </summary>
        private int _iIdMethodGUI_EditFieldVarName = 0;

        /// <summary>
        /// Tlo id containing dialog button type
        /// </summary>
        private int _iIdMethodGUI_DialogButton1 = 0;

        /// <summary>
        /// Tlo id containg edit value in byte format
        /// </summary>
        private int _iIdMethodGUI_ValueChar = 0;

        /// <summary>
        /// Tlo id containing edit value in short format
        /// </summary>
        private int _iIdMethodGUI_ValueSInt2 = 0;

        /// <summary>
        /// Tlo id containing edit value in int format
        /// </summary>
        private int _iIdMethodGUI_ValueSInt4 = 0;

        /// <summary>
        /// Tlo id containing edit value in ushort format
        /// </summary>
        private int _iIdMethodGUI_ValueUInt2 = 0;

        /// <summary>
        /// Tlo id containing edit value in date format
        /// </summary>
        private int _iIdMethodGUI_ValueDate = 0;

        /// <summary>
        /// Tlo id containing edit value in time format
        /// </summary>
        private int _iIdMethodGUI_ValueTime = 0;

        /// <summary>
        /// Tlo id containing edit value in uint format
        /// </summary>
        private int _iIdMethodGUI_ValueUInt4 = 0;

        /// <summary>
        /// Tlo id containing edit value in float format
        /// </summary>
        private int _iIdMethodGUI_ValueFloat = 0;

        /// <summary>
        /// Tlo id containing edit value in double format
        /// </summary>
        private int _iIdMethodGUI_ValueDouble = 0;

        /// <summary>
        /// Tlo id containing edit value in string format
        /// </summary>
        private int _iIdMethodGUI_ValueString = 0;

        /// <summary>
        /// Tlo id containing edit value in password format
        /// </summary>
        private int _iIdMethodGUI_ValuePassword = 0;

        /// <summary>
        /// Tlo id containing variable name used for invoke method
        /// </summary>
        private int _iIdInvokeFunctionID = 0;

        /// <summary>
        /// Tlo id containing initialization state of dataset
        /// </summary>
        private int _iIdDatasetInitializationState = 0;

        /// <summary>
        /// Tlo id containing last communication error
        /// </summary>
        private int _iIdLastCommunicationError = 0;

        /// <summary>
        /// Tlo id containing the dataset initialization request flags
        /// </summary>
        private int _iIdRequestDatasetInitialization = 0;

        /// <summary>
        /// Tlo id containing information if touch mode must be enabled
        /// </summary>
        private int _iIdTouchModeEnabled = 0;

        #region Helper for TLO Ids

        /// store the attribute TLO id for later use
        System.Collections.Hashtable _htVariables = new System.Collections.Hashtable();

        #endregion Helper for TLO Ids

        #endregion Constants

        #region Member variables
        /// <summary>
        /// value of user level attribute
        /// TLO: TLO_FDTDatasetUserLevel
        /// </summary>
        private int _iFDTUserLevel = 0;

        /// <summary>
        /// value of dataset lock state attribute
        /// hcf: true if locked
        /// </summary>
        private bool _bDatasetLockState = false;

        /// <summary>
        /// value of ident check done attribute
        /// </summary>
        private byte _byIdentCheckDone = 0x00;

        /// <summary>
        /// value of short address
        /// </summary>
        private int _iBusAddress = 0;

        /// <summary>
        /// value of short address in persistent storage
        /// </summary>
        private int _iBusAddressPersistent = 0;

        /// <summary>
        /// value of tag attribute
        /// </summary>
        private string _strTag = string.Empty;

        /// <summary>
        /// value of tag attribute in persistent storage
        /// </summary>
        private string _strTagPersistent = string.Empty;

        /// <summary>
        /// value of the dataset modified flag
        /// </summary>
        private bool _bDatasetModified = false;

        /// <summary>
        /// value of locale id
        /// </summary>
        private int _iLocaleId;

        /// <summary>
        /// value of hcf lib version attribute
        /// this method returns the current version of the HCF library (as a string)
        /// </summary>
        private string _strHcfLibVersion;

        /// <summary>
        /// value of device driver version attribute.
        /// this method returns the current version of the customer library (as a string)
        /// </summary>
        private string _strCustomerLibVersion;

        /// <summary>
        /// value of dataset initialization
        /// </summary>
		private EDDI.eDatasetInitializationState _datasetInitialization = EDDI.eDatasetInitializationState.Uninitialized;

        /// <summary>
        /// Counter for number of online connection requests
        /// </summary>
        private int _onlineRequestCounter = 0;

        /// <summary>
        /// value of last communication error
        /// </summary>
        private string _strLastCommunicationError;

        /// <summary>
        /// value of touch_mode_enables flag
        /// </summary>
        private int _iTouchModeEnabled = 0;

        /// <summary>
        /// value of method info help tlo 
        /// TLO : TLO_MethodGUI_MethodPDTAG 
        /// </summary>
        private string _strMethodGUI_PDTAG;

        /// <summary>
        /// value of the method name
        /// TLO : TLO_MethodGUI_MethodName
        /// </summary>
        private string _strMethodGUI_MethodName;

        /// <summary>
        /// value of the method status tlo
        /// TLO : TLO_MethodGUI_MethodStatus
        /// </summary>
        private byte _enMethodGUI_MethodStatus;

        /// <summary>
        /// value of the gui status tlo
        /// TLO : TLO_MethodGUI_GUIStatus
        /// </summary>
        private byte _enMethodGUI_GUIStatus;

        /// <summary>
        /// value of the access mode tlo
        /// TLO : TLO_MethodGUI_MethodAccessMode
        /// </summary>
        private byte _enMethodGUI_MethodAccessMode;

        /// <summary>
        /// value of the button bar abort tlo
        /// TLO : TLO_MethodGUI_ButtonBarAbort
        /// </summary>
        private byte _enMethodGUI_ButtonBarAbort;


        /// <summary>
        ///  value of the Visible element tlo
        ///  TLO : TLO_MethodGUI_VisibleDialogElements
        /// </summary>
        private short _enMethodGUI_VisibleDialogElements;

        /// <summary>
        /// value of the method choices tlo
        /// TLO : TLO_MethodGUI_Choices
        /// </summary>
        private string _strMethodGUI_Choices;

        /// <summary>
        /// value of a method choices result tlo
        /// TLO : TLO_MethodGUI_ChoicesResult
        /// </summary>
        private int _iMethodGUI_ChoicesResult;

        /// <summary>
        /// value of method multi choices
        /// TLO : TLO_MethodGUI_MultiChoices
        /// </summary>
        private string _strMethodGUI_MultiChoices;

        /// <summary>
        /// value of method multi choice result
        /// TLO : TLO_MethodGUI_MultiChoicesResult
        /// </summary>
        private ulong _uiMethodGUI_MultiChoicesResult;

        /// <summary>
        /// value of prompt message
        /// TLO : TLO_MethodGUI_PromptMessage
        /// </summary>
        private string _strMethodGUI_PromptMessage;

        /// <summary>
        /// value of prompt icon to display next to prompt message
        /// TLO : TLO_MethodGUI_Icon
        /// </summary>
        private byte _enMethodGUI_Icon;

        /// <summary>
        /// value of variable name used for edit field
        /// TLO : TLO_MethodGUI_EditFieldVarName
        /// </summary>
        private string _strMethodGUI_EditFieldVarName;

        /// <summary>
        /// value of dialog button type used for dialog element
        /// TLO : TLO_MethodGUI_DialogButton1
        /// </summary>
        private byte _enMethodGUI_DialogButton1;

        /// <summary>
        /// value of edit value in byte format
        /// TLO : TLO_MethodGUI_ValueChar
        /// </summary>
        private char _chMethodGUI_Value;

        /// <summary>
        /// value of edit value in short format
        /// TLO : TLO_MethodGUI_ValueSInt2
        /// </summary>
        private short _shMethodGUI_Value;

        /// <summary>
        /// value of edit value in int format
        /// TLO : TLO_MethodGUI_ValueSInt4
        /// </summary>
        private int _iMethodGUI_Value;

        /// <summary>
        /// value of edit value in ushort format
        /// TLO : TLO_MethodGUI_ValueUInt2
        /// </summary>
        private ushort _ushMethodGUI_Value;

        /// <summary>
        /// value of edit value in date format
        /// TLO: TLO_MethodGUI_ValueDate
        /// </summary>
        private UInt32 _uiMethodGUIDate_Value;

        /// <summary>
        /// value of edit value in time_t format
        /// TLO: TLO_MethodGUI_ValueTime
        /// </summary>
        private Object _oMethodGUITime_Value;

        /// <summary>
        /// value of edit value in uint format
        /// TLO : TLO_MethodGUI_ValueUInt4
        /// </summary>
        private uint _uiMethodGUI_Value;

        /// <summary>
        /// value of edit value in float format
        /// TLO : TLO_MethodGUI_ValueFloat
        /// </summary>
        private float _sglMethodGUI_Value;

        /// <summary>
        /// value of edit value in double format
        /// TLO : TLO_MethodGUI_ValueDouble
        /// </summary>
        private double _dblMethodGUI_Value;

        /// <summary>
        /// value of edit value in string format
        /// TLO : TLO_MethodGUI_ValueString
        /// </summary>
        private string _strMethodGUI_Value;

        /// <summary>
        /// value of edit value in password format
        /// TLO : TLO_MethodGUI_ValuePassword
        /// </summary>
        private string _strMethodGUI_ValuePassword;

        /// <summary>
        /// Variable label to be read with TLO_MethodGUI_Label
        /// </summary>
        private string _strMethodGUI_ValueLabel;

        /// <summary>
        /// Variable value range info to be read with TLO_MethodGUI_ValueRange
        /// </summary>
        CVariableRangeInfo _MethodGUI_ValueRangeInfo;

        /// <summary>
        /// Variable handling info to be read with TLO_MethodGUI_ValueHandling
        /// </summary>
        CVariableHandlingInfo _MethodGUI_ValueHandlingInfo;

        /// <summary>
        /// variable unit for display format to be read with TLO_MethodGUI_ValueDisplayFormat
        /// </summary>
        private string _MethodGUI_ValueUnitString;

        /// <summary>
        /// variable display format to be read with TLO_MethodGUI_ValueDisplayFormat
        /// </summary>
        private string _MethodGUI_ValueDisplayFormatString;

        /// <summary>
        /// variable edit format to be read with TLO_MethodGUI_ValueEditFormat
        /// </summary>
        private string _MethodGUI_ValueEditFormatString;
        #endregion Member variables

        /// <summary>
        /// Used to open and release the online connection when request flags are evaluated, so it
        /// must refer to a driver before any flags arrive.
        /// </summary>
        CDeviceDriver _deviceDriver;

        /// <summary>
        /// Applies one write of the request-initialization flags. Only the first matching flag is
        /// acted on, in the order RequestOnline, FinishOnline, then UpdateSource or Offline. A
        /// value that sets both RequestOnline and FinishOnline counts only as a request. A null
        /// value converts to 0, matches no branch and does nothing. A non-numeric or negative value
        /// makes Convert.ToUInt32 throw to the caller.
        /// </summary>
        private void EvaluateDatasetInitializationFlags(object oValue)
        {
            EDDI.eRequestDatasetInitialization requestDatasetInitialization =
                (EDDI.eRequestDatasetInitialization)System.Convert.ToUInt32(oValue);

            // Each RequestOnline asks the driver for the connection and adds one to the counter.
            // Requests from several users are counted rather than merged, so the connection stays
            // open until all of them have finished.
            if ((requestDatasetInitialization & EDDI.eRequestDatasetInitialization.RequestOnline) != 0)
            {
                _deviceDriver.RequestOnlineConnection(true);
                ++_onlineRequestCounter;
            }
            else if ((requestDatasetInitialization & EDDI.eRequestDatasetInitialization.FinishOnline) != 0)
            {
                // The decrement happens before the comparison. Only the finish that brings the
                // count to zero releases the connection. For example, two requests followed by one
                // finish leave the count at 1 and the connection online; the second finish drops
                // it to 0 and releases it.
                if (_onlineRequestCounter > 0 && --_onlineRequestCounter == 0)
                    _deviceDriver.RequestOnlineConnection(false);
            }
            else if ((requestDatasetInitialization & EDDI.eRequestDatasetInitialization.UpdateSource) != 0 ||
                (requestDatasetInitialization & EDDI.eRequestDatasetInitialization.Offline) != 0)
            {
                // update TLO_DatasetInitializationState attribute
                ValueMenuItemSetValue(GetTLOAttributeId((short)_iIdDatasetInitializationState,
                    (short)Types.eTLOAttributes.attrValue), Types.eOnOfflineIdx.idxOffline,
                    _datasetInitialization, null);
            }
        }

        /// <summary>
        /// get ER_Range object for the given method GUI value (only variables with attribute "range" are handled here)
        /// </summary>
        /// <param name="tloId"></param>
        /// <returns></returns>
        private unsafe CAttrValueRange GetMethodGUIValueRangeNumeric(short tloId)
        {
            // Never returns null. When no numeric range info exists, an empty range bound to the
            // same TLO id is returned, so callers need no null check.
            CAttrValueRange aRange = null;

            if ((_MethodGUI_ValueRangeInfo != null) &&
                (_MethodGUI_ValueRangeInfo.IsNumeric))
            {
                // Numeric range
                aRange = new CAttrValueRange(_MethodGUI_ValueRangeInfo.NumericRanges, tloId);
            }
            else
            {
                // unknown range for unknown variables
                //  => generate empty ER_Range object
                aRange = new CAttrValueRange(tloId);
            }

            return aRange;
        }

        /// <summary>
        /// get EDD_Range object for the given method GUI value (only variables with attribute "range" are handled here)
        /// </summary>
        /// <param name="tloId"></param>
        /// <returns></returns>
        private CAttrValueRange GetMethodGUIValueRangeString(short tloId)
        {
            // Never returns null. When no string range info exists, an empty range bound to the
            // same TLO id is returned.
            CAttrValueRange aRange = null;

            if ((_MethodGUI_ValueRangeInfo != null) &&
                (_MethodGUI_ValueRangeInfo.IsString))
            {
                // String range
                aRange = new CAttrValueRange(_MethodGUI_ValueRangeInfo.StringLength, tloId);
            }
            else
            {
                // unknown range for unknown variables
                // => generate empty EDD_Range object
                aRange = new CAttrValueRange(tloId);
            }

            return aRange;
        }

        /// <summary>
        /// Observers are notified only when the flag changes from false to true. Later calls are
        /// silent, and nothing here clears the flag again.
        /// </summary>
        public void SetDatasetModified()
        {
            if (!_bDatasetModified)
            {
                _bDatasetModified = true;
                this.ChangeValueHandler(_iIdDatasetModified, (short)Types.eTLOAttributes.attrValue,
                    Types.eOnOfflineIdx.idxOffline, Types.tParamFlags.paramSetByObserver);
            }
        }

        /// <summary>
        /// Afterwards exactly one of DatasetValid and DatasetInvalid is set. Every other bit of the
        /// state is kept. The new state is then written through the offline value so observers of
        /// the initialization-state TLO see it.
        /// </summary>
        public void SetOnlineDatasetInitializationComplete(bool success)
        {
            if (success)
            {
                _datasetInitialization = (_datasetInitialization | EDDI.eDatasetInitializationState.DatasetValid) &
                    ~EDDI.eDatasetInitializationState.DatasetInvalid;
            }
            else
            {
                _datasetInitialization = (_datasetInitialization & ~EDDI.eDatasetInitializationState.DatasetValid) |
                    EDDI.eDatasetInitializationState.DatasetInvalid;
            }

            ValueMenuItemSetValue(GetTLOAttributeId((short)_iIdDatasetInitializationState,
                (short)Types.eTLOAttributes.attrValue),
                Types.eOnOfflineIdx.idxOffline, _datasetInitialization, null);
        }

        /// <summary>
        /// GetTLOId is called first so that the error TLO has an id before its attribute id is
        /// built. If the id were still 0, the attribute id would resolve to 0.
        /// </summary>
        public void SetCommunicationError(string error)
        {
            if (_iIdLastCommunicationError == 0)
            {
                GetTLOId(_cstrVarLastCommunicationError);
            }

            ValueMenuItemSetValue(GetTLOAttributeId((short)_iIdLastCommunicationError,
                (short)Types.eTLOAttributes.attrValue),
                Types.eOnOfflineIdx.idxOffline, error, null);
        }

        /// <summary>
        /// True while at least one online request is still outstanding.
        /// </summary>
        public Boolean IsOnlineRequested
        {
            get
            {
                Boolean drc = _onlineRequestCounter > 0 ? true : false;

                return drc;
            }
        }
    }

    #region Helper Functions

	partial class CDatasetExtension
	{
		/// <summary>
		/// Returns 0 for null and also for a value Convert.ToInt32 rejects. The failure is logged,
		/// not thrown, so 0 can mean either a real zero or a failed conversion. Floating values are
		/// rounded to even: 2.5 gives 2 and 3.5 gives 4.
		/// </summary>
		private int ConvertToInt(object oValue)
		{
			int iValue = 0;
			Exception exOuter = null;

			if (oValue != null)
			{
				try
				{
					iValue = Convert.ToInt32(oValue);
				}
				catch (Exception ex)
				{
					exOuter = ex;

					var message = String.Format("ConvertToInt: Convert::ToInt32 failed, Value={0}",
						oValue.ToString());
					Log.Error(this, message, exOuter);
				}
			}

			return iValue;
		}

		/// <summary>
		/// Returns 0 for null or for an unconvertible value, and the failure is logged. The
		/// accepted range is 0 to 255, so 256 or -1 raises OverflowException inside and yields 0.
		/// </summary>
		private byte ConvertToByte(object oValue)
		{
			byte byValue = 0;
			Exception exOuter = null;

			if (oValue != null)
			{
				try
				{
					byValue = Convert.ToByte(oValue);
				}
				catch (Exception ex)
				{
					exOuter = ex;

					var message = String.Format("ConvertToByte: Convert::ToByte failed, Value={0}",
						oValue.ToString());
					Log.Error(this, message, exOuter);
				}
			}

			return byValue;
		}
	}

	#endregion Helper Functions
}
