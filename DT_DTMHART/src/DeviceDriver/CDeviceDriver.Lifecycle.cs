using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using DeviceDriverConfiguration;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension.Localization;
using SDKTYPELIBLib.Extension.InterModuleCommunication;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.DeviceDriver.UploadDownload;

namespace DeviceDriver
{
    public partial class CDeviceDriver
    {
        /// <summary>
        /// The static settings: library folders, zip file names and registry places.
        /// </summary>
        static unsafe CDeviceDriver()
        {
            // Without an installation entry in the registry the HCF folder lies below the library
            // path handed to the driver; the DD library is the DDL\Library folder below it.
            _cstrHFCLibraryDefaultPath = "HCF";
            _cstrHFCLibraryRelPath = @"DDL\Library";
            _cstrFileNameHCFZip = "HCFLibrary.zip";
            _cstrFileNameHCFZipCustom = "CustomLibrary.zip";
            _cstrFileNameHCFLibVersion = (sbyte*)Marshal.StringToHGlobalAnsi("HCFLibraryVersion.txt");
            _cstrFileNameCustomLibVersion = (sbyte*)Marshal.StringToHGlobalAnsi("CustomLibraryVersion.txt");
            _cstrRegistryPathToiDTMHARTConfiguration = @"HKEY_LOCAL_MACHINE\SOFTWARE\ZenbeFen\Zyntron\DeviceDriver";
            _cstrRegistryValueCustomHCFLibraryPath = "CustomLibraryPath";
            _cstrRegistryPathToHCFInstallation = @"HKEY_LOCAL_MACHINE\SOFTWARE\ZenbeFen\Zyntron\HCF";
            _cstrRegistryValueInstallLocation = "InstallLocation";
            _pAccessToDeviceMngr = new object();
            _pAccessToCurrentDevice = new object();
            _cPersistencyVersion = 1;
        }

        /// <summary>
        /// Common part of the constructors: keeps the configuration and opens the DD library. The
        /// library is the custom library path from the registry if there is one, else the DD
        /// library below the HCF installation (registry) or below the given path. With the DD
        /// library zip in the given path the library is read from the zips.
        /// </summary>
        private unsafe void CDeviceDriverConstructor(string zipLibPath, IDeviceDriverConfiguration config)
        {
            _instanceCounter = new InstanceCounter();
            _instanceCounter.AddInstance();
            _pDeviceDriverConfiguration = config;
            _strZipLibLibraryPath = zipLibPath;
            _strModuleName = CDefinitions._sstrModuleId;
            _strNormalizedLanguageId = DDLocalizer.NormalizeLanguageId(_strLanguageId);

            string strLibraryPath = Registry.GetValue(_cstrRegistryPathToiDTMHARTConfiguration, _cstrRegistryValueCustomHCFLibraryPath, null) as string;
            if (null == strLibraryPath)
            {
                string strHCFPath = Registry.GetValue(_cstrRegistryPathToHCFInstallation, _cstrRegistryValueInstallLocation, null) as string;
                if (null == strHCFPath)
                {
                    strHCFPath = Path.Combine(zipLibPath, _cstrHFCLibraryDefaultPath);
                }
                // Joined with a backslash: the zip access maps the HCF\DDL\Library end of the
                // path onto the zip entries.
                strLibraryPath = strHCFPath + @"\" + _cstrHFCLibraryRelPath;
            }
            if (File.Exists(Path.Combine(zipLibPath, _cstrFileNameHCFZip)))
            {
                InitializeZippedLibSupport(strLibraryPath);
            }
            lock (_pAccessToDeviceMngr)
            {
                _pDevMgr = hCDeviceManger.Create(strLibraryPath);
            }
        }

        /// <summary>
        /// Loads the device the SDK manager names (any device of the library without a manager),
        /// creates its online and offline instances, the datasets and the worker thread, and
        /// starts the offline part. A second call does nothing.
        /// </summary>
        public virtual unsafe void StartDeviceDriver()
        {
            if (!_bDeviceDriverStarted)
            {
                int iDeviceType = 0;
                if (null != _pSDKManager)
                {
                    ISDKDDInformation pDDInformation = _pSDKManager.DDInformation;
                    iDeviceType = _pDevMgr->FindDeviceType((uint)pDDInformation.ManufacturerID, (uint)pDDInformation.DeviceID, (uint)pDDInformation.DeviceVersion);
                }
                if (iDeviceType < 0 || iDeviceType >= _pDevMgr->GetDeviceTypeCount())
                {
                    Log.Error(this, "StartDeviceDriver: no device description for the device in the DD library.");
                    return;
                }

                lock (_pAccessToDeviceMngr)
                {
                    _pOnlineDev = _pDevMgr->NewDevice(iDeviceType);
                    _pOfflineDev = _pDevMgr->NewDevice(iDeviceType);
                }
                DeviceTypeInformation pDeviceType = GetDeviceTypeInformation(_pOfflineDev, new CDeviceNameOverride(DtmDataPath));
                _iManufactureId = (int)pDeviceType.ManufacturerId;
                _iDeviceTypeId = (int)pDeviceType.DeviceTypeId;
                _iDeviceRevision = (int)pDeviceType.DeviceRevisionId;
                _iDDRevision = (int)pDeviceType.DDRevisionId;
                _strVendor = pDeviceType.VendorName;
                _strDeviceName = pDeviceType.DeviceName;
                _iClassificationId = pDeviceType.ClassificationId;
                _pDTMConfiguration = new CDTMConfiguration(DtmDataPath);

                _pDTMCommSupport = (CDTMCommSupport*)Marshal.AllocHGlobal(sizeof(CDTMCommSupport));
                *_pDTMCommSupport = default(CDTMCommSupport);
                _pDTMMethodSupportOnline = (CDTMMethodSupportProxy*)Marshal.AllocHGlobal(sizeof(CDTMMethodSupportProxy));
                *_pDTMMethodSupportOnline = default(CDTMMethodSupportProxy);

                CTLOIdGenerator tloIdGenerator = new CTLOIdGenerator();
                _pWorkerThread = new WorkerThread(this, _enCurrentState);
                _pDatasetExtension = new CDatasetExtension(tloIdGenerator, this);
                _pDataset = new CDataset(tloIdGenerator, this, _pWorkerThread, _pOnlineDev, _pOfflineDev, _pDatasetExtension, _pDTMConfiguration);
                _pUploadDownloadHost = new CUploadDownloadHost2(this, new UploadDownloadManager());
                _pWorkerThread.StartMainWorkerThread(_pOnlineDev);
                StartOfflinePartOfDeviceDriver();
                _bDeviceDriverStarted = true;
            }
        }

        public virtual string SubDeviceType
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual unsafe string Information
        {
            get
            {
                return (null != _pOfflineDev) ? _pOfflineDev->GetInformation() : string.Empty;
            }
        }

        /// <summary>
        /// Enumerates the TLO ids the driver knows: every item of the device description and the
        /// extension TLOs looked up so far.
        /// </summary>
        public virtual IEnumerator GetTLOEnumerator()
        {
            ArrayList alTLOIds = new ArrayList();
            if (null != _pDataset)
            {
                alTLOIds.AddRange(_pDataset.GetTLOIds());
            }
            if (null != _pDatasetExtension)
            {
                alTLOIds.AddRange(_pDatasetExtension.GetTLOIds());
            }
            return alTLOIds.GetEnumerator();
        }

        /// <summary>
        /// The device list: one entry per device description of the DD library, with the names
        /// the device name override gives.
        /// </summary>
        public virtual unsafe IEnumerator GetEnumerator()
        {
            ArrayList alDeviceList = new ArrayList();
            CDeviceNameOverride pDeviceNameOverride = new CDeviceNameOverride(DtmDataPath);
            for (int i = 0; i < _pDevMgr->GetDeviceTypeCount(); i++)
            {
                alDeviceList.Add(GetDeviceTypeInformation(_pDevMgr->NewDevice(i), pDeviceNameOverride));
            }
            return new DeviceListEnumerator(alDeviceList).GetEnumerator();
        }

        /// <summary>
        /// The device type of a device, with the names the device name override gives.
        /// </summary>
        private unsafe DeviceTypeInformation GetDeviceTypeInformation(hCddbDevice* pDevice, CDeviceNameOverride pDeviceNameOverride)
        {
            DeviceTypeInformation pDeviceType = new DeviceTypeInformation(
                pDevice->GetManufacturerId(), pDevice->GetVendorName(),
                pDevice->GetDeviceTypeId(), pDevice->GetDeviceName(),
                string.Empty, pDevice->GetInformation(),
                DeviceListEnumerator.GetClassificationId(pDevice->GetClassification()), pDevice->GetClassification(),
                pDevice->GetDDRevision(), pDevice->GetDeviceRevision(), DeviceTypeVersion);
            pDeviceType.CompileDate = pDevice->GetCompileDate();
            pDeviceNameOverride.Override(pDeviceType);
            return pDeviceType;
        }

        public virtual void Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager)
        {
            _strModuleName = moduleID;
            _strInitialization = bstrInitialization;
            _pSDKManager = pSDKManager;
            // The dictionary lookups (Dict) go through the manager's message mediator.
            if (pSDKManager is ISDKInteractionMessageMediator)
            {
                _SDKInteractionController = new SDKInteractionController(moduleID, (ISDKInteractionMessageMediator)pSDKManager);
            }
            OnLanguageIDChange(pSDKManager.DDInformation.LanguageIdentifier);
        }

        public virtual void OnLanguageIDChange(string bstrNewLanguageID)
        {
            _strLanguageId = bstrNewLanguageID;
            _strNormalizedLanguageId = DDLocalizer.NormalizeLanguageId(bstrNewLanguageID);
        }

        /// <summary>
        /// The persistent data: the version, then the offline dataset and the extension's values.
        /// </summary>
        public virtual object GetPersistentData()
        {
            MemoryStream pStream = new MemoryStream();
            BinaryWriter pWriter = new BinaryWriter(pStream);
            pWriter.Write(_cPersistencyVersion);
            _pDataset.WritePersistentData(pWriter);
            _pDatasetExtension.WritePersistentData(pWriter);
            pWriter.Flush();
            return pStream.ToArray();
        }

        /// <summary>
        /// Data of another persistency version is not read.
        /// </summary>
        public virtual void SetPersistentData(object varData)
        {
            BinaryReader pReader = new BinaryReader(new MemoryStream((byte[])varData));
            if (pReader.ReadInt32() == _cPersistencyVersion)
            {
                _pDataset.ReadPersistentData(pReader);
                _pDatasetExtension.ReadPersistentData(pReader);
            }
        }

        /// <summary>
        /// Disconnecting is refused while an upload or download runs.
        /// </summary>
        public virtual enumSDKQueryDisconnectResult QueryDisconnect()
        {
            _iQueryDisconnectCount++;
            return ((0 != _UploadProgress) || (0 != _DownloadProgress))
                ? enumSDKQueryDisconnectResult.sdkQDRCannotDisconnect
                : enumSDKQueryDisconnectResult.sdkQDRCanDisconnect;
        }

        /// <summary>
        /// Stops the online part, a method waiting in its dialog and the worker thread; the driver
        /// cannot be used afterwards.
        /// </summary>
        public virtual void Disconnect()
        {
            if (_bDeviceDriverStarted)
            {
                if (IsOnlineDevOnline())
                {
                    StopOnlinePartOfDeviceDriver();
                }
                _pDataset.InterruptMethodDialog();
                _pWorkerThread.StopMainWorkerThread();
                _bDeviceDriverStarted = false;
            }
            _instanceCounter.RemoveInstance();
        }

        /// <summary>
        /// Asks the SDK manager for the online connection or releases it; only a change of the
        /// request is passed on.
        /// </summary>
        public void RequestOnlineConnection([MarshalAs(UnmanagedType.U1)] bool bRequestOnline)
        {
            if (bRequestOnline != _onlineRequested)
            {
                _onlineRequested = bRequestOnline;
                ISDKOnlineRequest pOnlineRequest = _pSDKManager as ISDKOnlineRequest;
                if (null != pOnlineRequest)
                {
                    pOnlineRequest.RequestOnlineConnection(_strModuleName, bRequestOnline, new CSDKAsyncStatus());
                }
            }
        }

        /// <summary>
        /// True while the online device has its communication transaction open.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsOnlineDevOnline()
        {
            return (null != _pDTMCommSupport) && _pDTMCommSupport->IsConnected();
        }

        /// <summary>
        /// Reads the online variables again before the connection is released, the extended
        /// device status among them.
        /// </summary>
        public void GetExtendedDeviceStatus()
        {
            if (null != _pDataset)
            {
                _pDataset.HandleAdditionalCriticalParameters();
            }
        }

        /// <summary>
        /// Records a function of an upload or download in the audit trail (the log).
        /// </summary>
        public void AuditTrailFunctionEvent(string strTLOName, string strMenuName, string strAction)
        {
            Log.Info(this, String.Format("Audit trail: {0} {1}: {2}", strMenuName, strTLOName, strAction));
        }

        /// <summary>
        /// Records a changed variable of an upload or download in the audit trail (the log).
        /// </summary>
        public void AuditTrailVariableEvent(string strTLOName, string strMenuName, string strLabel, string strFromValue, string strToValue)
        {
            Log.Info(this, String.Format("Audit trail: {0} {1} ({2}): {3} -> {4}", strMenuName, strTLOName, strLabel, strFromValue, strToValue));
        }

        public void UpdateProgressBar(string strMessage, short sPercent, [MarshalAs(UnmanagedType.U1)] bool bInstallAutoUpdater)
        {
            ISDKUserInteraction pUserInteraction = _pSDKManager as ISDKUserInteraction;
            if (null != pUserInteraction)
            {
                pUserInteraction.ProgressBar(_strModuleName, Dict(strMessage), sPercent, true);
            }
        }

        public void ShowErrorMessage(string strModuleId, string strMessage)
        {
            ISDKUserInteraction pUserInteraction = _pSDKManager as ISDKUserInteraction;
            if (null != pUserInteraction)
            {
                pUserInteraction.ErrorMessage(strModuleId, strMessage);
            }
        }
    }
}
