/*
 * Marks a string value as ASCII through IParamValueStringAscii; both constructors hand off to
 * CParamValueString, which holds the text and supplies every accessor.
 */
using System;
using Types;
using DeviceDriverAccess;
using SDKTYPELIBLib;
#region Use namepsaces












#endregion
namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CParamValueStringAscii :
        CParamValueString,
        IParamValueStringAscii
    {
        public CParamValueStringAscii(IParamValueStringAscii value)
            : base(value)
        {
        }

        public CParamValueStringAscii(String value)
            : base(value)
        {
        }
    }
}
