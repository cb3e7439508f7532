/*
 * Plain data holders that a chart or graph item fills for its legend, plus the two control
 * interfaces that receive them. A ChartData owns its sources and axes, and each source owns its
 * values and refers to a y axis. A GraphData owns its waveforms and axes and keeps one x axis
 * apart. The list properties are created in the constructors and have private setters, so callers
 * add to them and never find them null.
 */
using System.Collections.Generic;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Data.Presentation
{
    // What a chart or a graph shows, as its legend reads it: the EDD item's texts, its sources or
    // waveforms and its axes.

    public class AxisData
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Help { get; set; }
    }

    public class SourceValueData
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Help { get; set; }
    }

    public class SourceData
    {
        public SourceData()
        {
            // Created here and kept by the private setter, so Values is never null and stays the
            // same list for the object's lifetime.
            Values = new List<SourceValueData>();
        }

        public string Label { get; set; }
        public string Name { get; set; }
        public string Help { get; set; }
        /// <summary>
        /// Color is a struct, so an unset line color is the default Color value, Color.Empty,
        /// rather than null.
        /// </summary>
        public Color LineColor { get; set; }
        public int DataLineIndex { get; set; }
        public List<SourceValueData> Values { get; private set; }
        /// <summary>
        /// Holds an axis object by reference; nothing here ties it to an entry of ChartData.Axes.
        /// </summary>
        public AxisData YAxis { get; set; }
        public EddLineKind LineType { get; set; }
    }

    public class ChartData
    {
        public ChartData()
        {
            // Both lists start empty and can't be replaced from outside, only filled.
            Sources = new List<SourceData>();
            Axes = new List<AxisData>();
        }

        public string Label { get; set; }
        public string Name { get; set; }
        public string Help { get; set; }
        public List<SourceData> Sources { get; private set; }
        public List<AxisData> Axes { get; private set; }
        public EddChartType ChartType { get; set; }
    }

    public class WaveFormData
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Help { get; set; }
        public Color LineColor { get; set; }
        public int DataLineIndex { get; set; }
        public AxisData YAxis { get; set; }
        public EddLineKind LineType { get; set; }
    }

    public class GraphData
    {
        public GraphData()
        {
            WaveForms = new List<WaveFormData>();
            Axes = new List<AxisData>();
        }

        public string Label { get; set; }
        public string Name { get; set; }
        public string Help { get; set; }
        public List<WaveFormData> WaveForms { get; private set; }
        /// <summary>
        /// The single x axis is held apart from the Axes list.
        /// </summary>
        public AxisData XAxis { get; set; }
        public List<AxisData> Axes { get; private set; }
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Controls
{
    /// <summary>The control of a chart item of a menu: draws the current values of its sources.</summary>
    public interface IEddChartControl : IGuiControl, System.IDisposable
    {
        /// <summary>
        /// The chart description and the jagged array of numbers arrive together in one call.
        /// </summary>
        void SetData(ZenbeFen.Frameworks.GenericUI.Data.Presentation.ChartData data, double[][] values);
    }

    /// <summary>The control of a graph item of a menu: draws its waveforms through their points.</summary>
    public interface IEddGraphControl : IGuiControl, System.IDisposable
    {
        /// <summary>
        /// The x and y numbers come as two separate jagged arrays alongside the graph description.
        /// </summary>
        void SetData(ZenbeFen.Frameworks.GenericUI.Data.Presentation.GraphData data, double[][] xValues, double[][] yValues);
    }
}
