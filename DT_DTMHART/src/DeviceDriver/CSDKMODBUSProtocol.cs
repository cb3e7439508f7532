using System;
using SDKTYPELIBLib;

namespace DeviceDriver
{
    /// <summary>
    /// This is a simple class that provides access to _all_ parameters
    /// that may be set on a 'MODBUS' object.
    /// </summary>
    public class CSDKMODBUSProtocol : ISDKMODBUSProtocol
    {
        /// <summary>
        /// This constant is not referenced anywhere in this class.
        /// </summary>
        private const int _Rev7TelralorCommand0DummyResponseLength = 22;

        #region ISDKMODBUSProtocol implementation
        #region Properties
        private enumSDKModBusCommandType _commandType;
        public enumSDKModBusCommandType get_CommandType()
        {
            return _commandType;
        }
        public void set_CommandType(enumSDKModBusCommandType __unnamed000)
        {
            _commandType = __unnamed000;
        }
        private object _errorCode;
        public object get_ErrorCode()
        {
            System.Object result = _errorCode;
            return result;
        }
        public void set_ErrorCode(System.Object __unnamed000)
        {
            _errorCode = __unnamed000;
        }
        private enumSDKModBusFunctionCode _functionCode;
        public enumSDKModBusFunctionCode get_FunctionCode()
        {
            return _functionCode;
        }
        public void set_FunctionCode(enumSDKModBusFunctionCode __unnamed000)
        {
            _functionCode = __unnamed000;
        }
        private sbyte _meiType;
        public sbyte get_MEIType()
        {
            return _meiType;
        }
        public void set_MEIType(sbyte __unnamed000)
        {
            _meiType = __unnamed000;
        }
        private ushort _registerQuantity;
        public int get_RegisterQuantity()
        {
            int result = _registerQuantity;
            return result;
        }
        public void set_RegisterQuantity(int __unnamed000)
        {
            // The value is narrowed to ushort, so values outside 0 to 65535 wrap around; for
            // example, 65536 is stored as 0.
            _registerQuantity = (ushort)__unnamed000;
        }
        private ushort _registerStart;
        public int get_RegisterStart()
        {
            return _registerStart;
        }
        public void set_RegisterStart(int __unnamed000)
        {
            // The register start is narrowed the same way as the quantity.
            _registerStart = (ushort)__unnamed000;
        }
        private byte[] _replyData;
        public System.Object get_ReplyData()
        {
            System.Object result = _replyData;
            return result;
        }
        public void set_ReplyData(System.Object __unnamed000)
        {
            // If the value is not a byte array, the field becomes null and GetReplyDataLength then
            // reports 0.
            _replyData = __unnamed000 as byte[];
        }
        private byte[] _requestData;
        public System.Object get_RequestData()
        {
            return _requestData;
        }
        public void set_RequestData(System.Object __unnamed000)
        {
            _requestData = __unnamed000 as byte[];
        }
        private int _status;
        public int get_Status()
        {
            return _status;
        }
        public void set_Status(int __unnamed000)
        {
            _status = __unnamed000;
        }
        private int _subFunction;
        public int get_SubFunction()
        {
            int result = _subFunction;

            return result;
        }
        public void set_SubFunction(int __unnamed000)
        {
            _subFunction = __unnamed000;
        }
        #endregion

        public int GetReplyDataLength()
        {
            int result = 0;
            if (null != this._replyData)
            {
                result = _replyData.Length;
            }
            return result;
        }
        #endregion
    }
}
