// Stand-in for the DevExpress WinForms suite (commercial, not in the repo): a status bar of static text items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>How a static item is sized: to its Width, to its text, or to the room left.</summary>
    public enum BarStaticItemSize
    {
        None,
        Content,
        Spring
    }

    /// <summary>An item of a bar.</summary>
    public class BarItem : Component
    {
        private string _Caption = string.Empty;

        public string Name { get; set; }

        public object Tag { get; set; }

        /// <summary>The text shown in the bar.</summary>
        public string Caption
        {
            get { return _Caption; }
            set
            {
                _Caption = value ?? string.Empty;
                if (Bar != null)
                {
                    Bar.Invalidate();
                }
            }
        }

        internal Bar Bar { get; set; }
    }

    /// <summary>An item that shows a text.</summary>
    public class BarStaticItem : BarItem
    {
        public BarStaticItem()
        {
            AutoSize = BarStaticItemSize.Content;
            Width = 32;
        }

        public BarStaticItemSize AutoSize { get; set; }

        /// <summary>The width when AutoSize is None.</summary>
        public int Width { get; set; }
    }

    /// <summary>A bar, here a plain control (a status bar at the bottom unless docked otherwise) that draws its items side by side.</summary>
    public class Bar : Control
    {
        private readonly List<BarItem> _Items = new List<BarItem>();

        public Bar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
            Dock = DockStyle.Bottom;
            Height = Font.Height + 8;
        }

        public void AddItem(BarItem item)
        {
            item.Bar = this;
            _Items.Add(item);
            Invalidate();
        }

        public void RemoveItem(BarItem item)
        {
            item.Bar = null;
            _Items.Remove(item);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
            int[] widths = new int[_Items.Count];
            int used = 0;
            int springs = 0;
            for (int i = 0; i < _Items.Count; i++)
            {
                BarStaticItem item = _Items[i] as BarStaticItem;
                BarStaticItemSize size = item != null ? item.AutoSize : BarStaticItemSize.Content;
                widths[i] = size == BarStaticItemSize.None ? item.Width : size == BarStaticItemSize.Content ? TextRenderer.MeasureText(_Items[i].Caption, Font).Width + 10 : 0;
                used += widths[i];
                springs += size == BarStaticItemSize.Spring ? 1 : 0;
            }
            int x = 2;
            for (int i = 0; i < _Items.Count; i++)
            {
                BarStaticItem item = _Items[i] as BarStaticItem;
                int width = item != null && item.AutoSize == BarStaticItemSize.Spring ? Math.Max(0, (Width - 4 - used) / springs) : widths[i];
                Rectangle bounds = new Rectangle(x, 1, width, Height - 1);
                TextRenderer.DrawText(g, _Items[i].Caption, Font, Rectangle.Inflate(bounds, -4, 0), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x += width;
                g.DrawLine(SystemPens.ControlDark, x - 1, 4, x - 1, Height - 4);
            }
        }
    }
}
