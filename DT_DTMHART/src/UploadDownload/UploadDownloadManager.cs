using System;
using System.Collections;
using System.Threading;
using Types;

namespace ZenbeFen.DeviceDriver.UploadDownload
{
    /// <summary>
    /// Copies the variables of the upload menu from the device into the offline dataset and those
    /// of the download menu from the offline dataset into the device, through its host.
    /// </summary>
    public class UploadDownloadManager
    {
        private IUploadDownloadHost _Host;
        private volatile bool _CancelRequest;
        private ArrayList _ErrorMessages = ArrayList.Synchronized(new ArrayList());

        public IUploadDownloadHost Host
        {
            set { _Host = value; }
        }

        /// <summary>
        /// Reads the variables of the upload menu from the device into the offline dataset and
        /// marks it modified; without copyToOffline the variables of the print menu are only read.
        /// False when it was cancelled, the connection broke or a value was not taken over.
        /// </summary>
        public bool PerformUploadFromDevice(bool copyToOffline)
        {
            _Host.NotifyUploadBegin();
            bool result = Transfer(copyToOffline ? _Host.UploadMenuName : _Host.PrintMenuName, eOnOfflineIdx.Online, copyToOffline);
            if (result && copyToOffline)
            {
                _Host.SetDatasetModified(null);
            }
            _Host.NotifyUploadEnd();
            return result;
        }

        /// <summary>
        /// Writes the variables of the download menu from the offline dataset into the device.
        /// </summary>
        public bool PerformDownloadToDevice()
        {
            _Host.NotifyDownloadBegin();
            bool result = Transfer(_Host.DownloadMenuName, eOnOfflineIdx.Offline, true);
            _Host.NotifyDownloadEnd();
            return result;
        }

        /// <summary>
        /// Stops a running transfer before its next variable.
        /// </summary>
        public void CancelAction()
        {
            _CancelRequest = true;
        }

        /// <summary>
        /// Collects an error message; the messages of a transfer are shown at its end.
        /// </summary>
        public void TrackErrorMessage(string message)
        {
            _ErrorMessages.Add(message);
        }

        /// <summary>
        /// Goes online and copies the value of every variable of the menu from the given dataset
        /// into the other one (or only reads it without write); a download sets the blocks out of
        /// service meanwhile. Changed values go into the audit trail.
        /// </summary>
        private bool Transfer(string menuName, eOnOfflineIdx from, bool write)
        {
            bool download = (from == eOnOfflineIdx.Offline);
            eOnOfflineIdx to = download ? eOnOfflineIdx.Online : eOnOfflineIdx.Offline;
            bool result = false;

            _CancelRequest = false;
            _ErrorMessages.Clear();
            _Host.OnlineRequest(true);
            if (!_CancelRequest && !_Host.IsConnectionBroken)
            {
                _Host.DisableAutomaticRefreshs();
                if (download)
                {
                    _Host.SaveBlockModesAndSetOutOfService();
                }
                _Host.AuditTrailFunctionEvent(menuName, download ? "Download" : "Upload");
                ArrayList tloIds = GetMenuVariables(menuName);
                for (int i = 0; (i < tloIds.Count) && !_CancelRequest && !_Host.IsConnectionBroken; i++)
                {
                    short tloId = (short)tloIds[i];
                    int attr = _Host.AttributeTable.GetTLOAttributeId(tloId, (short)eTLOAttributes.attrValue);
                    IAttrValueSingleValueBase value = Read(attr, from) as IAttrValueSingleValueBase;
                    _Host.SendProgressMessage(_Host.GetTLOInfo(tloId), (i * 100) / tloIds.Count);
                    if (write && (value != null))
                    {
                        Write(tloId, attr, to, value);
                    }
                }
                if (download)
                {
                    _Host.RestoreBlockModes();
                }
                result = !_CancelRequest && !_Host.IsConnectionBroken && (_ErrorMessages.Count == 0);
            }
            _Host.OnlineRequest(false);
            if (_ErrorMessages.Count > 0)
            {
                _Host.SendErrorMessage(string.Join(Environment.NewLine, (string[])_ErrorMessages.ToArray(typeof(string))));
            }
            return result;
        }

        /// <summary>
        /// The TLO ids of the variables of a menu; none for an unknown menu.
        /// </summary>
        private ArrayList GetMenuVariables(string menuName)
        {
            ArrayList tloIds = new ArrayList();
            short menuId = _Host.AttributeTable.GetTLOId(menuName);
            IAttrValueMenuItems items = (menuId != 0) ? Read(_Host.AttributeTable.GetTLOAttributeId(menuId,
                (short)eTLOAttributes.attrValue), eOnOfflineIdx.Offline) as IAttrValueMenuItems : null;
            for (ushort i = 0; (items != null) && (i < items.GetItemCount()); i++)
            {
                if (items.GetItemAttribute_Kind(i) == eTLOKind.eTLO_Variable)
                {
                    tloIds.Add(items.GetItemAttribute_TLOId(i));
                }
            }
            return tloIds;
        }

        private IAttributeValueBase Read(int attr, eOnOfflineIdx onOffline)
        {
            tAttributeFlags attrFlags;
            tParamFlags paramFlags;
            return _Host.SimpleObserve.TriggerObserve(attr, onOffline, out attrFlags, out paramFlags);
        }

        /// <summary>
        /// Writes a value and waits until it is taken over; a value that is not taken over as it
        /// was given is tracked as an error, a changed one goes into the audit trail and a value
        /// written into the device is reported as downloaded.
        /// </summary>
        private void Write(short tloId, int attr, eOnOfflineIdx to, IAttrValueSingleValueBase value)
        {
            IAttrValueSingleValueBase oldValue = Read(attr, to) as IAttrValueSingleValueBase;
            IAttrValueSingleValueBase newValue = null;
            AutoResetEvent written = new AutoResetEvent(false);
            _Host.ControlManagement.ValueMenuItemSetValue(attr, to,
                (value is IParamValueString) ? (object)value.GetValueString() : value.GetValueAnyType(),
                delegate(IAttributeValueBase taken, tParamFlags flags, int takenAttr, eOnOfflineIdx onOffline)
                {
                    newValue = taken as IAttrValueSingleValueBase;
                    written.Set();
                });
            written.WaitOne();
            written.Close();
            if ((newValue == null) || (newValue.GetValueString() != value.GetValueString()))
            {
                TrackErrorMessage(_Host.GetTLOInfo(tloId));
            }
            else
            {
                if (to == eOnOfflineIdx.Online)
                {
                    _Host.NotifyVariableDownloaded(tloId);
                }
                if ((oldValue == null) || (oldValue.GetValueString() != newValue.GetValueString()))
                {
                    _Host.AuditTrailVariableEvent(_Host.GetTLOInfo(tloId), (oldValue != null) ? oldValue.GetValueString() : string.Empty, newValue.GetValueString());
                }
            }
        }
    }
}
