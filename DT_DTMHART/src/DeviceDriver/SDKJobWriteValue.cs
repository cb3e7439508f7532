/*
 * Packages a write request as a job: the target attribute id, the online/offline index, the value
 * as an untyped object and a tSetValueCallBack. All four are fixed at construction and exposed
 * read-only.
 */
using System;
using Types;

namespace DeviceDriver
{
    public class SDKJobWriteValue : CSDKJobBase
    {
        int _tloAttrId;
        eOnOfflineIdx _enOnOffline;
        /// <summary>
        /// Held as object, so a value type arrives boxed and the reader must cast it back.
        /// </summary>
        object _value;
        tSetValueCallBack _callback;

        public SDKJobWriteValue(int tloAttrId, eOnOfflineIdx enOnOffline, object value, tSetValueCallBack callback)
        {
            _tloAttrId = tloAttrId;
            _enOnOffline = enOnOffline;
            _value = value;
            _callback = callback;
        }

        #region Properties
        public int TLOAttrId
        {
            get
            {
                return this._tloAttrId;
            }
        }

        /// <summary>
        /// Exposes the online/offline index under the name AccessType.
        /// </summary>
        public eOnOfflineIdx AccessType
        {
            get
            {
                return this._enOnOffline;
            }
        }

        public Object Value
        {
            get
            {
                return this._value;
            }
        }

        public tSetValueCallBack Callback
        {
            get
            {
                return this._callback;
            }
        }
        #endregion
    }    
}
