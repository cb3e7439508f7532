/*
 * Declares the entities of the device description as the user interface sees them: each has a
 * name, reference, type and parent, finds an ancestor by type, and gives its access type and
 * bridge. IEddVariable adds nothing of its own; it joins IEditableObject with every
 * observed-property interface, so one object serves all attribute bindings of a parameter and its
 * edit sessions. Methods, edit displays and charts only mark their kind.
 */
using System;
using System.ComponentModel;

using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;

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
        /// <summary>
        /// Entities are IDisposable, and IsDisposed lets a holder check before use.
        /// </summary>
        bool IsDisposed { get; }
    }

    public interface IEddMenu : IEddEntity
    {
        string Label { get; }
        string Style { get; }
        EddAccessType Access { get; set; }
        IEddMenuItem[] MenuItems { get; }
        event EventHandler MenuItemsChanged;
    }

    /// <summary>A variable: an editable entity with all the observed properties of a parameter.</summary>
    public interface IEddVariable : IEddEntity, IEditableObject, IEddLabelProperty, IEddHelpProperty, IEddValidityProperty,
        IEddEntityStatusProperty, IEddRangesProperty, IEddEnumItemsProperty, IEddUnitProperty, IEddDisplayFormatProperty,
        IEddEditFormatProperty, IEddStyleProperty, IEddStatusHelpProperty, IEddHelpLinkProperty, IEddParameterImageProperty,
        IEddMenuQualifiersProperty, IEddNavigableEntity, IEddVariableValueProperty, IEddHandlingProperty
    {
    }

    public interface IEddMethod : IEddEntity
    {
    }

    public interface IEddEditDisplay : IEddEntity
    {
    }

    public interface IEddChart : IEddEntity
    {
    }
}
