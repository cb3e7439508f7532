/*
 * Builds the two row lists a legend form displays, from either chart data or graph data. ShortRows
 * holds a marker and label per drawn line; FullRows holds an indented listing of the chart or
 * graph, its sources or waveforms, their values, help texts and axes. Each constructor walks the
 * data once. Colours come from a running colour that advances only when a line has no colour of
 * its own, and dash styles come from each line's data line index. Labels prefer Label, trimmed of
 * a trailing colon, and fall back to Name.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.Presentation;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls {

    public sealed class EddLegendData {

        /// <summary>
        /// Shown as the axis reference of a source or waveform whose YAxis is null.
        /// </summary>
        private const string InferredAxisLabel = "Inferred";

        private readonly EddLegendRowCollection _ShortRows;
        private readonly EddLegendRowCollection _FullRows;
        private readonly string _Caption;

        #region Object constructor

        private EddLegendData() {
            this._ShortRows = new EddLegendRowCollection();
            this._FullRows = new EddLegendRowCollection();
        }

        public EddLegendData(ChartData data, IDtmBridge dtmBridge) : this() {
            this._Caption = GetCaption(data);
            // Full rows use indent 0 for the chart, 1 for sources, their help, axes and values,
            // and 2 for value help. The chart, source and variable rows have bold terms, and help
            // rows are the only multiline ones.
            this._FullRows.AddLegendRow(0, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendChartText), GetLabel(data), true, false);
            this._FullRows.AddLegendRowIf(data.Help, 0, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendHelpText), data.Help, false, true);
            // Bar and column chart types count as plots. In a plot every value keeps its source's
            // colour but gets the next marker shape.
            bool isPlot = IsPlot(data);
            Color nextColor = ClientUtils.GetNextColor(Color.Empty);
            GuiMarkerStyle nextMarkerStyle = GuiMarkerControl.DefaultStyle;
            foreach (SourceData source in data.Sources) {
                // The marker shape restarts at the default for each source.
                nextMarkerStyle = GuiMarkerControl.DefaultStyle;
                Color sourceColor = GetColor(source, ref nextColor, isPlot);
                EddLegendMarker marker = new EddLegendMarker(sourceColor, nextMarkerStyle, ClientUtils.ConvertDataLineIndexToStyle(source.DataLineIndex));
                string sourceLabel = GetLabel(source);
                // A plot, or a source with exactly one value, gets one short row for the source.
                // Otherwise the per-value rows below take its place, so each source appears in the
                // short rows at one level only.
                this._ShortRows.AddLegendRowIf(isPlot || (source.Values.Count == 1), 0, marker, null, sourceLabel);
                this._FullRows.AddLegendRow(1, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendSourceText), sourceLabel, true, false);
                this._FullRows.AddLegendRowIf(source.Help, 1, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendHelpText), source.Help, false, true);
                this._FullRows.AddLegendRow(1, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendAxisText), GetAxisReference(source.YAxis));
                bool firstVariable = true;
                foreach (SourceValueData valueData in source.Values) {
                    // Example for a non-plot source with three values, no colour of its own and
                    // running colour C1: the source takes C1 (running becomes C2), the first value
                    // keeps C1, the second takes C2 and the third takes C3, leaving C4 for the
                    // next source.
                    sourceColor = GetColor(source, sourceColor, ref nextColor, firstVariable, isPlot);
                    marker = new EddLegendMarker(sourceColor, nextMarkerStyle, ClientUtils.ConvertDataLineIndexToStyle(source.DataLineIndex));
                    sourceLabel = GetLabel(valueData);
                    this._ShortRows.AddLegendRowIf(!isPlot && (source.Values.Count > 1), 0, marker, null, sourceLabel);
                    this._FullRows.AddLegendRow(1, marker, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendVariableText), sourceLabel, true, false);
                    this._FullRows.AddLegendRowIf(valueData.Help, 2, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendHelpText), valueData.Help, false, true);
                    firstVariable = false;
                    if (isPlot) {
                        // Shapes advance only in plots; in other charts every value of a source
                        // uses the default shape.
                        nextMarkerStyle = GuiMarkerControl.GetNextStyle(nextMarkerStyle);
                    }
                }
            }
            // All chart axes are listed as Y axes, after every source.
            foreach (AxisData yAxis in data.Axes) {
                AddAxisData(this._FullRows, "Y", yAxis);
            }
        }

        public EddLegendData(GraphData data, IDtmBridge dtmBridge) : this() {
            this._Caption = GetCaption(data);
            this._FullRows.AddLegendRow(0, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendGraphText), GetLabel(data), true, false);
            this._FullRows.AddLegendRowIf(data.Help, 0, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendHelpText), data.Help, false, true);
            Color nextColor = ClientUtils.GetNextColor(Color.Empty);
            // Unlike chart sources, each waveform gets exactly one short row, and its marker
            // always has the default shape.
            foreach (WaveFormData waveform in data.WaveForms) {
                Color waveformColor = GetColor(waveform, ref nextColor);
                EddLegendMarker marker = new EddLegendMarker(waveformColor, GuiMarkerControl.DefaultStyle, ClientUtils.ConvertDataLineIndexToStyle(waveform.DataLineIndex));
                string waveformLabel = GetLabel(waveform);
                this._ShortRows.AddLegendRow(0, marker, null, waveformLabel);
                this._FullRows.AddLegendRow(0, marker, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendWaveFormText), waveformLabel, true, false);
                this._FullRows.AddLegendRowIf(waveform.Help, 1, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendHelpText), waveform.Help, false, true);
                this._FullRows.AddLegendRow(1, dtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendAxisText), GetAxisReference(waveform.YAxis));
            }
            // The X axis is listed first, then the remaining axes as Y axes, skipping the entry
            // equal to XAxis so it is not listed twice.
            if (data.XAxis != null) {
                AddAxisData(this._FullRows, "X", data.XAxis);
            }
            foreach (AxisData yAxis in data.Axes) {
                if (yAxis != data.XAxis) {
                    AddAxisData(this._FullRows, "Y", yAxis);
                }
            }
        }

        #endregion

        #region Public API

        public EddLegendRowCollection ShortRows {
            get {
                return this._ShortRows;
            }
        }

        public EddLegendRowCollection FullRows {
            get {
                return this._FullRows;
            }
        }

        public string Caption {
            get {
                return this._Caption;
            }
        }

        #endregion

        #region Value comparison support

        /// <summary>
        /// Indicates if two legend data objects are same by value.
        /// </summary>
        /// <param name="left">Left object to compare.</param>
        /// <param name="right">Right object to compare.</param>
        /// <returns>true if same by value, false otherwise.</returns>
        public static bool EqualsByValue(EddLegendData left, EddLegendData right) {
            // Two nulls compare equal; a single null compares unequal.
            if (left != null) {
                return left.EqualsByValue(right);
            } else if (right != null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Indicates if another legend data object is same by value.
        /// </summary>
        /// <param name="data">Another data to compare against.</param>
        /// <returns>true if same by value, false otherwise.</returns>
        public bool EqualsByValue(EddLegendData data) {
            if (data == null) {
                return false;
            } else if (object.ReferenceEquals(this, data)) {
                return true;
            }
            // Caption takes no part here, so two legends with the same rows but different captions
            // compare equal.
            return
                this.ShortRows.EqualsByValue(data.ShortRows)
                && this.FullRows.EqualsByValue(data.FullRows)
            ;
        }

        #endregion

        #region Color support

        public static Color GetColor(WaveFormData waveform, ref Color nextColor) {
            Color color = waveform.LineColor;
            // Only a line without its own colour consumes the running colour, so lines with
            // explicit colours do not shift the sequence for the others.
            if (color == Color.Empty) {
                color = nextColor;
                nextColor = ClientUtils.GetNextColor(color);
            }
            return color;
        }

        public static Color GetColor(SourceData source, ref Color nextColor, bool isPlot) {
            Color color = source.LineColor;
            if (color == Color.Empty) {
                color = nextColor;
                nextColor = ClientUtils.GetNextColor(color);
            }
            return color;
        }

        public static Color GetColor(SourceData source, Color sourceColor, ref Color nextColor, bool firstVariable, bool isPlot) {
            Color result = sourceColor;
            // Values of plots and of single-value sources keep the source colour. The branch below
            // applies only to non-plot sources with more than one value.
            if (!isPlot && (source.Values.Count > 1)) {
                result = firstVariable ? sourceColor : nextColor;
                // The first value keeps the source colour unless that colour is empty. Every later
                // value, and an empty first one, takes the running colour and advances it.
                if ((result == Color.Empty) || !firstVariable) {
                    result = nextColor;
                    nextColor = ClientUtils.GetNextColor(result);
                }
            }
            return result;
        }

        #endregion

        #region Private API

        private void AddAxisData(EddLegendRowCollection rows, string axisType, AxisData axis) {
            // Axis rows use fixed English terms rather than resource strings, with a bold term row
            // and a multiline help row, both at indent 1.
            rows.AddLegendRow(1, axisType + "-Axis", GetLabel(axis), true, false);
            rows.AddLegendRowIf(axis.Help, 1, "Help:", axis.Help, false, true);
        }

        private string GetLineType(EddLineKind lineType) {
            switch (lineType) {
                // The suffix is appended to source and waveform labels so limit lines can be told
                // apart; other kinds add nothing.
                case EddLineKind.LoLoLimit: return " (Lo Lo Limit)";
                case EddLineKind.LoLimit: return " (Lo Limit)";
                case EddLineKind.HiLimit: return " (Hi Limit)";
                case EddLineKind.HiHiLimit: return " (Hi Hi Limit)";
                default: return string.Empty;
            }
        }

        private bool IsPlot(ChartData data) {
            return IsPlot(data.ChartType);
        }

        private bool IsPlot(EddChartType chartType) {
            switch (chartType) {
                case EddChartType.AutoRotatedColumnChart:
                case EddChartType.HorizontalBarChart:
                case EddChartType.VerticalBarChart:
                    return true;
                default:
                    return false;
            }
        }

        private string GetCaption(ChartData chart) {
            return GetCaption(GetLabel(chart));
        }

        private string GetCaption(GraphData graph) {
            return GetCaption(GetLabel(graph));
        }

        private string GetCaption(string label) {
            // A chart labelled "Flow:" gets the caption "Flow Legend", since GetLabel has already
            // removed the colon.
            return string.Format("{0} Legend", label);
        }

        private string TrimColon(string value) {
            if (value != null) {
                // Whitespace is trimmed first, so "Flow :" becomes "Flow " with the inner space
                // kept. Only one trailing colon is removed, and null passes through unchanged.
                value = value.Trim();
                if (value.EndsWith(":")) {
                    value = value.Substring(0, value.Length - 1);
                }
            }
            return value;
        }

        private string GetLabel(ChartData chart) {
            return GuiHelper.IsNullOrEmptyString(chart.Label) ? chart.Name : TrimColon(chart.Label);
        }

        private string GetLabel(GraphData graph) {
            return GuiHelper.IsNullOrEmptyString(graph.Label) ? graph.Name : TrimColon(graph.Label);
        }

        private string GetLabel(SourceData source) {
            string result = GuiHelper.IsNullOrEmptyString(source.Label) ? source.Name : TrimColon(source.Label);
            return result + GetLineType(source.LineType);
        }

        private string GetLabel(WaveFormData waveform) {
            string result = GuiHelper.IsNullOrEmptyString(waveform.Label) ? waveform.Name : TrimColon(waveform.Label);
            return result + GetLineType(waveform.LineType);
        }

        private string GetLabel(SourceValueData variable) {
            string label = GuiHelper.IsNullOrEmptyString(variable.Label) ? variable.Name : TrimColon(variable.Label);
            string unit = variable.Unit.Trim();
            // The unit is trimmed and shown in brackets only when something remains. For example,
            // label "Temp:" with unit " degC " gives "Temp [degC]".
            if (!GuiHelper.IsNullOrEmptyString(unit)) {
                label += string.Format(" [{0}]", unit);
            }
            return label;
        }

        private string GetLabel(AxisData axis) {
            string label = GuiHelper.IsNullOrEmptyString(axis.Label) ? axis.Name : TrimColon(axis.Label);
            string unit = axis.Unit.Trim();
            if (!GuiHelper.IsNullOrEmptyString(unit)) {
                label += string.Format(" [{0}]", unit);
            }
            return label;
        }

        private string GetAxisReference(AxisData axis) {
            if (axis != null) {
                // Unlike GetLabel(AxisData), no unit is appended, so the reference is just the
                // axis label or name.
                if (!GuiHelper.IsNullOrEmptyString(axis.Label)) {
                    return TrimColon(axis.Label);
                }
                return axis.Name;
            }
            return InferredAxisLabel;
        }

        #endregion

    }

}
