/*
 * Keeps a serializable copy of an ISDKAsyncStatus, tagged with an integer object id. The values
 * are read from the source once, at construction. After SetMessageInterface has supplied a sender,
 * each Status assignment is stored and also pushed to the host, tagged with that id.
 */
using System;
using SDKTYPELIBLib;

namespace TcpCommunication.SDK
{
  [Serializable]
  public class SdkAsyncStatus : ISDKAsyncStatus
  {
    /// <summary>
    /// This field is not serialized. A deserialized instance therefore has no sender until
    /// SetMessageInterface is called again, and until then Status changes stay local.
    /// </summary>
    [NonSerialized]
    protected ISendMessage _sendMessage;
    /// <summary>
    /// Identifies this status object to the host. It goes out as the reply id when Status changes,
    /// and SdkHProtocol writes it into its serialized form.
    /// </summary>
    protected int _asyncStatusObjectId;
    private object _workerData;
    private object _result;
    private object _ownerData;
    private string _errorInformation;
    /// <summary>
    /// Stored as a raw int so that subclasses can assign it directly. Status casts it back to
    /// enumSDKAsyncStatus.
    /// </summary>
    protected int _status;

    /// <summary>
    /// Takes a snapshot of src, so later changes to src are not seen. src must not be null;
    /// GetSdkAsyncStatus does that check.
    /// </summary>
    public SdkAsyncStatus(ISDKAsyncStatus src, int asyncStatusObjectId)
    {
      _workerData = src.WorkerData;
      _result = src.Result;
      _ownerData = src.OwnerData;
      _errorInformation = src.ErrorInformation;
      _status = (int)src.Status;
      _asyncStatusObjectId = asyncStatusObjectId;
    }

    /// <summary>
    /// Copies values and id but not _sendMessage. The copy sends nothing until SetMessageInterface
    /// is called on it.
    /// </summary>
    public SdkAsyncStatus(SdkAsyncStatus src)
    {
      _asyncStatusObjectId = src._asyncStatusObjectId;
      _workerData = src.WorkerData;
      _result = src.Result;
      _ownerData = src.OwnerData;
      _errorInformation = src.ErrorInformation;
      _status = (int)src.Status;
    }

    public SdkAsyncStatus(int asyncStatusObjectId, object workerData, object result, object ownerData,
                          string errorInformation, int status)
    {
      _asyncStatusObjectId = asyncStatusObjectId;
      _workerData = workerData;
      _result = result;
      _ownerData = ownerData;
      _errorInformation = errorInformation;
      _status = status;
    }

    /// <summary>
    /// Returns null for a null source instead of letting the constructor throw.
    /// </summary>
    public static SdkAsyncStatus GetSdkAsyncStatus(ISDKAsyncStatus src, int asyncStatusObjectId)
    {
      SdkAsyncStatus asyncStatus = null;
      if (src != null)
      {
        asyncStatus = new SdkAsyncStatus(src, asyncStatusObjectId);
      }
      return asyncStatus;
    }

    public void SetMessageInterface(ISendMessage sendMessage)
    {
      _sendMessage = sendMessage;
    }

    #region ISDKAsyncStatus Members

    public object WorkerData
    {
      get { return _workerData; }
      set
      {
      }
    }

    public object Result
    {
      get { return _result; }
      set
      {
      }
    }

    public object OwnerData
    {
      get { return _ownerData; }
      set
      {
      }
    }

    public string ErrorInformation
    {
      get { return _errorInformation; }
      set
      {
      }
    }

    public virtual enumSDKAsyncStatus Status
    {
      get { return (enumSDKAsyncStatus)_status; }
      set
      {
        _status = (int)value;
        //SDKAsyncStatus has been changed in device.
        if (_sendMessage != null)
        {
          // The status is cast to Byte, so only the low 8 bits of the enum value reach the host.
          _sendMessage.SendMessageToHost(
            BaseConverter.SerializeMessageType(TcpMessageType.ISDKAsyncStatusSetStatus),
            BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
            BaseConverter.SerializeReplyId(_asyncStatusObjectId),
            BaseConverter.SerializeUInt8((Byte)value));
        }
      }
    }

    #endregion
  }
}
