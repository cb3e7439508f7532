/*
 * Shows a chart or a graph entity. On every change of the plot it rebuilds one part entity per
 * plot member, then hands the data of all parts to the control in one call. The base class owns
 * the parts: it subscribes each one through the derived SubscribePart, initializes it, and
 * disposes it on the next rebuild or on disposal. The derived classes create the part, choose its
 * events and turn the parts into control data in Render. Their InitializeComponent creates the
 * control before calling the base, because the base builds the parts and renders into that control
 * at once.
 */
using System;
using System.Collections.Generic;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Data.Presentation;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// The presentation of a chart or a graph: one part entity per member of the plot entity (a
    /// variable of a chart, a waveform of a graph), children of the plot entity; the control is
    /// drawn again whenever the plot or one of its parts changes.
    /// </summary>
    public abstract class EddPlotPresentationComponent<TPart> : EddEntityPresentationComponentBase where TPart : EddEntity
    {
        /// <summary>
        /// The position of a part in this list is its data line index in the control.
        /// </summary>
        private readonly List<TPart> _Parts = new List<TPart>();

        protected EddPlotPresentationComponent(EddManagedEntityItem managedItem)
            : base(managedItem)
        {
        }

        protected EddPlotEntityBase Plot { get { return (EddPlotEntityBase)ManagedItem.GetEntity(); } }

        protected List<TPart> Parts { get { return _Parts; } }

        protected abstract TPart CreatePart(IEddMember member);

        protected abstract void SubscribePart(TPart part, EventHandler handler, bool subscribe);

        /// <summary>Gives the control the plot's data.</summary>
        protected abstract void Render();

        /// <summary>
        /// The change handler runs once right after subscribing, so the parts and the first drawing
        /// exist before any change arrives.
        /// </summary>
        protected override void InitializeComponent()
        {
            Plot.PlotChanged += OnPlotChanged;
            OnPlotChanged(this, EventArgs.Empty);
        }

        private void OnPlotChanged(object sender, EventArgs e)
        {
            // The old parts are unsubscribed and disposed first, so a member that has left the
            // plot keeps no part that still triggers drawing.
            DisposeParts();
            foreach (IEddMember member in Plot.Members)
            {
                TPart part = CreatePart(member);
                // The part is subscribed before Initialize, so any change it raises while
                // initializing already redraws the control.
                SubscribePart(part, OnPartChanged, true);
                part.Initialize(DtmBridge);
                _Parts.Add(part);
            }
            Render();
            // The member count may have changed, so the layout is arranged again; a change to a
            // single part only redraws.
            RaiseLayoutChangedEvent();
        }

        private void OnPartChanged(object sender, EventArgs e)
        {
            // Any part change redraws every part, because the control takes the whole data set at
            // once.
            Render();
        }

        private void DisposeParts()
        {
            foreach (TPart part in _Parts)
            {
                SubscribePart(part, OnPartChanged, false);
                part.Dispose();
            }
            _Parts.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // With no entity, Plot would be null and its event could not be unsubscribed, so only
            // the base disposal runs.
            if (disposing && !IsDisposed && ManagedItem.GetEntity() != null)
            {
                Plot.PlotChanged -= OnPlotChanged;
                DisposeParts();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The presentation of a chart: a source per variable, drawn with its current value.</summary>
    public class EddChartPresentationComponent : EddPlotPresentationComponent<EddVariable>, IEddChartPresentationComponent
    {
        private IEddChartControl _Chart;

        public EddChartPresentationComponent(EddManagedDataDisplayItem managedItem)
            : base(managedItem)
        {
        }

        public IGuiControl Chart { get { return _Chart; } }

        /// <summary>
        /// The chart is created and named before base.InitializeComponent, which renders into it at
        /// once. The chart type lies outside the parts, so its changes are watched here.
        /// </summary>
        protected override void InitializeComponent()
        {
            _Chart = (IEddChartControl)DtmBridge.GuiControlFactory.CreateEddChart(DtmBridge);
            _Chart.Name = GetPresentationElementQualifiedName("Chart");
            ((EddChart)Plot).ChartTypeChanged += OnChartTypeChanged;
            base.InitializeComponent();
        }

        private void OnChartTypeChanged(object sender, EventArgs e)
        {
            Render();
        }

        protected override EddVariable CreatePart(IEddMember member)
        {
            // Each chart member becomes a new variable entity with the member's name and the chart
            // as its parent, so the variable's value, label and unit changes reach this component.
            return new EddVariable(new EddEntityRef(member.EntityRef.EntityName, EddEntityType.Variable), Plot);
        }

        protected override void SubscribePart(EddVariable part, EventHandler handler, bool subscribe)
        {
            if (subscribe)
            {
                part.VariableValueChanged += handler;
                part.LabelChanged += handler;
                part.UnitChanged += handler;
            }
            else
            {
                part.VariableValueChanged -= handler;
                part.LabelChanged -= handler;
                part.UnitChanged -= handler;
            }
        }

        protected override void Render()
        {
            // Each variable gives one source, whose single value descriptor carries its label,
            // name and unit, while the numbers go into the parallel values array. Example:
            // variable A = 3.5 and variable B with no value give sources A (DataLineIndex 0) and B
            // (1), with values {{3.5}, {}}.
            ChartData data = new ChartData { Label = Plot.Label, Name = Plot.EntityName, ChartType = ((EddChart)Plot).ChartType };
            double[][] values = new double[Parts.Count][];
            for (int i = 0; i < values.Length; i++)
            {
                EddVariable variable = Parts[i];
                SourceData source = new SourceData { Label = variable.Label, Name = variable.EntityName, DataLineIndex = i };
                source.Values.Add(new SourceValueData { Label = variable.Label, Name = variable.EntityName, Unit = variable.Unit });
                data.Sources.Add(source);
                // A variable with no value gets an empty array, so the indexes stay aligned with
                // Sources. Any other value is converted to a numeric and then to double.
                values[i] = variable.VariableValue == null ? new double[0] : new[] { Convert.ToDouble(variable.VariableValue.Convert.ToNumeric()) };
            }
            _Chart.SetData(data, values);
        }

        protected override void Dispose(bool disposing)
        {
            // _Chart is set only in InitializeComponent, so a non-null chart marks an initialized
            // component whose chart-type handler must be removed.
            if (disposing && _Chart != null)
            {
                ((EddChart)Plot).ChartTypeChanged -= OnChartTypeChanged;
                // The base releases the parts before the chart is disposed, and the early return
                // keeps the base disposal from running twice.
                base.Dispose(disposing);
                _Chart.Dispose();
                _Chart = null;
                return;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The presentation of a graph: a line per waveform through its points.</summary>
    public class EddGraphPresentationComponent : EddPlotPresentationComponent<EddWaveForm>, IEddGraphPresentationComponent
    {
        private IEddGraphControl _Graph;

        public EddGraphPresentationComponent(EddManagedDataDisplayItem managedItem)
            : base(managedItem)
        {
        }

        public IGuiControl Graph { get { return _Graph; } }

        protected override void InitializeComponent()
        {
            _Graph = (IEddGraphControl)DtmBridge.GuiControlFactory.CreateEddGraph(DtmBridge);
            _Graph.Name = GetPresentationElementQualifiedName("Graph");
            base.InitializeComponent();
        }

        protected override EddWaveForm CreatePart(IEddMember member)
        {
            // The graph's waveform is looked up by the member's entity name, with the graph as its
            // parent.
            return new EddWaveForm(member.EntityRef.EntityName, Plot);
        }

        protected override void SubscribePart(EddWaveForm part, EventHandler handler, bool subscribe)
        {
            if (subscribe)
            {
                part.WaveFormChanged += handler;
            }
            else
            {
                part.WaveFormChanged -= handler;
            }
        }

        protected override void Render()
        {
            GraphData data = new GraphData { Label = Plot.Label, Name = Plot.EntityName };
            // x[i] and y[i] hold the abscissas and ordinates of waveform i, both in Points order
            // and of equal length. A waveform with no points gives two empty arrays.
            double[][] x = new double[Parts.Count][], y = new double[Parts.Count][];
            for (int i = 0; i < x.Length; i++)
            {
                EddWaveForm waveForm = Parts[i];
                data.WaveForms.Add(new WaveFormData { Label = waveForm.Label, Name = waveForm.EntityName, DataLineIndex = i });
                x[i] = Array.ConvertAll(waveForm.Points, point => point.X);
                y[i] = Array.ConvertAll(waveForm.Points, point => point.Y);
            }
            _Graph.SetData(data, x, y);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _Graph != null)
            {
                // As with the chart, the parts go before the graph control, and the return avoids
                // a second base disposal.
                base.Dispose(disposing);
                _Graph.Dispose();
                _Graph = null;
                return;
            }
            base.Dispose(disposing);
        }
    }
}
