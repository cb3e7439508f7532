/*
 * Adds protocol fields to the async-status snapshot: command, request data, error code, reply data
 * and device status. It also writes and reads them through BaseConverter in one fixed positional
 * order. Assigning Status through the enum property reports to the host only once the status is no
 * longer data-to-send or in-progress. That report carries the current reply, error code and device
 * status, so those should be set before Status. The int Status of ISDKHProtocol only stores the
 * value.
 */
using System;
using SDKTYPELIBLib;
namespace TcpCommunication.SDK
{
  [Serializable]
  public class SdkHProtocol : SdkAsyncStatus, ISDKHProtocol
  {
    private int _command;
    private object _requestData;
    private object _errorCode;
    private object _replyData;
    private int _deviceStatus;
    public readonly int TelralorProtocolObjectId;

    /// <summary>
    /// The base constructor reads asyncSrc, so it must not be null. _status is then overwritten
    /// with src.Status, so the protocol's status wins over the one in asyncSrc.
    /// </summary>
    public SdkHProtocol(ISDKHProtocol src, int telralorProtocolObjectId, ISDKAsyncStatus asyncSrc, int asyncStatusObjectId)
      : base(asyncSrc, asyncStatusObjectId)
    {
      _command = src.Command;
      _requestData = src.RequestData;
      _errorCode = src.ErrorCode;
      _replyData = src.ReplyData;
      _deviceStatus = src.DeviceStatus;
      _status = src.Status;
      TelralorProtocolObjectId = telralorProtocolObjectId;
    }

    /// <summary>
    /// Used by DeserializeTelralorProtocol. The base copy constructor takes the async status's id
    /// and values, including its status, but no sender.
    /// </summary>
    public SdkHProtocol(int telralorProtocolObjectId, int command, object requestData, object errorCode, object replyData,
                        int deviceStatus, SdkAsyncStatus asyncStatus)
      : base(asyncStatus)
    {
      TelralorProtocolObjectId = telralorProtocolObjectId;
      _command = command;
      _requestData = requestData;
      _errorCode = errorCode;
      _replyData = replyData;
      _deviceStatus = deviceStatus;
    }

    /// <summary>
    /// Returns null only when src is null; asyncSrc still has to be non-null.
    /// </summary>
    public static SdkHProtocol GetSdkHProtocol(ISDKHProtocol src, int telralorProtocolObjectId, ISDKAsyncStatus asyncSrc,
                                               int asyncStatusObjectId)
    {
      SdkHProtocol hProtocol = null;
      if (src != null)
      {
        hProtocol = new SdkHProtocol(src, telralorProtocolObjectId, asyncSrc, asyncStatusObjectId);
      }
      return hProtocol;
    }

    /// <summary>
    /// Field order here must match DeserializeTelralorProtocol exactly, since reading is purely
    /// positional.
    /// </summary>
    public byte[] SerializeTelralorProtocol()
    {
      // The async-status block, with its object id, is written last because
      // DeserializeTelralorProtocol reads it last.
      return BaseConverter.MergeByteArrays(
        BaseConverter.SerializeInt32(TelralorProtocolObjectId),
        BaseConverter.SerializeInt32(_command),
        BaseConverter.SerializeObject(_requestData),
        BaseConverter.SerializeObject(_errorCode),
        BaseConverter.SerializeObject(_replyData),
        BaseConverter.SerializeInt32(_deviceStatus),
        BaseConverter.SerializeSDKAsyncStatus(this, AsyncStatusObjectId));
    }

    /// <summary>
    /// Each read advances position. On return, position points just past the async-status block, so
    /// the caller can go on reading the same buffer.
    /// </summary>
    public static SdkHProtocol DeserializeTelralorProtocol(
      byte[] raw, ref int position)
    {
      // C# evaluates arguments left to right, so the reads follow the order in which the fields
      // were written.
      SdkHProtocol hp = new SdkHProtocol(
        //int telralorProtocolObjectId
        BaseConverter.DeserializeInt32(raw, ref position),
        //int command,
        BaseConverter.DeserializeInt32(raw, ref position),
        //object requestData,
        BaseConverter.DeserializeObject(raw, ref position),
        //object errorCode,
        BaseConverter.DeserializeObject(raw, ref position),
        //object replyData,
        BaseConverter.DeserializeObject(raw, ref position),
        //int deviceStatus,
        BaseConverter.DeserializeInt32(raw, ref position),
        //asyncStatus
        BaseConverter.DeserializeSDKAsyncStatus(raw, ref position)
        );
      return hp;
    }

    /// <summary>
    /// This does not call the base setter, so no ISDKAsyncStatusSetStatus message goes out. For
    /// example, setting eSDKAS_InProgress only stores the value. Any other status, with a sender
    /// present, sends the object id, device status, error code, status, reply data and async-status
    /// id, in that order.
    /// </summary>
    public override enumSDKAsyncStatus Status
    {
      get { return (enumSDKAsyncStatus)_status; }
      set
      {
        _status = (int)value;
        if (_status != (int)enumSDKAsyncStatus.SDK_ASYNC_STATUS_DATA_TO_SEND &&
            _status != (int)enumSDKAsyncStatus.eSDKAS_InProgress
            && _sendMessage != null)
        {
          //SDKAsyncStatus has been changed in device.
          _sendMessage.SendMessageToHost(BaseConverter.SerializeMessageType(TcpMessageType.ISDKHProtocolStatus),
                                         BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
                                         BaseConverter.SerializeInt32(TelralorProtocolObjectId),
                                         BaseConverter.SerializeInt32(_deviceStatus),
                                         BaseConverter.SerializeObject(_errorCode),
                                         BaseConverter.SerializeInt32(_status),
                                         BaseConverter.SerializeObject(_replyData),
                                         BaseConverter.SerializeInt32(_asyncStatusObjectId));
        }
      }
    }

    /// <summary>
    /// Read-only access to the inherited id, used when serializing.
    /// </summary>
    public int AsyncStatusObjectId
    {
      get { return _asyncStatusObjectId; }
    }

    #region ISDKHProtocol Members

    public int Command
    {
      get { return _command; }
      set { _command = value; }
    }

    public object RequestData
    {
      get { return _requestData; }
      set { _requestData = value; }
    }

    public object ErrorCode
    {
      get { return _errorCode; }
      set { _errorCode = value; }
    }

    public object ReplyData
    {
      get { return _replyData; }
      set { _replyData = value; }
    }

    public int DeviceStatus
    {
      get { return _deviceStatus; }
      set { _deviceStatus = value; }
    }

    /// <summary>
    /// Explicit ISDKHProtocol member that takes a raw int and writes _status directly. It never
    /// sends a message, unlike the public Status property.
    /// </summary>
    int ISDKHProtocol.Status
    {
      get { return _status; }
      set { _status = value; }
    }

    #endregion
  }
}
