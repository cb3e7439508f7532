/*
 * Routes the host's parameter, observer, menu and TLO requests to one of two datasets, preferring
 * the dataset extension whenever it recognizes the id or attribute and falling back to the main
 * dataset otherwise. Upload and download progress are kept as bit flags that are turned into state
 * names by their highest set bit. Connection-state changes start or stop the online part: method
 * support, the communication transaction, device mode and state, and whether the dataset may go
 * online. A manual-reset event records when online initialisation has completed. Localization
 * helpers pass strings to DDLocalizer with the normalized language id, and both constructors
 * derive a data path before calling CDeviceDriverConstructor.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using DeviceDriverConfiguration;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension.Localization;
using SDKTYPELIBLib.Extension.InterModuleCommunication;
using ICSharpCode.SharpZipLib;
using ZenbeFen.EddDataTypes;
using CoDIA.Infrastructure;
using DeviceDriverAccess;

namespace DeviceDriver
{
    public partial class CDeviceDriver : IDeviceDriver, ISDKModule, IEnumerable
    {
        private static string _cstrHFCLibraryDefaultPath;
        private static string _cstrHFCLibraryRelPath;
        /// <summary>
        /// Standard and custom zip file names; InitializeZippedLibSupport combines each with
        /// _strZipLibLibraryPath.
        /// </summary>
        private static string _cstrFileNameHCFZip;
        private static string _cstrFileNameHCFZipCustom;
        private static unsafe sbyte* _cstrFileNameHCFLibVersion;
        private static unsafe sbyte* _cstrFileNameCustomLibVersion;
        private static string _cstrRegistryPathToiDTMHARTConfiguration;
        private static string _cstrRegistryValueCustomHCFLibraryPath;
        private static string _cstrRegistryPathToHCFInstallation;
        private static string _cstrRegistryValueInstallLocation;
        private static object _pAccessToDeviceMngr;
        private static object _pAccessToCurrentDevice;
        /// <summary>
        /// When this is null, CancelUpDownload does nothing and PerformUploadFromDevice and
        /// PerformDownloadToDevice both return false.
        /// </summary>
        private CUploadDownloadHost _pUploadDownloadHost = null;
        private unsafe hCDeviceManger* _pDevMgr = null;
        private CDTMConfiguration _pDTMConfiguration = null;
        private IDeviceDriverConfiguration _pDeviceDriverConfiguration = null;
        private string _strZipLibLibraryPath;
  		    private string _strDataPath;
  		    /// <summary>
  		    /// Native device objects. StartOfflinePartOfDeviceDriver sets the mode of _pOfflineDev,
  		    /// and the online start and stop paths set the mode or state of _pOnlineDev; each of
  		    /// these calls is skipped when its pointer is null.
  		    /// </summary>
  		    private unsafe hCddbDevice* _pStandardDevice =  null;
        private unsafe hCddbDevice* _pOnlineDev = null;
		    private unsafe hCddbDevice* _pOfflineDev = null;
		    private unsafe CDTMCommSupport* _pDTMCommSupport = null;
		    private unsafe CDTMCommSupportOffline* _pDTMCommSupportOffline = null;
		    private unsafe CDTMMethodSupport* _pDTMMethodSupport = null;
        /// <summary>
        /// The online proxy is activated when the connection comes up and deactivated when it
        /// drops.
        /// </summary>
        private unsafe CDTMMethodSupportProxy* _pDTMMethodSupportOnline = null;
        private unsafe CDTMMethodSupportProxy* _pDTMMethodSupportOffline = null;
        /// <summary>
        /// When set, it supplies DtmDataPath and handles LockGUI, UnlockGUI and the out-of-range
        /// TLO error message. LockGUI and UnlockGUI call it without a null check.
        /// </summary>
        private ISDKManager _pSDKManager = null;
        private ISDKCommServer _pSDKCommServer = null;
        /// <summary>
        /// Dict passes this controller to DDLocalizer whenever it is non-null.
        /// </summary>
        private SDKInteractionController _SDKInteractionController = null;
        private string _strModuleName;
        private string _strInitialization;
        private string _strLanguageId;
        /// <summary>
        /// Passed to every Localize and Dict call. The raw _strLanguageId is what CurrentLanguage
        /// exposes.
        /// </summary>
        private string _strNormalizedLanguageId;
        private WorkerThread _pWorkerThread = null;
        /// <summary>
        /// The two datasets behind nearly all routing below. Where both exist, the extension is
        /// asked first whether it owns the id, and the main dataset handles everything else.
        /// </summary>
        private CDataset _pDataset = null;
		    private CDatasetExtension _pDatasetExtension = null;
        private unsafe CMethodGUIOperation* _pMethodOperation = null;
        private int _iManufactureId;
        private int _iDeviceTypeId;
        private string _strDeviceName;
        private string _strVendor;
        private int _iDeviceRevision;
        private int _iDDRevision;
        private int _iClassificationId;
        private bool _bDeviceDriverStarted =  false;
        private int _iQueryDisconnectCount = 0;
        /// <summary>
        /// Starts as connected and is overwritten by every OnConnectionStatusChange call.
        /// </summary>
        private enumSDKConnectionState _enCurrentState = enumSDKConnectionState.enumSDKSDConnected;
        /// <summary>
        /// Holds the timer only while DetermineUIThreadId sets it up and is cleared right after
        /// Start, so later code reaches the timer only through the Tick sender.
        /// </summary>
        private System.Windows.Forms.Timer _pTimerDetermineUIThreadId = null;

        private static int _cPersistencyVersion;
        /// <summary>
        /// Bit-flag progress words: 0 means finished, 1 marks a started transfer, and higher bits
        /// are OR-ed in while the transfer runs (see the setters below).
        /// </summary>
        private int _DownloadProgress;
        private int _UploadProgress;
        /// <summary>
        /// Builds a managed string from a null-terminated wide-character pointer, then localizes
        /// it.
        /// </summary>
        internal unsafe string Localize(char* value)
        {
            return DDLocalizer.Localize(new string(value), _strNormalizedLanguageId);
        }

        /// <summary>
        /// When _DecodeUnicodeStrings is set, the tokenized string is converted to Unicode;
        /// otherwise its wide characters are copied as they are. Either result is then localized.
        /// </summary>
        internal unsafe string Localize(std.ar* value)
        {
            string localizestringval = null;
            if (_DecodeUnicodeStrings)
            {
                localizestringval = CDefinitions.ConvertTokenizedStringToUnicode(value);
            }
            else
            {
                localizestringval = new string(Module.GetWideStringChars(value));
            }
            return DDLocalizer.Localize(localizestringval, _strNormalizedLanguageId);
        }

        internal string CurrentLanguage
        {
            get { return _strLanguageId; }
        }

  		/// <summary>
  		/// Uses the interaction-controller overload of DDLocalizer when a controller exists, and
  		/// the plain lookup otherwise.
  		/// </summary>
  		internal string Dict(
            string key)
        {
            string localString = null;
            if (null != _SDKInteractionController)
            {
                localString = DDLocalizer.Localize(key, _strNormalizedLanguageId, _SDKInteractionController);
            }
            else
            {
                localString = DDLocalizer.Localize(key, _strNormalizedLanguageId);
            }
  			 return localString;
  		}

  		/// <summary>
  		/// The data path is the library folder combined with its own last name: "C:\Lib\HART" gives
  		/// "C:\Lib\HART\HART". If the path ends in a separator, GetFileName returns an empty name
  		/// and the path stays as it is.
  		/// </summary>
  		public CDeviceDriver(string zipLibPath, IDeviceDriverConfiguration config)
        {
			_strDataPath = Path.Combine(
				zipLibPath, Path.GetFileName(zipLibPath)); 
			CDeviceDriverConstructor(zipLibPath,config); 
        } 

		  /// <summary>
		  /// Default construction applies the same folder-plus-own-name rule to the directory of
		  /// the executing assembly and uses a fresh default configuration.
		  /// </summary>
		  public CDeviceDriver()
		  { 
  		  	string strStandardPath = Assembly.GetExecutingAssembly().Location;
			strStandardPath = Path.GetDirectoryName(strStandardPath);
			_strDataPath = Path.Combine(
				strStandardPath, Path.GetFileName(strStandardPath)); 
			CDeviceDriverConstructor(strStandardPath, new CDeviceDriverConfiguration()); 
		  } 

        /// <summary>
        /// The extension handles the id when it finds it, and the main dataset handles it
        /// otherwise. If neither dataset exists, the change notification is dropped. The extension
        /// call passes an extra fixed argument that the main dataset call does not take.
        /// </summary>
        public void ChangeValueHandler(int iId,
                    Types.eOnOfflineIdx enOnOffline,
                    Types.tParamFlags entAddParamFlags)
        {
            if(null!=_pDatasetExtension && _pDatasetExtension.FoundId(iId))
            {
                _pDatasetExtension.ChangeValueHandler(iId, 
                    7, 
                    enOnOffline, 
                    entAddParamFlags);
            }
            else 
            if(null!=_pDataset)
            {
                _pDataset.ChangeValueHandler(iId, enOnOffline, entAddParamFlags);
            }
        }

		/// <summary>
		/// Routed the same way as ChangeValueHandler; the call is dropped if neither dataset
		/// exists.
		/// </summary>
		public void ChangeStructureHandler(
						int iId,
						Types.eOnOfflineIdx enOnOffline,
						Types.tParamFlags entAddParamFlags)
        {
            if(null!=_pDatasetExtension && _pDatasetExtension.FoundId(iId))
            {
                _pDatasetExtension.ChangeStructureHandler(iId, enOnOffline, entAddParamFlags);
            }
            else 
            if(null!=_pDataset)
            {
                _pDataset.ChangeStructureHandler(iId, enOnOffline, entAddParamFlags);
            }
  		}

        /// <summary>
        /// Blocks for up to timeout milliseconds. Because the event is manual-reset, once
        /// StartOnlinePartOfDeviceDriver or SetOnlineDatasetInitializationComplete sets it, every
        /// wait returns true at once until StopOnlinePartOfDeviceDriver resets it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool WaitForOnlineInitialisation(int timeout)
        {
            return this._OnlineInitialisationCompleteEvent.WaitOne(timeout, false);
        }

        public int DownloadProgress
        {
            get
            { 
                return _DownloadProgress; 
            }
            // 0 and 1 overwrite the word, ending or starting a download. Any other value is OR-ed
            // in only while a download is running and is ignored when the word is 0. Example: 1,
            // then 4, then 32 gives 37; setting 8 while the word is 0 leaves it at 0.
            internal set
            { 
                CAssertion.Assert(0 == UploadProgress, "CDeviceDriver::set_DownloadProgress: Error: Download request while Upload still active.");
                if((0 == value) || (1 == value))
                {
                    _DownloadProgress = value;
                } 
                else
                if(0 != _DownloadProgress)
                {
                    _DownloadProgress |= value; 
                }
            }
        }

        public int UploadProgress
        {
            get
            { 
                return _UploadProgress; 
            }
            // Same rules as DownloadProgress applied to the upload word, with an assertion that no
            // download is active.
            internal set
            { 
                CAssertion.Assert(0 == DownloadProgress, "CDeviceDriver::set_UploadProgress: Error: Upload request while Download still active.");
                if((0 == value) || (1 == value))
                {
                    _UploadProgress = value;
                } 
                else
                if(0 != _UploadProgress)
                {
                    _UploadProgress |= value; 
                }
            }
        }

		/// <summary>
		/// Names only the highest set bit. For 37 (1|4|32), the shift loop runs six times, so
		/// iMaxBitNumber is 6 and the value becomes 1&lt;&lt;5 = 32, which gives "UL_AllVarsRead".
		/// A word of 0 gives "UL_Finished".
		/// </summary>
		public string UploadProgressString 
		{
			get
			{
				string strUploadProgressString  = null;
				int iUploadProgress = _UploadProgress;

				int iMaxBitNumber = 0;
				// Counts the bit length of the word, that is, the position of its highest set bit.
				for(int i=0; iUploadProgress!=0; i++) {
					iUploadProgress >>= 1;
					iMaxBitNumber = i + 1;
                }

				if(iMaxBitNumber > 0)
				{
					// Rebuilds that highest bit alone as 2^(n-1).
					int iBitValue = 1;
					for(int i = 1; i < iMaxBitNumber; i++) 
						iBitValue <<= 1;
					iUploadProgress = iBitValue;
				}
				else
					iUploadProgress = 0;

				// The upload table has no case for 8, so a word whose top bit is 8 maps to
				// "UL_UnknownState".
				switch(iUploadProgress) 
				{
					case 0:  
						strUploadProgressString = "UL_Finished";
						break;
					case 1:  
						strUploadProgressString = "UL_InProgress";
						break;
					case 2: 
						strUploadProgressString = "UL_IsOnline";
						break;
					case 4: 
						strUploadProgressString = "UL_UpdatesOff";
						break;
					case 16: 
						strUploadProgressString = "UL_ReadingVariables";
						break;
					case 32: 
						strUploadProgressString = "UL_AllVarsRead";
						break;
					case 64:  
						strUploadProgressString = "UL_Copying";
						break;
					case 128: 
						strUploadProgressString = "UL_AttributesComputed";
						break;
					case 256: 
						strUploadProgressString = "UL_UpdatesOn";
						break;
					default:
						strUploadProgressString = "UL_UnknownState";
						break;
				}
				return strUploadProgressString;
			}
		}

		/// <summary>
		/// Same highest-bit reduction as UploadProgressString, but with the download table, which
		/// includes 8 and runs up to 4096.
		/// </summary>
		public string DownloadProgressString 
		{
			get
			{
				string strDownloadProgressString  = null;
				int iDownloadProgress = _DownloadProgress;

				int iMaxBitNumber = 0;
				for(int i=0; iDownloadProgress!=0; i++) 
                {
					iDownloadProgress >>= 1;
					iMaxBitNumber = i + 1;
                }

				if(iMaxBitNumber > 0)
				{
					int iBitValue = 1;
					for(int i = 1; i < iMaxBitNumber; i++) 
						iBitValue <<= 1;
					iDownloadProgress = iBitValue;
				}
				else
					iDownloadProgress = 0;

				switch(iDownloadProgress) 
				{
					case 0:  
						strDownloadProgressString = "DL_Finished";
						break;
					case 1:  
						strDownloadProgressString = "DL_InProgress";
						break;
					case 2: 
						strDownloadProgressString = "DL_IsOnline";
						break;
					case 4: 
						strDownloadProgressString = "DL_UpdatesOff";
						break;
					case 8: 
						strDownloadProgressString = "DL_BlockmodesOff";
						break;
					case 16: 
						strDownloadProgressString = "DL_AuditTrail";
						break;
					case 32:  
						strDownloadProgressString = "DL_Copying";
						break;
					case 64: 
						strDownloadProgressString = "DL_AttributesComputed";
						break;
					case 128: 
						strDownloadProgressString = "DL_Downloading";
						break;
					case 256: 
						strDownloadProgressString = "DL_WritingVariables";
						break;
					case 512: 
						strDownloadProgressString = "DL_AllVarsWritten";
						break;
					case 1024: 
						strDownloadProgressString = "DL_BlockmodesOn";
						break;
					case 2048: 
						strDownloadProgressString = "DL_UpdatesOn";
						break;
                    case 4096:
						strDownloadProgressString = "DL_RefreshInitiated";
						break;
					default:
						strDownloadProgressString = "DL_UnknownState";
						break;
				}
				return strDownloadProgressString;
			}
		}

        /// <summary>
        /// True whenever the worker thread reports anything besides its main worker as active. It
        /// needs _pWorkerThread to be non-null.
        /// </summary>
        public bool IsMenuDisplayActive
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _pWorkerThread.IsOnlyMainWorkerThreadActive() ? false : true; 
			}
        }

        /// <summary>
        /// StartObserve and both TriggerObserve overloads all end in StartObserveInternal. Only the
        /// trigger variants set bTriggerOnly, and the overload without an observer passes null.
        /// </summary>
        public virtual Types.IAttributeValueBase StartObserve(
						int iAttr,
						Types.eOnOfflineIdx enOnOffline,
						Types.tObserverCallBack pObserver,
						out Types.tAttributeFlags attrflags, 
						out Types.tParamFlags paramflags)
        {
            return StartObserveInternal(iAttr, enOnOffline, pObserver, out attrflags, out paramflags, false);
        }

        public virtual Types.IAttributeValueBase TriggerObserve(
						int iAttr,
						Types.eOnOfflineIdx enOnOffline,
						out Types.tAttributeFlags attrflags,
                        out Types.tParamFlags paramflags)
        {
            return StartObserveInternal(iAttr, enOnOffline, null, out attrflags, out paramflags, true);
        }

        public virtual Types.IAttributeValueBase TriggerObserve(
						int iAttr,
						Types.eOnOfflineIdx enOnOffline,
						Types.tObserverCallBack pObserver,
						out Types.tAttributeFlags attrflags,
                        out Types.tParamFlags paramflags)
        {
            return StartObserveInternal(iAttr, enOnOffline, pObserver, out attrflags, out paramflags, true);
        }

		/// <summary>
		/// After removing the observer, the online connection is released if neither dataset exists
		/// or still has an online observer. This check also runs when the attribute was not found
		/// in either dataset.
		/// </summary>
		public virtual void StopObserve(
						int iAttr,
						Types.eOnOfflineIdx enOnOffline,
						Types.tObserverCallBack pObserver)
        {
			if(null!=_pDatasetExtension && _pDatasetExtension.FoundIdFromAttribute(iAttr))
			{
				_pDatasetExtension.StopObserve(iAttr, enOnOffline, pObserver);
			}
			else
            if(null!=_pDataset)
            {
                _pDataset.StopObserve(iAttr, enOnOffline, pObserver);
            }

            if(
                    ((null==_pDatasetExtension)
                || ((null!=_pDatasetExtension) && !_pDatasetExtension.IsAnyOnlineObserverStarted()))
                &&
                    ((null==_pDataset)
                || ((null!=_pDataset) && !_pDataset.IsAnyOnlineObserverStarted()))
              )
            {
                this.RequestOnlineConnection(false);
            }
        }
                        
  		/// <summary>
  		/// Methods go only to the main dataset. Without one, the error is logged and the callback
  		/// still receives a communication-error status, so the caller gets a result.
  		/// </summary>
  		public virtual void MethodMenuItemExecute(
  						int iAttr,
  						Types.eOnOfflineIdx enOnOffline,
  						Types.tMethodExecCallBack callback)
        {
            if(null!=_pDataset)
  			{
  				_pDataset.MethodMenuItemExecute(iAttr, enOnOffline, callback);
  			}
            else
            {
                CoDIA.Infrastructure.Logging.Log.Error(
                    this,
                    String.Format("Failed to execute a DD METHOD as dataset is not initialized. iAttr={0}", iAttr));
                if(null != callback)
                {
                    callback(Types.eMethodExecStatus.method_exec_comm_error);
                }
            }
  	        return;
        }

  		public virtual void AnyMenuItemEnterScope(
  						int iId,
  						Types.eOnOfflineIdx enOnOffline,
  						Types.tChangeScopeCallback pCallback)
        {
            if(null!=_pDatasetExtension && _pDatasetExtension.FoundId(iId))
            {
                _pDatasetExtension.AnyMenuItemEnterScope(iId, enOnOffline, pCallback);
            }
            else 
            if(null!=_pDataset)
            {
                _pDataset.AnyMenuItemEnterScope(iId, enOnOffline, pCallback);
            }
        }

  		public virtual void AnyMenuItemExitScope(
  						int iId,
  						Types.eOnOfflineIdx enOnOffline,
  						Types.tChangeScopeCallback pCallback)
        {
            if(null!=_pDatasetExtension && _pDatasetExtension.FoundId(iId))
            {
                _pDatasetExtension.AnyMenuItemExitScope(iId, enOnOffline, pCallback);
            }
            else 
            if(null!=_pDataset)
            {
                _pDataset.AnyMenuItemExitScope(iId, enOnOffline, pCallback);
            }
        }

		/// <summary>
		/// A null value is ignored and the callback is never invoked.
		/// </summary>
		public virtual void ValueMenuItemSetValue(
						int iAttr,
						Types.eOnOfflineIdx enOnOffline,
						Object value,
						Types.tSetValueCallBack pCallback)
        {
            if(null!=value)
            {
                if(null!=_pDatasetExtension && _pDatasetExtension.FoundIdFromAttribute(iAttr))
                {
                    _pDatasetExtension.ValueMenuItemSetValue(iAttr, enOnOffline, value, pCallback);
                }
                else 
                if(null!=_pDataset)
                {
                    _pDataset.ValueMenuItemSetValue(iAttr, enOnOffline, value, pCallback);
                }
            }
        }

		public virtual void StopDeviceDriver()
        {
		}
		
        /// <summary>
        /// The assertion flags a missing dataset, and the null guard makes the call a no-op in that
        /// case; the next two methods follow the same pattern.
        /// </summary>
        public void HandleAdditionalCriticalParameters()
        {
			CAssertion.Assert(null!=_pDataset);
			if(null!=_pDataset)
            {
				_pDataset.HandleAdditionalCriticalParameters();
			}
		}

		public void HandleDynamicVariables()
        {
            CAssertion.Assert(null != _pDataset);
			if(null != _pDataset)
			{
				_pDataset.RefreshDynamicVariables();
			}
        }

		public void SDKJobExecutor(CSDKJobBase pSDKJobBase)
        {
			CAssertion.Assert(null != _pDataset);
			if(null != _pDataset)
            {
				_pDataset.SDKJobExecutor(pSDKJobBase);
			}
        }

		public virtual void CancelUpDownload()
		{
			if(null != _pUploadDownloadHost) 
			{
				_pUploadDownloadHost.Cancel();
			}
		}

        /// <summary>
        /// Returns false when there is no host; otherwise it returns whatever the host's Upload
        /// reports.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool PerformUploadFromDevice() 
        {
            bool bPerformUpload = false;

            if(null != _pUploadDownloadHost) 
                bPerformUpload = _pUploadDownloadHost.Upload(true);

            return bPerformUpload;
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool PerformDownloadToDevice()  
        {
            bool bPerformDownload = false;

            if(null != _pUploadDownloadHost) 
                bPerformDownload = _pUploadDownloadHost.Download();

            return bPerformDownload;
        }

		public virtual void StopTransactionCreation()
        {
		}

        /// <summary>
        /// Returns true whenever SetPersistentData returns without throwing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ReadPersistency(
			object oData)
        {
			SetPersistentData(oData);
			return true;
        }

		public virtual object CreatePersistency()
        {
			return GetPersistentData();
        }
		
		public virtual void TransactionEnd(
			object s)
        {
        }
		
        public virtual void SingleStep() 
        {
        }

		public virtual void BreakPoint() 
        {
        }

		public virtual void Modify() 
        {
        }

		public virtual void Query() 
        {
        }

        public virtual void Continue()
        {
        }

		/// <summary>
		/// The stored int is cast to UInt32, so a negative id would wrap; for example, -1 reads as
		/// 4294967295.
		/// </summary>
		public virtual UInt32 ManufacturerId
        {
            get
            {
			return (UInt32)_iManufactureId;
            }
        }

		public virtual string VendorName
        {
            get
            {
			return _strVendor;
            }
        }

		public virtual string DeviceName
        {
            get
            {
            return _strDeviceName;
            }
        }

		public virtual UInt32 DeviceTypeId
        {
            get
            {
            return (UInt32)_iDeviceTypeId;
            }
        }

        /// <summary>
        /// Reports the current clock time on every read rather than a stored date.
        /// </summary>
        public virtual DateTime CompileDate
        {
            get
            {
            return DateTime.Now;
            }
        }

        public virtual int ClassificationId
        {
            get
            {
            return _iClassificationId;
            }
        }

        public virtual string ClassificationName
        {
            get
            {
			return string.Empty;
            }
        }

        public virtual UInt32 DDRevisionId
        {
            get
            {
			return (UInt32)_iDDRevision;
            }
        }

        public virtual UInt32 DeviceRevisionId
        {
            get
            {
			return (UInt32)_iDeviceRevision;
            }
        }

    	/// <summary>
    	/// The version of the executing assembly, as text.
    	/// </summary>
    	public virtual string DeviceTypeVersion
        {
            get
            {
            return System.Reflection.Assembly.GetExecutingAssembly().
				GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Returns Unknown when neither dataset handles the id.
        /// </summary>
        public virtual Types.eTLOKind GetTLOKind(short  shTLOId)
        {
            Types.eTLOKind enResult  = Types.eTLOKind.Unknown;
            if(null!=_pDatasetExtension && _pDatasetExtension.FoundId(shTLOId))
            {
                enResult = _pDatasetExtension.GetTLOKind(shTLOId);
            }
            else
            if(null!=_pDataset)
            {
                enResult = _pDataset.GetTLOKind(shTLOId);
            }
            return enResult;
        }

		/// <summary>
		/// Unlike the other lookups, this one asks the main dataset first and tries the extension
		/// only when the result is 0. A result of 0 means not found, and that is also what is
		/// returned.
		/// </summary>
		public virtual short GetTLOId(string strTLOName)
        {
			int iTlono = 0; 
            short shTLONo = 0;
			if(null!=_pDataset)
			{
				iTlono = _pDataset.GetTLOId(strTLOName);
			}

            if( (0==iTlono) && (null!=_pDatasetExtension))
			{
				iTlono = _pDatasetExtension.GetTLOId(strTLOName);
			}

            if(0 != iTlono)
            {
                // After the error message the value is still narrowed to its low 16 bits; for
                // example, 40000 becomes -25536.
                if(iTlono > Int16.MaxValue || iTlono < Int16.MinValue)
                {
                    (_pSDKManager as ISDKUserInteraction).ErrorMessage(_strModuleName,
                        this.Dict("[Parameter-identifier-out-of-ranges]"));
                }
                shTLONo = (short)iTlono;
            }

            return shTLONo;
        }

		/// <summary>
		/// The extension accepts any attribute number, while the main dataset is queried only for
		/// numbers that pass IsValidAttributeId. Otherwise the result stays 0.
		/// </summary>
		public virtual int GetTLOAttributeId(short  shTLOId, short  shAttribute)
        {
            int attrid = 0;
            if(null!=_pDatasetExtension && _pDatasetExtension.FoundId(shTLOId))
            {
                attrid = _pDatasetExtension.GetTLOAttributeId(shTLOId, shAttribute);
            }
            else 
            if(null!=_pDataset && IsValidAttributeId(shAttribute))
            {
                attrid = _pDataset.GetTLOAttributeId(shTLOId, shAttribute);
            }

            return attrid;
        }

		public virtual string GetTLOName(short  shTLO)
        {
			string strTLOName = null;
            if(null!=_pDatasetExtension && _pDatasetExtension.FoundId(shTLO))
            {
                strTLOName = _pDatasetExtension.GetTLOName(shTLO);
            }
            else 
            if(null!=_pDataset)
            {
                strTLOName = _pDataset.GetTLOName(shTLO);
            }
			return strTLOName;
        }

        /// <summary>
        /// Records the new state and passes it to the worker thread before the online part starts
        /// or stops. Only the connected and disconnected states trigger any work.
        /// </summary>
        public virtual void OnConnectionStatusChange(string BusID, enumSDKConnectionState enStatus)
        {
            _enCurrentState = enStatus;
            if(null!=_pWorkerThread)
                _pWorkerThread.currentConnectionState = enStatus;

            switch(enStatus)
            {
                case enumSDKConnectionState.enumSDKSDConnected:

                    this.StartOnlinePartOfDeviceDriver();
                    break;

                case enumSDKConnectionState.SDKConnectionStateDisconnected:

                    this.StopOnlinePartOfDeviceDriver();
                    break;

                default:
                    break;
            }

            // Update connection state after online components has been updated
            if(null!=_pWorkerThread)
                _pWorkerThread.currentConnectionState = enStatus;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool OnIdle(int lCount)
        {
            return true;
        }

        /// <summary>
        /// Always answers that the module may be closed without disconnecting.
        /// </summary>
        public virtual enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID)
        {
            return enumSDKQueryDisconnectResult.enumSDKNoDisconnectClose;
        }

        public virtual void LockGUI()
        {
            _pSDKManager.LockGUI();
        }

        public virtual void UnlockGUI()
        {
            _pSDKManager.UnlockGUI();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool OnFdtPrint(ref string xmlDocument)
        {
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool OnPrint(ref Object PrintData, int lType)
        {
            return true;
        }

        public virtual object GetModuleKey()
        {
            return null;
        }

		public WorkerThread GetWorkerThread()
        {
            return _pWorkerThread;
        }

        public CDataset GetDataset()
        {
            return _pDataset;
        }
		
		public unsafe CDTMCommSupport* GetDTMCommSupport()
        {
            return _pDTMCommSupport;
        }

        /// <summary>
        /// Only strAddText is stored, on the dataset extension, which must be non-null.
        /// ResetLastCommunicationError clears it by storing an empty string.
        /// </summary>
        public void CommunicationError(string strText, string strAddText)
		{
			this._pDatasetExtension.SetCommunicationError(strAddText);
		}

        public void ResetLastCommunicationError()
        {
            this._pDatasetExtension.SetCommunicationError(string.Empty);
        }

        /// <summary>
        /// Releases the WaitForOnlineInitialisation callers before passing the result to the
        /// extension. The event is set whether or not success is true.
        /// </summary>
        public void SetOnlineDatasetInitializationComplete([MarshalAs(UnmanagedType.U1)] bool success)
        {
            this._OnlineInitialisationCompleteEvent.Set();
            _pDatasetExtension.SetOnlineDatasetInitializationComplete(success);
        }

        /// <summary>
        /// Delegates to the main dataset, which must be non-null.
        /// </summary>
        public enumSDKMessageBoxButton CheckLoopWarningVariablesInDownloadMenu(string downloadMenu)
        {
            enumSDKMessageBoxButton confirmationResult = _pDataset.CheckLoopWarningVariablesInDownloadMenu(downloadMenu);
            return confirmationResult;
        }

        public void ShowMessageDuringUpDownload(string displayMessage)
        {

        }

        /// <summary>
        /// The out parameters get defaults first, so they are assigned on every path. The extension
        /// receives attrflags by reference, while the main dataset receives only paramflags.
        /// </summary>
        private Types.IAttributeValueBase StartObserveInternal(
						int iAttr,
						Types.eOnOfflineIdx enOnOffline,
						Types.tObserverCallBack pObserver,
						out Types.tAttributeFlags attrflags, 
						out Types.tParamFlags paramflags,
                        [MarshalAs(UnmanagedType.U1)] bool bTriggerOnly)
        {
            attrflags = 0;
            paramflags = Types.tParamFlags.DEFAULT;
            Types.IAttributeValueBase internalAttribute = null;
            internalAttribute = null;
            bool bRequestOnlineConnection = false;

            if(null != _pDatasetExtension && _pDatasetExtension.FoundIdFromAttribute(iAttr))
            {
                internalAttribute = _pDatasetExtension.StartObserveInternal(
                                iAttr,
                                enOnOffline,
                                pObserver,
                                ref attrflags, 
                                ref paramflags,
                                bTriggerOnly);
                // After a start, the dataset that handled the attribute is asked whether any
                // online observer is now running. If one is and the connection has not already
                // been requested, it is requested once.
                bRequestOnlineConnection = _pDatasetExtension.IsAnyOnlineObserverStarted();
            }
            else
            if(null != _pDataset)
            {
                internalAttribute = _pDataset.StartObserveInternal(
                            iAttr,
                            enOnOffline,
                            pObserver,
                            ref paramflags, 
                            bTriggerOnly);
                bRequestOnlineConnection = _pDataset.IsAnyOnlineObserverStarted();
            }

            if(bRequestOnlineConnection && !this._onlineRequested)
            {
                this.RequestOnlineConnection(true);
            }

            // Whenever an attribute value is returned, attrflags is overwritten with COPIED and
            // NORMALIZED, replacing anything the extension set.
            if(null!=internalAttribute)
            {
                attrflags =  Types.tAttributeFlags.OPFLAG_COPIED | 
                            Types.tAttributeFlags.OPFLAG_NORMALIZED;
            }
            return internalAttribute;
        }

        private unsafe void StartOfflinePartOfDeviceDriver()
        {
            if(null!=_pOfflineDev)
            {
                Module.SetDeviceMode(_pOfflineDev, 0);
            }
        }

        /// <summary>
        /// Steps run in this order: activate online method support, open the transaction, set the
        /// device mode, and signal completion at once unless the worker thread must read critical
        /// parameters first. In that case SetOnlineDatasetInitializationComplete signals later. The
        /// ident check is applied and online operations are then allowed. _pWorkerThread,
        /// _pDatasetExtension and _pDataset must all be non-null.
        /// </summary>
        private unsafe void StartOnlinePartOfDeviceDriver()
        {
            Module.ActivateMethodSupport(_pDTMMethodSupportOnline);
            Module.OpenTransaction(_pDTMCommSupport);
            if( null!=_pOnlineDev) 
            {
                Module.SetDeviceMode(_pOnlineDev, 0);
            }
            if(!this._pWorkerThread.requestToReadCriticalParameters)
            {
                this._OnlineInitialisationCompleteEvent.Set();
            }
            _pDatasetExtension.SetIdentCheckResult();
            this._pDataset.AllowOnlineOperation(true);
        }

        /// <summary>
        /// Undoes the start sequence: close the transaction, deactivate method support, set the
        /// device state, invalidate all variables, block online operations and reset the event, so
        /// later waits block until the next initialisation.
        /// </summary>
        private unsafe void StopOnlinePartOfDeviceDriver()
        {
            CAssertion.Assert(null!=_pDTMCommSupport);
            Module.CloseTransaction(_pDTMCommSupport);

            CAssertion.Assert(null!=_pDTMMethodSupportOnline);
            Module.DeactivateMethodSupport(_pDTMMethodSupportOnline);

            if(null!=_pOnlineDev)
            {
                Module.SetDeviceState(_pOnlineDev, 3);
            }

            this._pDataset.InvalidateAllVariables();

            this._pDataset.AllowOnlineOperation(false);
            this._OnlineInitialisationCompleteEvent.Reset();
        }

        /// <summary>
        /// Uses the manager's data path when a manager exists, and the path derived in the
        /// constructor otherwise.
        /// </summary>
        private string DtmDataPath
        {
            get
            {
                string tempDataPath = string.Empty;
                if(null!=_pSDKManager)
                {
                    tempDataPath = _pSDKManager.DDInformation.DataPath;
                }
                else
                {
                    tempDataPath = _strDataPath;
                }     
                return tempDataPath;
            }
        }

        /// <summary>
        /// Accepts attribute numbers 0 to 14 except 11: 10 passes, while 11 and 15 both return
        /// false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
		private bool IsValidAttributeId(
						short  shAttribute)
        {
			bool bResult = false;
			switch(shAttribute) 
			{       
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 12:
                case 13:
                case 14:
   				{
        			bResult = true;
					break;
        		}
        		default:
        		{
					break;
				}
			}
			return bResult;
		}

        /// <summary>
        /// Both zip paths and both passwords come from fields that must already be set, namely
        /// _strZipLibLibraryPath and the device driver configuration.
        /// </summary>
        private void InitializeZippedLibSupport(string originalLibPath)
        {
			string name = null;
            string customName = null;

            name = Path.Combine(this._strZipLibLibraryPath, _cstrFileNameHCFZip);
            customName = Path.Combine(this._strZipLibLibraryPath,_cstrFileNameHCFZipCustom);

            CZipFileAccessRedirectionProvider.Initialize(
                originalLibPath,
                name,
                _pDeviceDriverConfiguration.ZipLibPassword,
                customName,
                _pDeviceDriverConfiguration.CustomZipLibPassword);
		}

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that runs the message loop where it was
        /// created, so its first tick after 100 ms reports that UI thread to Module.
        /// </summary>
        private void DetermineUIThreadId()
        {
            _pTimerDetermineUIThreadId = new System.Windows.Forms.Timer();
            _pTimerDetermineUIThreadId.Tick += new EventHandler(TimerEventDetermineUIThreadId);
            _pTimerDetermineUIThreadId.Interval = 100;
            _pTimerDetermineUIThreadId.Start();
            _pTimerDetermineUIThreadId = null;
        }

        private void TimerEventDetermineUIThreadId(Object pObject, EventArgs pEventArgs)
        {
            System.Windows.Forms.Timer pTimer = null;
            // Records the id of the thread the tick runs on, then stops the timer so the id is set
            // only once.
            Module.SetUIThreadId((UInt32)AppDomain.GetCurrentThreadId());
            pTimer = pObject as System.Windows.Forms.Timer;
            if(null!=pTimer)
            {
                pTimer.Stop();
                // Delegate equality compares method and target, so removing a new delegate for the
                // same handler detaches the original subscription.
                pTimer.Tick -= new EventHandler(TimerEventDetermineUIThreadId);
                pTimer = null;
            }
            return;
        }

        private InstanceCounter _instanceCounter = null;

        #region Online Interface

        /// <summary>
        /// Checked by StartObserveInternal so the online connection is not requested again while a
        /// request is already recorded.
        /// </summary>
        private bool _onlineRequested;
        /// <summary>
        /// While false, Localize(std.ar*) copies wide characters directly instead of converting
        /// tokenized strings.
        /// </summary>
        private bool _DecodeUnicodeStrings = false;
        /// <summary>
        /// A manual-reset event that starts unsignalled. It is set when online initialisation
        /// completes and reset when the connection drops.
        /// </summary>
        public ManualResetEvent _OnlineInitialisationCompleteEvent = new ManualResetEvent(false);


        #endregion
    }
}
