/*
 * Lists what proxies use from a host: message sending from byte blocks, object registration, a
 * wait pool, the device driver and logging.
 */
using System;
using DeviceDriverAccess;
using TcpCommunication;

namespace DeviceDriverHost
{
    public interface IDeviceDriverHost
    {
        void SendMessage(params byte[][] dataBlocks);
        void AddRemoteObject(int remoteObjectId, object remoteObject);
        int AddLocalObject(Object localObject);
        TcpCommunication.WaitPool Waiter { get; }
        IDeviceDriver DeviceDriver { get; }
        void Log(string text);
    }
}
