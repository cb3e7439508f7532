/*
 * Keeps an unchanging, serializable snapshot of an ISDKDDInformation. It holds the device and
 * manufacturer ids, the device version, the language identifier, the DDL version string, the data
 * path and the compilation time. Values come either from explicit arguments or from a source
 * object, and they are read from that source only once. The properties only return the stored
 * fields.
 */
using System;
using SDKTYPELIBLib;

namespace TcpCommunication.SDK
{
  [Serializable]
  public class SdkDDInformation : ISDKDDInformation
  {
    /// <summary>
    /// All fields are readonly and set only in a constructor, so an instance never changes after it
    /// is created.
    /// </summary>
    private readonly int _deviceID;
    private readonly string _LanguageIdentifier;
    private readonly string _ddlVersion;
    private readonly string _dataPath;
    private readonly string _compilationTime;
    private readonly int _manufacturerID;
    private readonly int _deviceVersion;

    public SdkDDInformation(int deviceID, string languageIdentifier, string ddlVersion, string dataPath,
                            string compilationTime, int manufacturerID, int deviceVersion)
    {
      _deviceID = deviceID;
      _LanguageIdentifier = languageIdentifier;
      _ddlVersion = ddlVersion;
      _dataPath = dataPath;
      _compilationTime = compilationTime;
      _manufacturerID = manufacturerID;
      _deviceVersion = deviceVersion;
    }

    /// <summary>
    /// Reads each property of src once. A null src throws here; use GetSdkDDInformation to get null
    /// back instead.
    /// </summary>
    public SdkDDInformation(ISDKDDInformation src)
    {
      _deviceID = src.DeviceID;
      _LanguageIdentifier = src.LanguageIdentifier;
      _ddlVersion = src.DDLVersion;
      _dataPath = src.DataPath;
      _compilationTime = src.CompilationTime;
      _manufacturerID = src.ManufacturerID;
      _deviceVersion = src.DeviceVersion;
    }

    /// <summary>
    /// Returns null when src is null, otherwise a new snapshot of it.
    /// </summary>
    public static SdkDDInformation GetSdkDDInformation(ISDKDDInformation src)
    {
      SdkDDInformation ddInfo = null;
      if (src != null)
      {
        ddInfo = new SdkDDInformation(src);
      }
      return ddInfo;
    }

    #region ISDKDDInformation Members

    public int DeviceID
    {
      get { return _deviceID; }
    }

    public string LanguageIdentifier
    {
      get { return _LanguageIdentifier; }
    }

    public string DDLVersion
    {
      get { return _ddlVersion; }
    }

    public string DataPath
    {
      get { return _dataPath; }
    }

    public string CompilationTime
    {
      get { return _compilationTime; }
    }

    public int ManufacturerID
    {
      get { return _manufacturerID; }
    }

    public int DeviceVersion
    {
      get { return _deviceVersion; }
    }

    #endregion
  }
}
