/*
 * Models the menu items that draw data (charts, graphs and their waveforms, images) as entities
 * whose label and members, chart type or points come from observers, with a safe default until one
 * reports. EddPlotEntityBase holds the shared label and members and wires their initialization.
 * EddChart layers a chart type on top of that, calling the base hooks first. EddWaveForm repeats
 * the pattern for a plain entity with points. EddMenuItemsProperty reads a menu's items straight
 * from its observer without a fallback value.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>
    /// A chart or a graph of a menu: its label and its members (the variables a chart draws, the
    /// waveforms of a graph) are observed.
    /// </summary>
    public abstract class EddPlotEntityBase : EddMenuItemEntity
    {
        protected EddPlotEntityBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
            _Label = new EddObservedValue<string>(this, typeof(IEddLabelObserver), string.Empty);
            // An empty default means Members is never null: a missing observer, or one whose value
            // is null or not an IEddMember array, yields this array.
            _Members = new EddObservedValue<IEddMember[]>(this, typeof(IEddMembersObserver), new IEddMember[0]);
        }

        public string Label { get { return _Label.Value; } }
        public IEddMember[] Members { get { return _Members.Value; } }

        /// <summary>Raised when the label or the members change.</summary>
        public event EventHandler PlotChanged
        {
            // One handler is attached to both values and runs for each change, with no hint of
            // whether the label or the members changed.
            add { _Label.ValueChanged += value; _Members.ValueChanged += value; }
            remove { _Label.ValueChanged -= value; _Members.ValueChanged -= value; }
        }

        protected override void OnInitialize()
        {
            InitializeObservableProperty(_Label);
            InitializeObservableProperty(_Members);
        }

        protected override void OnDeinitialize()
        {
            DeinitializeObservableProperty(_Label);
            DeinitializeObservableProperty(_Members);
        }

        private readonly EddObservedValue<string> _Label;
        private readonly EddObservedValue<IEddMember[]> _Members;
    }

    /// <summary>A graph entity of a menu; its members are its waveforms.</summary>
    public abstract class EddGraphBase : EddPlotEntityBase
    {
        protected EddGraphBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
        }
    }

    /// <summary>A chart entity of a menu: its type and the variables it draws.</summary>
    public class EddChart : EddPlotEntityBase, IEddChart
    {
        public EddChart(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
            // ChartType reads Unknown until an observer reports an EddChartType value.
            _ChartType = new EddObservedValue<EddChartType>(this, typeof(IEddChartTypeObserver), EddChartType.Unknown);
        }

        public EddChartType ChartType { get { return _ChartType.Value; } }

        public event EventHandler ChartTypeChanged { add { _ChartType.ValueChanged += value; } remove { _ChartType.ValueChanged -= value; } }

        protected override void OnInitialize()
        {
            // The base call comes first, so the label and members are initialized before the chart
            // type; leaving it out would leave those two out of initialization.
            base.OnInitialize();
            InitializeObservableProperty(_ChartType);
        }

        protected override void OnDeinitialize()
        {
            // Tears down in the same order as OnInitialize: inherited label and members first,
            // then the chart type.
            base.OnDeinitialize();
            DeinitializeObservableProperty(_ChartType);
        }

        private readonly EddObservedValue<EddChartType> _ChartType;
    }

    /// <summary>A waveform of a graph: its label and its points.</summary>
    public class EddWaveForm : EddEntity
    {
        /// <summary>
        /// A waveform is a plain EddEntity named by entityName with type Unknown, not a menu item,
        /// so it takes no entity reference or menu qualifiers.
        /// </summary>
        public EddWaveForm(string entityName, IEddEntity parent)
            : base(entityName, EddEntityType.Unknown, parent)
        {
            _Label = new EddObservedValue<string>(this, typeof(IEddLabelObserver), string.Empty);
            // Points defaults to an empty array, and EddObservedValue's type test keeps it
            // non-null even when the observer reports nothing usable.
            _Points = new EddObservedValue<IEddWaveFormPoint[]>(this, typeof(IEddWaveFormDataObserver), new IEddWaveFormPoint[0]);
        }

        public string Label { get { return _Label.Value; } }
        public IEddWaveFormPoint[] Points { get { return _Points.Value; } }

        /// <summary>Raised when the label or the points change.</summary>
        public event EventHandler WaveFormChanged
        {
            add { _Label.ValueChanged += value; _Points.ValueChanged += value; }
            remove { _Label.ValueChanged -= value; _Points.ValueChanged -= value; }
        }

        protected override void OnInitialize()
        {
            InitializeObservableProperty(_Label);
            InitializeObservableProperty(_Points);
        }

        protected override void OnDeinitialize()
        {
            DeinitializeObservableProperty(_Label);
            DeinitializeObservableProperty(_Points);
        }

        private readonly EddObservedValue<string> _Label;
        private readonly EddObservedValue<IEddWaveFormPoint[]> _Points;
    }

    /// <summary>An image entity of a menu.</summary>
    public abstract class EddImageBase : EddMenuItemEntity
    {
        protected EddImageBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
        }
    }

    /// <summary>The items of a menu, as its observer reports them.</summary>
    public class EddMenuItemsProperty : EddObservableProperty
    {
        /// <summary>
        /// Fixes the observer interface to IEddMenuItemsObserver; the getter below relies on that
        /// cast.
        /// </summary>
        public EddMenuItemsProperty(IEddEntity owner) : base(owner, typeof(IEddMenuItemsObserver)) { }

        public event EventHandler MenuItemsChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddMenuItem[] MenuItems
        {
            // Without an observer each read builds a new empty array. With one, the observer's
            // Value is returned as it is, with no type test or fallback, so it can be null. The
            // observer must implement IEddMenuItemsObserver, or the cast throws
            // InvalidCastException.
            get { return Observer != null ? ((IEddMenuItemsObserver)Observer).Value : new IEddMenuItem[0]; }
        }
    }
}
