/*
 * Holds the fields of one MODBUS request and its reply behind get_/set_ accessor pairs: a caller
 * sets the command type, function code, register range and request bytes, then reads back the
 * reply bytes, status and error code. Apart from the register narrowing and byte-array casts noted
 * below, the accessors store and return values unchanged.
 */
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
        private const int _Rev7TelralorCommand0DummyResponseLength = 22;

        #region ISDKMODBUSProtocol implementation
        #region Properties
        private enumSDKModBusCommandType _commandType;
        public enumSDKModBusCommandType get_CommandType()
        {
            return _commandType;
        }
        public void set_CommandType(enumSDKModBusCommandType value)
        {
            _commandType = value;
        }
        private object _errorCode;
        public object get_ErrorCode()
        {
            return _errorCode;
        }
        public void set_ErrorCode(System.Object value)
        {
            _errorCode = value;
        }
        private enumSDKModBusFunctionCode _functionCode;
        public enumSDKModBusFunctionCode get_FunctionCode()
        {
            return _functionCode;
        }
        public void set_FunctionCode(enumSDKModBusFunctionCode value)
        {
            _functionCode = value;
        }
        private sbyte _meiType;
        public sbyte get_MEIType()
        {
            return _meiType;
        }
        public void set_MEIType(sbyte value)
        {
            _meiType = value;
        }
        /// <summary>
        /// Stored as ushort while the accessors take and return int, so the setter truncates
        /// out-of-range input; in an unchecked context 70000 is stored as 4464 (70000 - 65536) and
        /// -1 as 65535, and the getter returns those values.
        /// </summary>
        private ushort _registerQuantity;
        public int get_RegisterQuantity()
        {
            return _registerQuantity;
        }
        public void set_RegisterQuantity(int value)
        {
            _registerQuantity = (ushort)value;
        }
        /// <summary>
        /// Narrowed to ushort by the same cast as the register quantity, so a start above 65535
        /// wraps.
        /// </summary>
        private ushort _registerStart;
        public int get_RegisterStart()
        {
            return _registerStart;
        }
        public void set_RegisterStart(int value)
        {
            _registerStart = (ushort)value;
        }
        private byte[] _replyData;
        public System.Object get_ReplyData()
        {
            return _replyData;
        }
        /// <summary>
        /// The "as" cast stores null for any value that is not a byte array, and GetReplyDataLength
        /// then reports 0.
        /// </summary>
        public void set_ReplyData(System.Object value)
        {
            _replyData = value as byte[];
        }
        private byte[] _requestData;
        public System.Object get_RequestData()
        {
            return _requestData;
        }
        /// <summary>
        /// As with the reply, a non-byte-array value stores null.
        /// </summary>
        public void set_RequestData(System.Object value)
        {
            _requestData = value as byte[];
        }
        private int _status;
        public int get_Status()
        {
            return _status;
        }
        public void set_Status(int value)
        {
            _status = value;
        }
        private int _subFunction;
        public int get_SubFunction()
        {
            int result = _subFunction;

            return result;
        }
        public void set_SubFunction(int value)
        {
            _subFunction = value;
        }
        #endregion

        /// <summary>
        /// Returns 0 both when no reply was set and when the reply is empty, so a length of 0
        /// cannot tell those cases apart.
        /// </summary>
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
