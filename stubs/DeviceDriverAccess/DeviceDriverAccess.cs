// Stand-in for the driver-access interfaces of the DeviceDriverAccess type library, which is not
// part of the repo. Written from the implementers (the proxy's and the real driver's CDeviceDriver,
// TcpCommunication's DeviceType) and the callers (the DTM, the host); only the members they use or
// both drivers implement.
using System;
using System.Collections;
using Types;

namespace DeviceDriverAccess
{
    /// <summary>
    /// A device driver: the proxy and the real driver implement it; the host
    /// casts it to each of the interfaces below.
    /// </summary>
    public interface IDeviceDriver : ISimpleObserve, IControlManagement, IDriverManagement,
        ICommunicationCallback, IDebugger, IDeviceType, IAttributeIDTable
    {
    }

    /// <summary>
    /// Observation of attribute values; an attribute id is the TLO id shifted left by 16 plus the
    /// attribute index.
    /// </summary>
    public interface ISimpleObserve
    {
        IAttributeValueBase StartObserve(int attr, eOnOfflineIdx enOnOffline, tObserverCallBack observer,
            out tAttributeFlags enAttrflags, out tParamFlags enParamflags);

        IAttributeValueBase TriggerObserve(int attr, eOnOfflineIdx onOffline,
            out tAttributeFlags enAttrflags, out tParamFlags enParamflags);

        IAttributeValueBase TriggerObserve(int attr, eOnOfflineIdx onOffline, tObserverCallBack observer,
            out tAttributeFlags enAttrflags, out tParamFlags enParamflags);

        void StopObserve(int attr, eOnOfflineIdx onOffline, tObserverCallBack observer);
    }

    /// <summary>
    /// Menu item actions: method execution, scope enter and exit, writing a value.
    /// </summary>
    public interface IControlManagement
    {
        void MethodMenuItemExecute(int item, eOnOfflineIdx idx, tMethodExecCallBack callback);

        void AnyMenuItemEnterScope(int item, eOnOfflineIdx idx, tChangeScopeCallback callback);

        void AnyMenuItemExitScope(int item, eOnOfflineIdx idx, tChangeScopeCallback callback);

        void ValueMenuItemSetValue(int item, eOnOfflineIdx idx, object value, tSetValueCallBack callback);
    }

    /// <summary>
    /// Driver life cycle, persistency and upload or download.
    /// </summary>
    public interface IDriverManagement
    {
        void StartDeviceDriver();

        void CancelUpDownload();

        bool ReadPersistency(object Data);

        bool PerformUploadFromDevice();

        void StopDeviceDriver();

        bool PerformDownloadToDevice();

        void StopTransactionCreation();

        object CreatePersistency();
    }

    /// <summary>
    /// End of a communication transaction.
    /// </summary>
    public interface ICommunicationCallback
    {
        void TransactionEnd(object s);
    }

    /// <summary>
    /// Method debugger hooks.
    /// </summary>
    public interface IDebugger
    {
        void SingleStep();

        void BreakPoint();

        void Modify();

        void Query();

        void Continue();
    }

    /// <summary>
    /// Description of one device type.
    /// </summary>
    public interface IDeviceType
    {
        uint ManufacturerId { get; }

        string ClassificationName { get; }

        string SubDeviceType { get; }

        string DeviceTypeVersion { get; }

        string VendorName { get; }

        string Information { get; }

        string DeviceName { get; }

        int ClassificationId { get; }

        uint DeviceTypeId { get; }

        uint DDRevisionId { get; }

        DateTime CompileDate { get; }

        uint DeviceRevisionId { get; }
    }

    /// <summary>
    /// Lookup of TLOs (technology specific objects) by id and name.
    /// </summary>
    public interface IAttributeIDTable
    {
        eTLOKind GetTLOKind(short TLO);

        short GetTLOId(string TLOName);

        string GetTLOName(short TLO);

        IEnumerator GetTLOEnumerator();

        int GetTLOAttributeId(short TLO, short Attribute);
    }
}
