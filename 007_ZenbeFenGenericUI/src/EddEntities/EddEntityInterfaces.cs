using System;

using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.EddEntities
{
    /// <summary>An item of the device description (variable, menu, method, …) seen by the user interface.</summary>
    public interface IEddEntity : IDisposable
    {
        string EntityName { get; }
        IEddEntityRef EntityRef { get; }
        EddEntityType EntityType { get; }
        IEddEntity ParentEntity { get; }
        IEddEntity FilterParent(params Type[] types);
        EddAccessType GetAccessType();
        IDtmBridge GetDtmBridge();
        bool IsDisposed { get; }
    }

    public interface IEddMenu : IEddEntity
    {
        string Label { get; }
        string Style { get; }
        EddAccessType Access { get; }
    }

    public interface IEddVariable : IEddEntity
    {
    }

    public interface IEddMethod : IEddEntity
    {
    }
}
