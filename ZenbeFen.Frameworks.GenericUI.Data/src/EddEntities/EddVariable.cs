/*
 * Makes one variable of the device description usable through a single object by delegating every
 * attribute to its own observed property object. The constructor builds fifteen property objects,
 * all owned by this variable. Each public value, change event and observer accessor forwards to
 * the matching object. OnInitialize and OnDeinitialize walk the same list in the same order, so
 * every property is paired up and torn down. Value writes go through EddVariableValueProperty,
 * which either stores locally or issues a device write command. Entering, leaving and the edit
 * cycle are left to derived classes.
 */
using System;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>
    /// A variable of the device description: each of its properties follows the observer that the
    /// bridge's observer manager gives for this variable once it is initialized. Editing
    /// (BeginEdit, EndEdit, CancelEdit) is the logic layer's EddVariable.
    /// </summary>
    public abstract class EddVariableBase : EddMenuItemEntity, IEddVariable
    {
        /// <summary>
        /// Every property object gets this variable as owner and is created before any
        /// initialization. Each is readonly, so the set of properties is fixed for the variable's
        /// lifetime.
        /// </summary>
        protected EddVariableBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
            _LabelProperty = new EddLabelProperty(this);
            _HelpProperty = new EddHelpProperty(this);
            _ValidityProperty = new EddValidityProperty(this);
            _EntityStatusProperty = new EddEntityStatusProperty(this);
            _RangesProperty = new EddRangesProperty(this);
            _EnumItemsProperty = new EddEnumItemsProperty(this);
            _UnitProperty = new EddUnitProperty(this);
            _DisplayFormatProperty = new EddDisplayFormatProperty(this);
            _EditFormatProperty = new EddEditFormatProperty(this);
            _StyleProperty = new EddStyleProperty(this);
            _StatusHelpProperty = new EddStatusHelpProperty(this);
            _HelpLinkProperty = new EddHelpLinkProperty(this);
            _ParameterImageProperty = new EddParameterImageProperty(this);
            _HandlingProperty = new EddHandlingProperty(this);
            _VariableValueProperty = new EddVariableValueProperty(this);
        }

        /// <summary>Converts between the device's and the displayed value; null when none.</summary>
        public IEntityCalculationCallback EntityCalculationCallback { get; set; }

        /// <summary>
        /// The setter goes to the stored label. While a label observer is attached, LabelChanged
        /// still fires but Label keeps returning the observer's text.
        /// </summary>
        public string Label { get { return _LabelProperty.Label; } set { _LabelProperty.Label = value; } }
        public event EventHandler LabelChanged { add { _LabelProperty.LabelChanged += value; } remove { _LabelProperty.LabelChanged -= value; } }
        /// <summary>
        /// Casts the label property's current observer; null until one is attached.
        /// </summary>
        public IEddLabelObserver LabelObserver { get { return _LabelProperty.LabelObserver; } set { _LabelProperty.LabelObserver = value; } }

        /// <summary>
        /// Stored on the label property; the accessor only forwards the flag.
        /// </summary>
        public bool EnsureLabelEndsWithColon { get { return _LabelProperty.EnsureLabelEndsWithColon; } set { _LabelProperty.EnsureLabelEndsWithColon = value; } }

        public string Help { get { return _HelpProperty.Help; } set { _HelpProperty.Help = value; } }
        public event EventHandler HelpChanged { add { _HelpProperty.HelpChanged += value; } remove { _HelpProperty.HelpChanged -= value; } }
        public IEddHelpObserver HelpObserver { get { return _HelpProperty.HelpObserver; } set { _HelpProperty.HelpObserver = value; } }

        /// <summary>
        /// Reads false without an observer until assigned, as EddValidityProperty starts invalid.
        /// </summary>
        public bool Validity { get { return _ValidityProperty.Validity; } set { _ValidityProperty.Validity = value; } }
        public event EventHandler ValidityChanged { add { _ValidityProperty.ValidityChanged += value; } remove { _ValidityProperty.ValidityChanged -= value; } }
        public IEddValidityObserver ValidityObserver { get { return _ValidityProperty.ValidityObserver; } set { _ValidityProperty.ValidityObserver = value; } }

        public EddEntityStatus EntityStatus { get { return _EntityStatusProperty.EntityStatus; } set { _EntityStatusProperty.EntityStatus = value; } }
        public event EventHandler EntityStatusChanged { add { _EntityStatusProperty.EntityStatusChanged += value; } remove { _EntityStatusProperty.EntityStatusChanged -= value; } }
        public IEddStatusObserver EntityStatusObserver { get { return _EntityStatusProperty.EntityStatusObserver; } set { _EntityStatusProperty.EntityStatusObserver = value; } }

        /// <summary>
        /// Forwards the array unchanged, so editing the returned array in place does not raise
        /// RangesChanged.
        /// </summary>
        public IEddRangeInterval[] Ranges { get { return _RangesProperty.Ranges; } set { _RangesProperty.Ranges = value; } }
        public event EventHandler RangesChanged { add { _RangesProperty.RangesChanged += value; } remove { _RangesProperty.RangesChanged -= value; } }
        public IEddRangesObserver RangesObserver { get { return _RangesProperty.RangesObserver; } set { _RangesProperty.RangesObserver = value; } }

        /// <summary>
        /// Same by-reference rule as Ranges: only a new array assignment raises EnumItemsChanged.
        /// </summary>
        public IEddEnumItem[] EnumItems { get { return _EnumItemsProperty.EnumItems; } set { _EnumItemsProperty.EnumItems = value; } }
        public event EventHandler EnumItemsChanged { add { _EnumItemsProperty.EnumItemsChanged += value; } remove { _EnumItemsProperty.EnumItemsChanged -= value; } }
        public IEddEnumItemsObserver EnumItemsObserver { get { return _EnumItemsProperty.EnumItemsObserver; } set { _EnumItemsProperty.EnumItemsObserver = value; } }

        public string Unit { get { return _UnitProperty.Unit; } set { _UnitProperty.Unit = value; } }
        public event EventHandler UnitChanged { add { _UnitProperty.UnitChanged += value; } remove { _UnitProperty.UnitChanged -= value; } }
        public IEddUnitObserver UnitObserver { get { return _UnitProperty.UnitObserver; } set { _UnitProperty.UnitObserver = value; } }

        public string DisplayFormat { get { return _DisplayFormatProperty.DisplayFormat; } set { _DisplayFormatProperty.DisplayFormat = value; } }
        public event EventHandler DisplayFormatChanged { add { _DisplayFormatProperty.DisplayFormatChanged += value; } remove { _DisplayFormatProperty.DisplayFormatChanged -= value; } }
        public IEddDisplayFormatObserver DisplayFormatObserver { get { return _DisplayFormatProperty.DisplayFormatObserver; } set { _DisplayFormatProperty.DisplayFormatObserver = value; } }

        public bool EnsureDisplayFormatStartsWithPercent { get { return _DisplayFormatProperty.EnsureDisplayFormatStartsWithPercent; } set { _DisplayFormatProperty.EnsureDisplayFormatStartsWithPercent = value; } }

        public string EditFormat { get { return _EditFormatProperty.EditFormat; } set { _EditFormatProperty.EditFormat = value; } }
        public event EventHandler EditFormatChanged { add { _EditFormatProperty.EditFormatChanged += value; } remove { _EditFormatProperty.EditFormatChanged -= value; } }
        public IEddEditFormatObserver EditFormatObserver { get { return _EditFormatProperty.EditFormatObserver; } set { _EditFormatProperty.EditFormatObserver = value; } }

        public bool EnsureEditFormatStartsWithPercent { get { return _EditFormatProperty.EnsureEditFormatStartsWithPercent; } set { _EditFormatProperty.EnsureEditFormatStartsWithPercent = value; } }

        public string Style { get { return _StyleProperty.Style; } set { _StyleProperty.Style = value; } }
        public event EventHandler StyleChanged { add { _StyleProperty.StyleChanged += value; } remove { _StyleProperty.StyleChanged -= value; } }
        public IEddStyleObserver StyleObserver { get { return _StyleProperty.StyleObserver; } set { _StyleProperty.StyleObserver = value; } }

        public string StatusHelp { get { return _StatusHelpProperty.StatusHelp; } set { _StatusHelpProperty.StatusHelp = value; } }
        public event EventHandler StatusHelpChanged { add { _StatusHelpProperty.StatusHelpChanged += value; } remove { _StatusHelpProperty.StatusHelpChanged -= value; } }
        public IEddStatusHelpObserver StatusHelpObserver { get { return _StatusHelpProperty.StatusHelpObserver; } set { _StatusHelpProperty.StatusHelpObserver = value; } }

        public string HelpLink { get { return _HelpLinkProperty.HelpLink; } set { _HelpLinkProperty.HelpLink = value; } }
        public event EventHandler HelpLinkChanged { add { _HelpLinkProperty.HelpLinkChanged += value; } remove { _HelpLinkProperty.HelpLinkChanged -= value; } }
        public IEddHelpLinkObserver HelpLinkObserver { get { return _HelpLinkProperty.HelpLinkObserver; } set { _HelpLinkProperty.HelpLinkObserver = value; } }

        /// <summary>
        /// May be null when neither an observer nor a setter has supplied an image.
        /// </summary>
        public Image ParameterImage { get { return _ParameterImageProperty.ParameterImage; } set { _ParameterImageProperty.ParameterImage = value; } }
        public event EventHandler ParameterImageChanged { add { _ParameterImageProperty.ParameterImageChanged += value; } remove { _ParameterImageProperty.ParameterImageChanged -= value; } }
        public IEddParameterImageObserver ParameterImageObserver { get { return _ParameterImageProperty.ParameterImageObserver; } set { _ParameterImageProperty.ParameterImageObserver = value; } }

        public EddHandlingFlags Handling { get { return _HandlingProperty.Handling; } set { _HandlingProperty.Handling = value; } }
        public event EventHandler HandlingChanged { add { _HandlingProperty.HandlingChanged += value; } remove { _HandlingProperty.HandlingChanged -= value; } }
        public IEddHandlingObserver HandlingObserver { get { return _HandlingProperty.HandlingObserver; } set { _HandlingProperty.HandlingObserver = value; } }

        /// <summary>
        /// Virtual, so a derived class can change how values are read or written. Without an
        /// observer, setting stores the value and notifies at once. With one, it sends a write
        /// command to the device, and VariableValue changes only when the observer reports. A
        /// non-null value is required either way.
        /// </summary>
        public virtual IEddVariableValue VariableValue { get { return _VariableValueProperty.VariableValue; } set { _VariableValueProperty.VariableValue = value; } }
        /// <summary>
        /// Listeners also fire on PerformVariableValueChanged, even though no new value was
        /// assigned.
        /// </summary>
        public event EventHandler VariableValueChanged { add { _VariableValueProperty.VariableValueChanged += value; } remove { _VariableValueProperty.VariableValueChanged -= value; } }
        public IEddVariableValueObserver VariableValueObserver { get { return _VariableValueProperty.VariableValueObserver; } set { _VariableValueProperty.VariableValueObserver = value; } }

        /// <summary>
        /// Re-raises VariableValueChanged for the current value. It also raises
        /// VariableValueTypeCodeChanged if the type code differs from the last one recorded.
        /// </summary>
        public void PerformVariableValueChanged() { _VariableValueProperty.PerformVariableValueChanged(); }
        /// <summary>
        /// Unlike the other change events, this one is raised with the variable itself as sender.
        /// </summary>
        public event EventHandler VariableValueTypeCodeChanged { add { _VariableValueProperty.VariableValueTypeCodeChanged += value; } remove { _VariableValueProperty.VariableValueTypeCodeChanged -= value; } }

        /// <summary>
        /// No-op hooks that derived classes may override; nothing here calls them.
        /// </summary>
        public virtual void Enter()
        {
        }

        public virtual void Leave()
        {
        }

        /// <summary>
        /// The edit cycle has no base behaviour; each derived class decides how BeginEdit, EndEdit
        /// and CancelEdit act on the value.
        /// </summary>
        public abstract void BeginEdit();

        public abstract void EndEdit();

        public abstract void CancelEdit();

        /// <summary>
        /// Each of the fifteen property objects is passed to the base entity in a fixed order. A
        /// property added to this class needs a line here and a matching one in OnDeinitialize.
        /// </summary>
        protected override void OnInitialize()
        {
            InitializeObservableProperty(_LabelProperty);
            InitializeObservableProperty(_HelpProperty);
            InitializeObservableProperty(_ValidityProperty);
            InitializeObservableProperty(_EntityStatusProperty);
            InitializeObservableProperty(_RangesProperty);
            InitializeObservableProperty(_EnumItemsProperty);
            InitializeObservableProperty(_UnitProperty);
            InitializeObservableProperty(_DisplayFormatProperty);
            InitializeObservableProperty(_EditFormatProperty);
            InitializeObservableProperty(_StyleProperty);
            InitializeObservableProperty(_StatusHelpProperty);
            InitializeObservableProperty(_HelpLinkProperty);
            InitializeObservableProperty(_ParameterImageProperty);
            InitializeObservableProperty(_HandlingProperty);
            // The value property is handed over last, after all the descriptive properties.
            InitializeObservableProperty(_VariableValueProperty);
        }

        /// <summary>
        /// Mirrors OnInitialize property for property and in the same order, so every property
        /// initialized above is also deinitialized.
        /// </summary>
        protected override void OnDeinitialize()
        {
            DeinitializeObservableProperty(_LabelProperty);
            DeinitializeObservableProperty(_HelpProperty);
            DeinitializeObservableProperty(_ValidityProperty);
            DeinitializeObservableProperty(_EntityStatusProperty);
            DeinitializeObservableProperty(_RangesProperty);
            DeinitializeObservableProperty(_EnumItemsProperty);
            DeinitializeObservableProperty(_UnitProperty);
            DeinitializeObservableProperty(_DisplayFormatProperty);
            DeinitializeObservableProperty(_EditFormatProperty);
            DeinitializeObservableProperty(_StyleProperty);
            DeinitializeObservableProperty(_StatusHelpProperty);
            DeinitializeObservableProperty(_HelpLinkProperty);
            DeinitializeObservableProperty(_ParameterImageProperty);
            DeinitializeObservableProperty(_HandlingProperty);
            DeinitializeObservableProperty(_VariableValueProperty);
        }

        /// <summary>
        /// The backing property objects, assigned once in the constructor and shared by all the
        /// forwarding members above.
        /// </summary>
        private readonly EddLabelProperty _LabelProperty;
        private readonly EddHelpProperty _HelpProperty;
        private readonly EddValidityProperty _ValidityProperty;
        private readonly EddEntityStatusProperty _EntityStatusProperty;
        private readonly EddRangesProperty _RangesProperty;
        private readonly EddEnumItemsProperty _EnumItemsProperty;
        private readonly EddUnitProperty _UnitProperty;
        private readonly EddDisplayFormatProperty _DisplayFormatProperty;
        private readonly EddEditFormatProperty _EditFormatProperty;
        private readonly EddStyleProperty _StyleProperty;
        private readonly EddStatusHelpProperty _StatusHelpProperty;
        private readonly EddHelpLinkProperty _HelpLinkProperty;
        private readonly EddParameterImageProperty _ParameterImageProperty;
        private readonly EddHandlingProperty _HandlingProperty;
        private readonly EddVariableValueProperty _VariableValueProperty;
    }
}
