/*
 * A job that carries no data; only its type marks the request.
 */
using Types;

namespace DeviceDriver
{
    public class SDKJobInvalidateAllVariables : CSDKJobBase
    {
        public SDKJobInvalidateAllVariables()
        {
        }
    }
}
