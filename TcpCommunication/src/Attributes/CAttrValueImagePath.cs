/*
 * Keeps an image path as an ASCII string value; both constructors pass their argument to
 * CParamValueStringAscii, so storage and every accessor come from that class and from
 * CParamValueString.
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
    public class CAttrValueImagePath : 
                CParamValueStringAscii,
                 IAttrValueImagePath
    {
        public CAttrValueImagePath(IAttrValueImagePath value)
            : 
            base(value)
        {
        }

        public CAttrValueImagePath(String value)
            :
            base(value)
        {
        }
    }
}
