/*
 * Defines one small class per observed attribute of a variable: label, help, validity, status,
 * ranges, enum items, unit, formats, style, status help, help link, image, handling and value.
 * Each follows the same two-source rule. While an observer is attached, the getter returns the
 * observer's value. Otherwise it returns a locally stored field that the setter writes before
 * raising Changed through OnChanged. EddVariableValueProperty departs from this. With an observer,
 * its setter sends a write command to the device instead of storing anything. Its OnChanged
 * override also tracks the value's type code to raise a second event when that type changes.
 */
using System;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
    // The observed properties of an EDD entity: each reads its observer's value and raises its
    // *Changed event when the observer's value changes (see EddObservableProperty).

    public class EddLabelProperty : EddObservableProperty, IEddLabelProperty
    {
        /// <summary>
        /// Binds the property to its owning entity and to the one observer interface whose value it
        /// reads.
        /// </summary>
        public EddLabelProperty(IEddEntity owner) : base(owner, typeof(IEddLabelObserver)) { }

        public event EventHandler LabelChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddLabelObserver LabelObserver
        {
            // A plain cast of the shared Observer: null while none is attached, and an
            // InvalidCastException if an observer of another interface were set.
            get { return (IEddLabelObserver)Observer; }
            set { Observer = value; }
        }

        public string Label
        {
            // The observer always wins; the stored label is read only while Observer is null.
            get { return Observer != null ? LabelObserver.Value : _Label; }
            set { SetLabel(value); }
        }

        public bool EnsureLabelEndsWithColon { get; set; }

        /// <summary>
        /// Stores and raises Changed on every call, with no comparison to the old label, so
        /// assigning the same text still notifies. With an observer attached, the stored text stays
        /// hidden behind the observer's value until the observer is removed.
        /// </summary>
        private void SetLabel(string value)
        {
            _Label = value;
            OnChanged();
        }

        /// <summary>
        /// Starts empty rather than null, so Label needs no null check until a caller assigns null.
        /// </summary>
        private string _Label = string.Empty;
    }

    public class EddHelpProperty : EddObservableProperty, IEddHelpProperty
    {
        public EddHelpProperty(IEddEntity owner) : base(owner, typeof(IEddHelpObserver)) { }

        public event EventHandler HelpChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddHelpObserver HelpObserver
        {
            get { return (IEddHelpObserver)Observer; }
            set { Observer = value; }
        }

        public string Help
        {
            // Same two-source rule as Label: help text from the observer when present, else the
            // last text set here.
            get { return Observer != null ? HelpObserver.Value : _Help; }
            set { SetHelp(value); }
        }

        private void SetHelp(string value)
        {
            _Help = value;
            OnChanged();
        }

        private string _Help = string.Empty;
    }

    public class EddValidityProperty : EddObservableProperty, IEddValidityProperty
    {
        public EddValidityProperty(IEddEntity owner) : base(owner, typeof(IEddValidityObserver)) { }

        public event EventHandler ValidityChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddValidityObserver ValidityObserver
        {
            get { return (IEddValidityObserver)Observer; }
            set { Observer = value; }
        }

        public bool Validity
        {
            // Without an observer the variable reads as not valid (false) until Validity is
            // assigned.
            get { return Observer != null ? ValidityObserver.Value : _Validity; }
            set { SetValidity(value); }
        }

        private void SetValidity(bool value)
        {
            _Validity = value;
            OnChanged();
        }

        /// <summary>
        /// The starting value that the getter returns before any observer or assignment.
        /// </summary>
        private bool _Validity = false;
    }

    public class EddEntityStatusProperty : EddObservableProperty, IEddEntityStatusProperty
    {
        public EddEntityStatusProperty(IEddEntity owner) : base(owner, typeof(IEddStatusObserver)) { }

        public event EventHandler EntityStatusChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddStatusObserver EntityStatusObserver
        {
            get { return (IEddStatusObserver)Observer; }
            set { Observer = value; }
        }

        public EddEntityStatus EntityStatus
        {
            // Without an observer the status stays EntityUndefined until set.
            get { return Observer != null ? EntityStatusObserver.Value : _EntityStatus; }
            set { SetEntityStatus(value); }
        }

        private void SetEntityStatus(EddEntityStatus value)
        {
            _EntityStatus = value;
            OnChanged();
        }

        private EddEntityStatus _EntityStatus = EddEntityStatus.EntityUndefined;
    }

    public class EddRangesProperty : EddObservableProperty, IEddRangesProperty
    {
        public EddRangesProperty(IEddEntity owner) : base(owner, typeof(IEddRangesObserver)) { }

        public event EventHandler RangesChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddRangesObserver RangesObserver
        {
            get { return (IEddRangesObserver)Observer; }
            set { Observer = value; }
        }

        public IEddRangeInterval[] Ranges
        {
            // Without an observer the stored array itself is returned. Changing its elements
            // alters the ranges without raising RangesChanged; only assigning Ranges notifies.
            get { return Observer != null ? RangesObserver.Value : _Ranges; }
            set { SetRanges(value); }
        }

        private void SetRanges(IEddRangeInterval[] value)
        {
            _Ranges = value;
            OnChanged();
        }

        /// <summary>
        /// An empty array rather than null, so callers can enumerate the ranges before any are set.
        /// </summary>
        private IEddRangeInterval[] _Ranges = new IEddRangeInterval[0];
    }

    public class EddEnumItemsProperty : EddObservableProperty, IEddEnumItemsProperty
    {
        public EddEnumItemsProperty(IEddEntity owner) : base(owner, typeof(IEddEnumItemsObserver)) { }

        public event EventHandler EnumItemsChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddEnumItemsObserver EnumItemsObserver
        {
            get { return (IEddEnumItemsObserver)Observer; }
            set { Observer = value; }
        }

        public IEddEnumItem[] EnumItems
        {
            // As with Ranges, the locally stored array is handed out directly, so only a new
            // assignment raises EnumItemsChanged.
            get { return Observer != null ? EnumItemsObserver.Value : _EnumItems; }
            set { SetEnumItems(value); }
        }

        private void SetEnumItems(IEddEnumItem[] value)
        {
            _EnumItems = value;
            OnChanged();
        }

        private IEddEnumItem[] _EnumItems = new IEddEnumItem[0];
    }

    public class EddUnitProperty : EddObservableProperty, IEddUnitProperty
    {
        public EddUnitProperty(IEddEntity owner) : base(owner, typeof(IEddUnitObserver)) { }

        public event EventHandler UnitChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddUnitObserver UnitObserver
        {
            get { return (IEddUnitObserver)Observer; }
            set { Observer = value; }
        }

        public string Unit
        {
            // Unit text from the observer when attached, otherwise the last unit assigned
            // (initially empty).
            get { return Observer != null ? UnitObserver.Value : _Unit; }
            set { SetUnit(value); }
        }

        private void SetUnit(string value)
        {
            _Unit = value;
            OnChanged();
        }

        private string _Unit = string.Empty;
    }

    public class EddDisplayFormatProperty : EddObservableProperty, IEddDisplayFormatProperty
    {
        public EddDisplayFormatProperty(IEddEntity owner) : base(owner, typeof(IEddDisplayFormatObserver)) { }

        public event EventHandler DisplayFormatChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddDisplayFormatObserver DisplayFormatObserver
        {
            get { return (IEddDisplayFormatObserver)Observer; }
            set { Observer = value; }
        }

        public string DisplayFormat
        {
            // Returns the format text as stored or observed.
            get { return Observer != null ? DisplayFormatObserver.Value : _DisplayFormat; }
            set { SetDisplayFormat(value); }
        }

        public bool EnsureDisplayFormatStartsWithPercent { get; set; }

        private void SetDisplayFormat(string value)
        {
            _DisplayFormat = value;
            OnChanged();
        }

        private string _DisplayFormat = string.Empty;
    }

    public class EddEditFormatProperty : EddObservableProperty, IEddEditFormatProperty
    {
        public EddEditFormatProperty(IEddEntity owner) : base(owner, typeof(IEddEditFormatObserver)) { }

        public event EventHandler EditFormatChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddEditFormatObserver EditFormatObserver
        {
            get { return (IEddEditFormatObserver)Observer; }
            set { Observer = value; }
        }

        public string EditFormat
        {
            // Returns the edit format text as stored or observed.
            get { return Observer != null ? EditFormatObserver.Value : _EditFormat; }
            set { SetEditFormat(value); }
        }

        public bool EnsureEditFormatStartsWithPercent { get; set; }

        private void SetEditFormat(string value)
        {
            _EditFormat = value;
            OnChanged();
        }

        private string _EditFormat = string.Empty;
    }

    public class EddStyleProperty : EddObservableProperty, IEddStyleProperty
    {
        public EddStyleProperty(IEddEntity owner) : base(owner, typeof(IEddStyleObserver)) { }

        public event EventHandler StyleChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddStyleObserver StyleObserver
        {
            get { return (IEddStyleObserver)Observer; }
            set { Observer = value; }
        }

        public string Style
        {
            // Style follows the two-source rule, defaulting to an empty string.
            get { return Observer != null ? StyleObserver.Value : _Style; }
            set { SetStyle(value); }
        }

        private void SetStyle(string value)
        {
            _Style = value;
            OnChanged();
        }

        private string _Style = string.Empty;
    }

    public class EddStatusHelpProperty : EddObservableProperty, IEddStatusHelpProperty
    {
        public EddStatusHelpProperty(IEddEntity owner) : base(owner, typeof(IEddStatusHelpObserver)) { }

        public event EventHandler StatusHelpChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddStatusHelpObserver StatusHelpObserver
        {
            get { return (IEddStatusHelpObserver)Observer; }
            set { Observer = value; }
        }

        public string StatusHelp
        {
            // Status help follows the two-source rule, defaulting to an empty string.
            get { return Observer != null ? StatusHelpObserver.Value : _StatusHelp; }
            set { SetStatusHelp(value); }
        }

        private void SetStatusHelp(string value)
        {
            _StatusHelp = value;
            OnChanged();
        }

        private string _StatusHelp = string.Empty;
    }

    public class EddHelpLinkProperty : EddObservableProperty, IEddHelpLinkProperty
    {
        public EddHelpLinkProperty(IEddEntity owner) : base(owner, typeof(IEddHelpLinkObserver)) { }

        public event EventHandler HelpLinkChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddHelpLinkObserver HelpLinkObserver
        {
            get { return (IEddHelpLinkObserver)Observer; }
            set { Observer = value; }
        }

        public string HelpLink
        {
            // Help link follows the two-source rule, defaulting to an empty string.
            get { return Observer != null ? HelpLinkObserver.Value : _HelpLink; }
            set { SetHelpLink(value); }
        }

        private void SetHelpLink(string value)
        {
            _HelpLink = value;
            OnChanged();
        }

        private string _HelpLink = string.Empty;
    }

    public class EddParameterImageProperty : EddObservableProperty, IEddParameterImageProperty
    {
        public EddParameterImageProperty(IEddEntity owner) : base(owner, typeof(IEddParameterImageObserver)) { }

        public event EventHandler ParameterImageChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddParameterImageObserver ParameterImageObserver
        {
            get { return (IEddParameterImageObserver)Observer; }
            set { Observer = value; }
        }

        public Image ParameterImage
        {
            // Null until an image is assigned or an observer reports one, so callers must allow
            // for no image.
            get { return Observer != null ? ParameterImageObserver.Value : _ParameterImage; }
            set { SetParameterImage(value); }
        }

        private void SetParameterImage(Image value)
        {
            _ParameterImage = value;
            OnChanged();
        }

        private Image _ParameterImage = null;
    }

    public class EddHandlingProperty : EddObservableProperty, IEddHandlingProperty
    {
        public EddHandlingProperty(IEddEntity owner) : base(owner, typeof(IEddHandlingObserver)) { }

        public event EventHandler HandlingChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddHandlingObserver HandlingObserver
        {
            get { return (IEddHandlingObserver)Observer; }
            set { Observer = value; }
        }

        public EddHandlingFlags Handling
        {
            // Starts as EddHandlingFlags.Default when no observer is attached.
            get { return Observer != null ? HandlingObserver.Value : _Handling; }
            set { SetHandling(value); }
        }

        private void SetHandling(EddHandlingFlags value)
        {
            _Handling = value;
            OnChanged();
        }

        private EddHandlingFlags _Handling = EddHandlingFlags.Default;
    }

    public class EddVariableValueProperty : EddObservableProperty, IEddVariableValueProperty
    {
        public EddVariableValueProperty(IEddEntity owner) : base(owner, typeof(IEddVariableValueObserver)) { }

        public event EventHandler VariableValueChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddVariableValueObserver VariableValueObserver
        {
            get { return (IEddVariableValueObserver)Observer; }
            set { Observer = value; }
        }

        public IEddVariableValue VariableValue
        {
            // With an observer this is the device-side value it reports; without one, it is the
            // last value set locally, starting as EddVariableValue.Empty.
            get { return Observer != null ? VariableValueObserver.Value : _VariableValue; }
            set { SetVariableValue(value); }
        }

        /// <summary>
        /// Raised after VariableValueChanged, and only when the value's type code differs from the
        /// last one seen; its sender is the owning entity.
        /// </summary>
        public event EventHandler VariableValueTypeCodeChanged;

        /// <summary>
        /// Re-announces the current value without assigning one. It goes through the OnChanged
        /// override, so the type code is rechecked as well.
        /// </summary>
        public void PerformVariableValueChanged()
        {
            OnChanged();
        }

        /// <summary>A new value is written to the device; the observer then reports it.</summary>
        private void SetVariableValue(IEddVariableValue value)
        {
            // Without an observer the value is kept locally and announced at once; this path never
            // reaches the device.
            if (Observer == null)
            {
                _VariableValue = value;
                OnChanged();
                return;
            }
            // With an observer nothing is stored and no event is raised here; the write command is
            // built for the owner from the value's NativeValue and run immediately. value must be
            // non-null on this path.
            Owner.GetDtmBridge().EddCommandFactory.CreateEddWriteCommand(Owner, value.NativeValue).Execute();
        }

        /// <summary>
        /// Every call here, from the local setter or PerformVariableValueChanged, compares the
        /// current value's type code with the last one recorded.
        /// </summary>
        protected override void OnChanged()
        {
            // Reads VariableValue, so with an observer the type code comes from the observer's
            // value. That value, or the locally stored one, must be non-null.
            EddVariableTypeCode typeCode = VariableValue.VariableTypeCode;
            bool typeCodeChanged = typeCode != _TypeCode;
            _TypeCode = typeCode;
            // Value listeners run before type-code listeners, so by the time
            // VariableValueTypeCodeChanged fires, VariableValue already holds the new value.
            base.OnChanged();
            // For example, the first change to a value whose code is not VtNone raises both
            // events; a later change keeping the same code raises only the base Changed.
            if (typeCodeChanged && VariableValueTypeCodeChanged != null)
            {
                VariableValueTypeCodeChanged(Owner, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The last type code seen by OnChanged, starting at VtNone, so the first value of another
        /// type counts as a type change.
        /// </summary>
        private EddVariableTypeCode _TypeCode = EddVariableTypeCode.VtNone;

        private IEddVariableValue _VariableValue = EddVariableValue.Empty;
    }

}
