/*
 * Keeps a serializable copy of an ISDKDDObjectID's access mode and id. Unlike the other snapshots,
 * both values stay writable after construction.
 */
using System;
using SDKTYPELIBLib;

namespace TcpCommunication.SDK
{
  [Serializable]
  public class SdkDDObjectID : ISDKDDObjectID
  {
    private enumSDKAccessType _accessMode;
    private int _id;

    public SdkDDObjectID(enumSDKAccessType access, int id)
    {
      _accessMode = access;
      _id = id;
    }

    public SdkDDObjectID(ISDKDDObjectID src)
    {
      _accessMode = src.AccessMode;
      _id = src.ID;
    }

    /// <summary>
    /// Returns null for a null source, otherwise a new copy of it.
    /// </summary>
    public static SdkDDObjectID GetSdkDDObjectID(ISDKDDObjectID src)
    {
      SdkDDObjectID objectId = null;
      if (src != null)
      {
        objectId = new SdkDDObjectID(src);
      }
      return objectId;
    }

    #region ISDKDDObjectID Members

    public enumSDKAccessType AccessMode
    {
      get { return _accessMode; }
      set { _accessMode = value; }
    }

    public int ID
    {
      get { return _id; }
      set { _id = value; }
    }

    #endregion
  }
}
