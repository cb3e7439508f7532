using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.Presentation;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>A menu shown in place: its items laid out one under another by a single-column panel.</summary>
    public class EddMenuPanel : GuiScrollableControl, IEddMenuControl
    {
        private readonly EddSingleColumnLayoutPanel _Layout;

        public EddMenuPanel()
        {
            _Layout = new EddSingleColumnLayoutPanel();
            _Layout.ArrangedElementImpl.AutoSize = true;
            _Layout.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            _Layout.Location = new Point(4, 4);
            Controls.Add(_Layout);
            BackColor = Color.White;
        }

        /// <summary>The presentation of the menu shown.</summary>
        public IEddPresentationComponent PresentationComponent { get; set; }

        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            DbC.Require(this, layoutController == null || layoutController is LayoutController, "Cannot cast 'layoutController' argument to LayoutController type.");
            _Layout.LayoutController.SetParent(layoutController as LayoutController);
        }

        /// <summary>Lays out the presentations of the menu's items.</summary>
        public void UpdatePresentation(IEddMenuPresentationComponent presentationComponent)
        {
            _Layout.UpdateContent(presentationComponent.ItemPresentations);
        }
    }

    /// <summary>The button of an edit display in a menu.</summary>
    public class EddEditDisplayButton : GuiButton, IEddEditDisplayButton
    {
        private readonly LayoutController _LayoutController;

        public EddEditDisplayButton()
        {
            _LayoutController = new LayoutController(this) { IsContainer = false };
        }

        /// <summary>The presentation of the edit display, laid out by this button's controller.</summary>
        public IEddPresentationComponent PresentationComponent
        {
            get { return _PresentationComponent; }
            set
            {
                _PresentationComponent = value;
                _PresentationComponent.AssignLayoutController(_LayoutController);
            }
        }

        private IEddPresentationComponent _PresentationComponent;

        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            _LayoutController.SetParent(layoutController as LayoutController);
        }
    }

    /// <summary>The drop-down of a grid cell: the editor of the cell's variable.</summary>
    public class EddPopupVariableEditor : PopupContainerControl
    {
        private readonly EddSingleColumnLayoutPanel _Layout = new EddSingleColumnLayoutPanel();
        private EddVariablePresentationComponent _Component;
        private EddVariable _Variable;

        public EddPopupVariableEditor()
        {
            _Layout.ArrangedElementImpl.AutoSize = true;
            _Layout.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            Controls.Add(_Layout);
            Size = new Size(260, 34);
        }

        /// <summary>Whether the variable is being edited (its value typed and not yet accepted or cancelled).</summary>
        public bool IsEditing
        {
            get { return _Variable != null && !_Variable.IsDisposed && _Variable.EntityState == EddEntityState.Editing; }
        }

        public void SetVariable(EddVariable variable)
        {
            if (_Component != null)
            {
                _Component.Dispose();
            }
            _Variable = variable;
            IDtmBridge bridge = variable.GetDtmBridge();
            _Component = new EddVariablePresentationComponent(variable);
            _Component.Settings = bridge.GuiConfiguration.ParameterPresentationSettings;
            _Component.AccepValueOnLostFocus = true;
            _Component.Initialize(bridge);
            _Layout.UpdateContent(_Component);
            Size = _Layout.PreferredSize;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _Component != null)
            {
                _Component.Dispose();
                _Component = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A grid of vectors in a menu: hosts the grid and sizes to it.</summary>
    public class EddGridControl : GuiPanel, IEddGridControl
    {
        private readonly GuiGrid _Grid = new GuiGrid();

        public EddGridControl()
        {
            _Grid.Dock = DockStyle.Fill;
            Controls.Add(_Grid);
            Size = new Size(300, 120);
        }

        public GuiGrid Grid { get { return _Grid; } }

        public void SetVectors(IEddVector[] vectors, EddGridOrientation orientation, bool readOnly)
        {
            _Grid.Orientation = orientation;
            _Grid.ReadOnly = readOnly;
            _Grid.Vectors = vectors;
            // Room for every column and row (with the header or the indicator), at least the grid's minimum.
            Size min = _Grid.GetMinSize();
            int width = _Grid.OptionsView.ShowIndicator ? _Grid.IndicatorWidth : 0;
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn column in _Grid.Columns)
            {
                width += column.Width;
            }
            int height = _Grid.ViewInfo.RowHeight * (_Grid.Nodes.Count + (_Grid.OptionsView.ShowColumns ? 1 : 0));
            Size = new Size(Math.Max(Math.Max(min.Width, width) + 4, 100), Math.Max(Math.Max(min.Height, height) + 4, 40));
        }
    }

    /// <summary>
    /// Draws series of points in a plot area with a legend button at its top right; the chart and
    /// graph controls give the series.
    /// </summary>
    public abstract class EddPlotControl : GuiPanel
    {
        private readonly EddLegendButton _LegendButton;

        protected EddPlotControl(IDtmBridge dtmBridge)
        {
            _LegendButton = new EddLegendButton(dtmBridge);
            _LegendButton.InteractionManager = dtmBridge.DtmUserInterface;
            Controls.Add(_LegendButton);
            // The plot keeps its size in the menu's table, whose columns its span does not widen.
            MinimumSize = Size = new Size(420, 220);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public EddLegendButton LegendButton { get { return _LegendButton; } }

        public string Label { get; protected set; }

        /// <summary>The series to draw: a colour, a dash style and the values (evenly spaced unless X values are given).</summary>
        protected abstract PlotSeries[] GetSeries();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = new Rectangle(40, Font.Height + 8, Width - 56, Height - Font.Height - 24);
            TextRenderer.DrawText(g, Label, Font, new Point(6, 4), ForeColor);
            g.FillRectangle(Brushes.White, area);
            g.DrawRectangle(SystemPens.ControlDark, area);
            PlotSeries[] series = GetSeries();
            double min = double.MaxValue, max = double.MinValue, xMin = double.MaxValue, xMax = double.MinValue;
            foreach (PlotSeries s in series)
            {
                for (int i = 0; i < s.Y.Length; i++)
                {
                    min = Math.Min(min, s.Y[i]); max = Math.Max(max, s.Y[i]);
                    xMin = Math.Min(xMin, s.X(i)); xMax = Math.Max(xMax, s.X(i));
                }
            }
            if (min > max)
            {
                return;
            }
            if (Array.Exists(series, s => s.Bars))
            {
                // Bars stand on zero and keep half a step free at either side.
                min = Math.Min(min, 0); max = Math.Max(max, 0);
                xMin -= 0.5; xMax += 0.5;
            }
            if (min == max) { min -= 1; max += 1; }
            if (xMin == xMax) { xMin -= 1; xMax += 1; }
            TextRenderer.DrawText(g, max.ToString("G4"), Font, new Point(2, area.Top), ForeColor);
            TextRenderer.DrawText(g, min.ToString("G4"), Font, new Point(2, area.Bottom - Font.Height), ForeColor);
            foreach (PlotSeries s in series)
            {
                PointF[] points = new PointF[s.Y.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = new PointF(
                        area.Left + (float)((s.X(i) - xMin) / (xMax - xMin) * area.Width),
                        area.Bottom - (float)((s.Y[i] - min) / (max - min) * area.Height));
                }
                using (Pen pen = new Pen(s.Color, 2) { DashStyle = s.Style })
                using (Brush brush = new SolidBrush(s.Color))
                {
                    if (s.Bars)
                    {
                        float zero = area.Bottom - (float)((Math.Max(min, 0) - min) / (max - min) * area.Height);
                        foreach (PointF p in points)
                        {
                            g.FillRectangle(brush, p.X - 6, Math.Min(p.Y, zero), 12, Math.Abs(zero - p.Y) + 1);
                        }
                    }
                    else if (points.Length > 1)
                    {
                        g.DrawLines(pen, points);
                    }
                }
            }
        }

        protected sealed class PlotSeries
        {
            public Color Color;
            public System.Drawing.Drawing2D.DashStyle Style;
            public double[] Y = new double[0];
            public double[] XValues;
            public bool Bars;

            public double X(int i) { return XValues != null && i < XValues.Length ? XValues[i] : i; }
        }
    }

    /// <summary>A chart: one bar (or point) per source value, with a legend of its sources.</summary>
    public class EddChartControl : EddPlotControl, IEddChartControl
    {
        private ChartData _Data;
        private double[][] _Values = new double[0][];

        public EddChartControl(IDtmBridge dtmBridge) : base(dtmBridge)
        {
        }

        public ChartData Data { get { return _Data; } }

        /// <summary>Shows the chart with the current values of its sources (one array per source).</summary>
        public void SetData(ChartData data, double[][] values)
        {
            _Data = data;
            _Values = values;
            Label = data.Label;
            LegendButton.LegendData = data;
            Invalidate();
        }

        protected override PlotSeries[] GetSeries()
        {
            PlotSeries[] result = new PlotSeries[_Values.Length];
            Color color = ClientUtils.GetNextColor(Color.Empty);
            for (int i = 0; i < result.Length; i++)
            {
                SourceData source = _Data.Sources[i];
                // The sources' bars stand side by side: value k of source i at k * sources + i.
                double[] x = new double[_Values[i].Length];
                for (int k = 0; k < x.Length; k++)
                {
                    x[k] = k * result.Length + i;
                }
                result[i] = new PlotSeries { Color = source.LineColor.IsEmpty ? color : source.LineColor, Style = ClientUtils.ConvertDataLineIndexToStyle(source.DataLineIndex), Y = _Values[i], XValues = x, Bars = _Data.ChartType != EddChartType.AutoRotatedColumnChart || _Values[i].Length == 1 };
                color = ClientUtils.GetNextColor(color);
            }
            return result;
        }
    }

    /// <summary>A graph: one line per waveform through its points, with a legend of its waveforms.</summary>
    public class EddGraphControl : EddPlotControl, IEddGraphControl
    {
        private GraphData _Data;
        private PlotSeries[] _Series = new PlotSeries[0];

        public EddGraphControl(IDtmBridge dtmBridge) : base(dtmBridge)
        {
        }

        public GraphData Data { get { return _Data; } }

        /// <summary>Shows the graph with the points of its waveforms (x and y arrays, one pair per waveform).</summary>
        public void SetData(GraphData data, double[][] xValues, double[][] yValues)
        {
            _Data = data;
            Label = data.Label;
            Color color = ClientUtils.GetNextColor(Color.Empty);
            _Series = new PlotSeries[yValues.Length];
            for (int i = 0; i < _Series.Length; i++)
            {
                WaveFormData waveForm = data.WaveForms[i];
                _Series[i] = new PlotSeries { Color = waveForm.LineColor.IsEmpty ? color : waveForm.LineColor, Style = ClientUtils.ConvertDataLineIndexToStyle(waveForm.DataLineIndex), Y = yValues[i], XValues = xValues[i] };
                color = ClientUtils.GetNextColor(color);
            }
            LegendButton.LegendData = data;
            Invalidate();
        }

        protected override PlotSeries[] GetSeries() { return _Series; }
    }
}
