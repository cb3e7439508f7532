/*
 * IEddVariable, in ZenbeFen.Frameworks.GenericUI.EddEntities, inherits every one of these
 * interfaces. Code that handles a single attribute can therefore take just its interface, for
 * example IEddUnitProperty to show the unit and listen to UnitChanged. Menu qualifiers have no
 * observer, and IEddNavigableEntity holds no attribute, only Enter and Leave.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.EddEntities.Properties
{
    // One interface per observed property of an EDD entity: its value, its *Changed event and its
    // observer.

    public interface IEddLabelProperty
    {
        string Label { get; set; }
        event EventHandler LabelChanged;
        IEddLabelObserver LabelObserver { get; set; }
        /// <summary>
        /// Not an observed value: a flag without a Changed event or observer, like the two Ensure
        /// flags on the format interfaces below.
        /// </summary>
        bool EnsureLabelEndsWithColon { get; set; }
    }

    public interface IEddHelpProperty
    {
        string Help { get; set; }
        event EventHandler HelpChanged;
        IEddHelpObserver HelpObserver { get; set; }
    }

    public interface IEddValidityProperty
    {
        /// <summary>
        /// A bool, so validity is only on or off; IEddValidityObserver delivers the same type.
        /// </summary>
        bool Validity { get; set; }
        event EventHandler ValidityChanged;
        IEddValidityObserver ValidityObserver { get; set; }
    }

    public interface IEddEntityStatusProperty
    {
        /// <summary>
        /// IEddStatusObserver also carries an error text and number; this interface passes on only
        /// the status.
        /// </summary>
        EddEntityStatus EntityStatus { get; set; }
        event EventHandler EntityStatusChanged;
        IEddStatusObserver EntityStatusObserver { get; set; }
    }

    public interface IEddRangesProperty
    {
        /// <summary>
        /// An array: a variable can have several intervals, each with its own IsValueInRange check.
        /// </summary>
        IEddRangeInterval[] Ranges { get; set; }
        event EventHandler RangesChanged;
        IEddRangesObserver RangesObserver { get; set; }
    }

    public interface IEddEnumItemsProperty
    {
        IEddEnumItem[] EnumItems { get; set; }
        event EventHandler EnumItemsChanged;
        IEddEnumItemsObserver EnumItemsObserver { get; set; }
    }

    public interface IEddUnitProperty
    {
        string Unit { get; set; }
        event EventHandler UnitChanged;
        IEddUnitObserver UnitObserver { get; set; }
    }

    public interface IEddDisplayFormatProperty
    {
        string DisplayFormat { get; set; }
        event EventHandler DisplayFormatChanged;
        IEddDisplayFormatObserver DisplayFormatObserver { get; set; }
        bool EnsureDisplayFormatStartsWithPercent { get; set; }
    }

    public interface IEddEditFormatProperty
    {
        string EditFormat { get; set; }
        event EventHandler EditFormatChanged;
        IEddEditFormatObserver EditFormatObserver { get; set; }
        bool EnsureEditFormatStartsWithPercent { get; set; }
    }

    public interface IEddStyleProperty
    {
        string Style { get; set; }
        event EventHandler StyleChanged;
        IEddStyleObserver StyleObserver { get; set; }
    }

    public interface IEddStatusHelpProperty
    {
        string StatusHelp { get; set; }
        event EventHandler StatusHelpChanged;
        IEddStatusHelpObserver StatusHelpObserver { get; set; }
    }

    public interface IEddHelpLinkProperty
    {
        string HelpLink { get; set; }
        event EventHandler HelpLinkChanged;
        IEddHelpLinkObserver HelpLinkObserver { get; set; }
    }

    public interface IEddParameterImageProperty
    {
        /// <summary>
        /// An Image, not a path or link; its observer likewise delivers an Image.
        /// </summary>
        Image ParameterImage { get; set; }
        event EventHandler ParameterImageChanged;
        IEddParameterImageObserver ParameterImageObserver { get; set; }
    }

    public interface IEddHandlingProperty
    {
        EddHandlingFlags Handling { get; set; }
        event EventHandler HandlingChanged;
        IEddHandlingObserver HandlingObserver { get; set; }
    }

    public interface IEddVariableValueProperty
    {
        /// <summary>
        /// The only property interface with a method, PerformVariableValueChanged, and with a
        /// second event, VariableValueTypeCodeChanged, which has no property or observer here.
        /// </summary>
        IEddVariableValue VariableValue { get; set; }
        event EventHandler VariableValueChanged;
        IEddVariableValueObserver VariableValueObserver { get; set; }
        void PerformVariableValueChanged();
        event EventHandler VariableValueTypeCodeChanged;
    }

    public interface IEddMenuQualifiersProperty
    {
        /// <summary>
        /// Unlike every other attribute here, this one has no observer member; IEddEntityMenuItem
        /// exposes a read-only MenuQualifiers of the same type.
        /// </summary>
        EddMenuItemQualifiers MenuQualifiers { get; set; }
        event EventHandler MenuQualifiersChanged;
    }

    /// <summary>An entity that the user can enter and leave.</summary>
    public interface IEddNavigableEntity
    {
        void Enter();
        void Leave();
    }
}
