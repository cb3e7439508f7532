// Stand-in for the DevExpress WinForms suite (commercial, not in the repo): the tab control, drawing its own page headers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    /// <summary>The side of the tab control that shows the page headers.</summary>
    public enum TabHeaderLocation
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>Before another page is selected; Cancel keeps the current one.</summary>
    public class TabPageChangingEventArgs : CancelEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; private set; }

        public XtraTabPage Page { get; private set; }
    }

    /// <summary>After another page was selected.</summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; private set; }

        public XtraTabPage Page { get; private set; }
    }

    /// <summary>A page of a tab control; its text is the header's.</summary>
    public class XtraTabPage : Panel
    {
        private bool _PageVisible = true;
        private bool _PageEnabled = true;

        /// <summary>False: the page has no header and cannot be selected.</summary>
        public bool PageVisible
        {
            get { return _PageVisible; }
            set { _PageVisible = value; OnPageChanged(); }
        }

        /// <summary>False: the header is greyed and the page cannot be selected by the user.</summary>
        public bool PageEnabled
        {
            get { return _PageEnabled; }
            set { _PageEnabled = value; OnPageChanged(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnPageChanged();
        }

        private void OnPageChanged()
        {
            XtraTabControl tabControl = Parent as XtraTabControl;
            if (tabControl != null)
            {
                tabControl.LayoutChanged();
            }
        }
    }

    /// <summary>The pages of a tab control; CollectionChanged tells of each change.</summary>
    public class XtraTabPageCollection : CollectionBase
    {
        public XtraTabPageCollection(XtraTabControl tabControl)
        {
            TabControl = tabControl;
        }

        public event CollectionChangeEventHandler CollectionChanged;

        public XtraTabControl TabControl { get; private set; }

        public XtraTabPage this[int index]
        {
            get { return (XtraTabPage)List[index]; }
        }

        public void Add(XtraTabPage page)
        {
            List.Add(page);
        }

        public void Insert(int index, XtraTabPage page)
        {
            List.Insert(index, page);
        }

        public void Remove(XtraTabPage page)
        {
            List.Remove(page);
        }

        public int IndexOf(XtraTabPage page)
        {
            return List.IndexOf(page);
        }

        public bool Contains(XtraTabPage page)
        {
            return List.Contains(page);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
        }

        protected override void OnClearComplete()
        {
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
        {
            CollectionChangeEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Pages with headers on one side; a click on a header, or the arrow keys, select its page.
    /// Each change of page goes through OnSelectedPageChanging, which may cancel it, and
    /// OnSelectedPageChanged.
    /// </summary>
    public class XtraTabControl : Control
    {
        private XtraTabPage _SelectedPage;
        private TabHeaderLocation _HeaderLocation = TabHeaderLocation.Top;
        private DefaultBoolean _MultiLine = DefaultBoolean.Default;
        private DefaultBoolean _ShowTabHeader = DefaultBoolean.Default;
        private BorderStyles _BorderStyle = BorderStyles.Default;
        private BorderStyles _BorderStylePage = BorderStyles.Default;
        private int _UpdateCount;

        public XtraTabControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            ShowHeaderFocus = DefaultBoolean.Default;
            PaintStyleName = "Default";
            ViewInfo = new XtraTabViewInfo(this);
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { Appearance.ApplyTo(this); Invalidate(); };
            TabPages = CreateTabCollection();
            TabPages.CollectionChanged += delegate(object sender, CollectionChangeEventArgs e) { OnTagPagesCollectionChanged(sender, e); };
        }

        public event TabPageChangingEventHandler SelectedPageChanging;

        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPageCollection TabPages { get; private set; }

        public XtraTabViewInfo ViewInfo { get; private set; }

        public AppearanceObject Appearance { get; private set; }

        /// <summary>Shows the tooltips of the control; kept for the pages' owners.</summary>
        public ToolTipController ToolTipController { get; set; }

        /// <summary>A focus frame on the selected header while the control has the focus (unless False).</summary>
        public DefaultBoolean ShowHeaderFocus { get; set; }

        /// <summary>The name of the look; this control has one look.</summary>
        public string PaintStyleName { get; set; }

        public TabHeaderLocation HeaderLocation
        {
            get { return _HeaderLocation; }
            set { _HeaderLocation = value; LayoutChanged(); }
        }

        /// <summary>True: top and bottom headers that do not fit wrap into more rows.</summary>
        public DefaultBoolean MultiLine
        {
            get { return _MultiLine; }
            set { _MultiLine = value; LayoutChanged(); }
        }

        /// <summary>False hides the headers.</summary>
        public DefaultBoolean ShowTabHeader
        {
            get { return _ShowTabHeader; }
            set { _ShowTabHeader = value; LayoutChanged(); }
        }

        /// <summary>The border around the whole control.</summary>
        public BorderStyles BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; LayoutChanged(); }
        }

        /// <summary>The border around the page area.</summary>
        public BorderStyles BorderStylePage
        {
            get { return _BorderStylePage; }
            set { _BorderStylePage = value; LayoutChanged(); }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return _SelectedPage; }
            set
            {
                if (value != _SelectedPage && (value == null || TabPages.Contains(value)))
                {
                    ChangeSelectedPage(value);
                }
            }
        }

        /// <summary>The index of the selected page, -1 for none; an index out of range is ignored.</summary>
        public int SelectedTabPageIndex
        {
            get { return _SelectedPage == null ? -1 : TabPages.IndexOf(_SelectedPage); }
            set
            {
                if (value >= 0 && value < TabPages.Count)
                {
                    SelectedTabPage = TabPages[value];
                }
            }
        }

        /// <summary>The page area.</summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                if (ViewInfo == null)
                {
                    return base.DisplayRectangle;
                }
                ViewInfo.CalcViewInfo(Bounds, null);
                return ViewInfo.PageClientBounds;
            }
        }

        internal bool HeaderVisible
        {
            get { return _ShowTabHeader != DefaultBoolean.False; }
        }

        public void BeginUpdate()
        {
            _UpdateCount++;
        }

        public void EndUpdate()
        {
            _UpdateCount--;
            LayoutChanged();
        }

        /// <summary>Works out the headers and the page area again, sizes the pages and redraws.</summary>
        public void LayoutChanged()
        {
            if (_UpdateCount > 0 || TabPages == null)
            {
                return;
            }
            ViewInfo.CalcViewInfo(Bounds, null);
            UpdatePageSize();
            Invalidate();
        }

        protected virtual XtraTabPageCollection CreateTabCollection()
        {
            return new XtraTabPageCollection(this);
        }

        /// <summary>Gives the pages the page area that the view info worked out.</summary>
        protected virtual void UpdatePageSize()
        {
            foreach (XtraTabPage page in TabPages)
            {
                page.Bounds = ViewInfo.PageClientBounds;
            }
        }

        /// <summary>Takes added pages in as child controls, lets removed ones go, and keeps a page selected.</summary>
        protected virtual void OnTagPagesCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            XtraTabPage page = e.Element as XtraTabPage;
            if (e.Action == CollectionChangeAction.Add && page != null)
            {
                page.Visible = false;
                Controls.Add(page);
            }
            foreach (Control control in new ArrayList(Controls))
            {
                XtraTabPage child = control as XtraTabPage;
                if (child != null && !TabPages.Contains(child))
                {
                    Controls.Remove(child);
                }
            }
            if (_SelectedPage != null && !TabPages.Contains(_SelectedPage))
            {
                _SelectedPage = null;
            }
            if (_SelectedPage == null && TabPages.Count > 0)
            {
                ChangeSelectedPage(TabPages[0]);
            }
            LayoutChanged();
        }

        protected virtual void OnSelectedPageChanging(object sender, ViewInfoTabPageChangingEventArgs e)
        {
            TabPageChangingEventHandler handler = SelectedPageChanging;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnSelectedPageChanged(object sender, ViewInfoTabPageChangedEventArgs e)
        {
            TabPageChangedEventHandler handler = SelectedPageChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            if (_BorderStyle != BorderStyles.NoBorder)
            {
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
            if (_BorderStylePage != BorderStyles.NoBorder)
            {
                Rectangle page = Rectangle.Inflate(ViewInfo.PageClientBounds, 1, 1);
                ControlPaint.DrawBorder(g, page, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
            for (int i = 0; i < ViewInfo.HeaderPages.Count; i++)
            {
                XtraTabPage page = ViewInfo.HeaderPages[i];
                Rectangle header = ViewInfo.HeaderBounds[i];
                bool selected = page == _SelectedPage;
                g.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, header);
                ControlPaint.DrawBorder(g, header, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                Color color = page.PageEnabled && Enabled ? ForeColor : SystemColors.GrayText;
                TextRenderer.DrawText(g, page.Text, Font, header, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                if (selected && Focused && ShowHeaderFocus != DefaultBoolean.False)
                {
                    ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(header, -3, -3));
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            for (int i = 0; i < ViewInfo.HeaderPages.Count; i++)
            {
                if (ViewInfo.HeaderBounds[i].Contains(e.Location) && ViewInfo.HeaderPages[i].PageEnabled)
                {
                    SelectedTabPage = ViewInfo.HeaderPages[i];
                    if (TabStop)
                    {
                        Focus();
                    }
                }
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int step = e.KeyCode == Keys.Left || e.KeyCode == Keys.Up ? -1 : e.KeyCode == Keys.Right || e.KeyCode == Keys.Down ? 1 : 0;
            List<XtraTabPage> pages = ViewInfo.HeaderPages;
            for (int i = pages.IndexOf(_SelectedPage) + step; step != 0 && i >= 0 && i < pages.Count; i += step)
            {
                if (pages[i].PageEnabled)
                {
                    SelectedTabPage = pages[i];
                    break;
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutChanged();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutChanged();
        }

        private void ChangeSelectedPage(XtraTabPage page)
        {
            XtraTabPage prevPage = _SelectedPage;
            ViewInfoTabPageChangingEventArgs changing = new ViewInfoTabPageChangingEventArgs(prevPage, page);
            OnSelectedPageChanging(this, changing);
            if (changing.Cancel)
            {
                return;
            }
            _SelectedPage = page;
            LayoutChanged();
            if (page != null)
            {
                page.Visible = true;
            }
            if (prevPage != null && prevPage != page && !prevPage.IsDisposed)
            {
                prevPage.Visible = false;
            }
            OnSelectedPageChanged(this, new ViewInfoTabPageChangedEventArgs(prevPage, page));
        }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>A change of page is asked for, as the control tells it to its descendants.</summary>
    public class ViewInfoTabPageChangingEventArgs : TabPageChangingEventArgs
    {
        public ViewInfoTabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page)
            : base(prevPage, page)
        {
        }
    }

    /// <summary>A change of page was made, as the control tells it to its descendants.</summary>
    public class ViewInfoTabPageChangedEventArgs : TabPageChangedEventArgs
    {
        public ViewInfoTabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
            : base(prevPage, page)
        {
        }
    }

    /// <summary>Where a tab control's headers and page area are.</summary>
    public class XtraTabViewInfo
    {
        private readonly XtraTabControl _TabControl;

        internal XtraTabViewInfo(XtraTabControl tabControl)
        {
            _TabControl = tabControl;
            HeaderPages = new List<XtraTabPage>();
            HeaderBounds = new List<Rectangle>();
        }

        /// <summary>The area of the pages, in client coordinates.</summary>
        public Rectangle PageClientBounds { get; private set; }

        internal List<XtraTabPage> HeaderPages { get; private set; }

        internal List<Rectangle> HeaderBounds { get; private set; }

        /// <summary>Works out the headers and the page area for a control of the given bounds.</summary>
        public void CalcViewInfo(Rectangle bounds, Graphics g)
        {
            HeaderPages.Clear();
            HeaderBounds.Clear();
            Rectangle client = new Rectangle(Point.Empty, bounds.Size);
            if (_TabControl.BorderStyle != BorderStyles.NoBorder)
            {
                client.Inflate(-1, -1);
            }
            Rectangle pages = client;
            if (_TabControl.HeaderVisible)
            {
                foreach (XtraTabPage page in _TabControl.TabPages)
                {
                    if (page.PageVisible)
                    {
                        HeaderPages.Add(page);
                    }
                }
                pages = PlaceHeaders(client);
            }
            if (_TabControl.BorderStylePage != BorderStyles.NoBorder)
            {
                pages.Inflate(-1, -1);
            }
            PageClientBounds = new Rectangle(pages.X, pages.Y, Math.Max(0, pages.Width), Math.Max(0, pages.Height));
        }

        /// <summary>Places the headers on their side of the client area and gives back what is left.</summary>
        private Rectangle PlaceHeaders(Rectangle client)
        {
            Font font = _TabControl.Font;
            int height = font.Height + 8;
            TabHeaderLocation location = _TabControl.HeaderLocation;
            if (location == TabHeaderLocation.Left || location == TabHeaderLocation.Right)
            {
                int width = 0;
                foreach (XtraTabPage page in HeaderPages)
                {
                    width = Math.Max(width, TextRenderer.MeasureText(page.Text, font).Width + 16);
                }
                int x = location == TabHeaderLocation.Left ? client.Left : client.Right - width;
                for (int i = 0; i < HeaderPages.Count; i++)
                {
                    HeaderBounds.Add(new Rectangle(x, client.Top + 2 + i * height, width, height));
                }
                return location == TabHeaderLocation.Left
                    ? new Rectangle(client.Left + width, client.Top, client.Width - width, client.Height)
                    : new Rectangle(client.Left, client.Top, client.Width - width, client.Height);
            }
            // Single-line top or bottom headers that don't fit run on past the client's right edge
            // in this stub, while the DevExpress control shows header buttons to scroll through
            // them.
            bool multiLine = _TabControl.MultiLine == DefaultBoolean.True;
            int left = client.Left + 2;
            int row = 0;
            foreach (XtraTabPage page in HeaderPages)
            {
                int width = TextRenderer.MeasureText(page.Text, font).Width + 16;
                if (multiLine && left > client.Left + 2 && left + width > client.Right)
                {
                    left = client.Left + 2;
                    row++;
                }
                HeaderBounds.Add(new Rectangle(left, client.Top + row * height, width, height));
                left += width;
            }
            int strip = HeaderPages.Count > 0 ? (row + 1) * height : 0;
            if (location == TabHeaderLocation.Bottom)
            {
                for (int i = 0; i < HeaderBounds.Count; i++)
                {
                    Rectangle header = HeaderBounds[i];
                    header.Y += client.Height - strip;
                    HeaderBounds[i] = header;
                }
                return new Rectangle(client.Left, client.Top, client.Width, client.Height - strip);
            }
            return new Rectangle(client.Left, client.Top + strip, client.Width, client.Height - strip);
        }
    }
}
