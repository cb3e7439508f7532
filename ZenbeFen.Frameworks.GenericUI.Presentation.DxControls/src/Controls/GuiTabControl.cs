/*
 * Wraps a DevExpress tab control so it meets the generic GUI tab-control interface and takes part
 * in the arranged-element layout system. Bounds, visibility, window messages and layout
 * initialization are routed through a lazily created arranged element, which also holds the
 * AutoSize state that is pushed down to every page. Page additions are handled with layout
 * suspended on the control and, for GuiTabPage instances, on the page too. The base page-changing
 * and page-changed notifications are turned into Deselecting/Selecting and Deselected/Selected
 * events, and a cancel raised in the first pair vetoes the base selection change.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms; 
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls {
	public class GuiTabControl : XtraTabControl, IGuiTabControl, IGuiArrangedElementSupport {

		/// <summary>
		/// Stays null until the first read of ArrangedElementImpl creates it, so read it through
		/// that property rather than directly.
		/// </summary>
		private ArrangedElement _ArrangedElement = null;

		public GuiTabControl() {
			Text = "GuiTabControl";
			// Reading ArrangedElementImpl here creates the arranged element during construction,
			// so a subclass override of CreateArrangedElement runs before that subclass's own
			// constructor body.
			ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;

		    ShowHeaderFocus = DefaultBoolean.True;
            // Keeps TabStop in step with the page count on every add or remove.
            TabPages.CollectionChanged += OnTabPagesCollectionChanged;

            // The color is stored but switched off; TabHeaderVisible turns UseBackColor on only
            // when headers are hidden.
            Appearance.BackColor = Color.FromArgb(247, 245, 241);
            Appearance.Options.UseBackColor = false;
            ToolTipController = new GuiToolTipController();
		}

		protected virtual ArrangedElement CreateArrangedElement() {
			return new GuiTabControlArrangedElement(this);
		}

		protected override void InitLayout() {
			base.InitLayout();
			ArrangedElementImpl.InitLayout();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
			// The base implementation is handed over as a delegate, and the arranged element
			// performs the real bounds change through it.
			ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified, base.SetBoundsCore);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void SetVisibleCore(bool value) {
			ArrangedElementImpl.SetVisibleCore(value, base.SetVisibleCore);
		}

		protected override void OnVisibleChanged(EventArgs e) {
			ArrangedElementImpl.OnVisibleChanged(e, base.OnVisibleChanged);
		}

		protected override void WndProc(ref Message m) {
			ArrangedElementImpl.WndProc(ref m, base.WndProc);
		}

        protected override CreateParams CreateParams {
            get
            {
                // Each query of the window parameters is trace-logged, then a fixed extended style
                // bit is ORed into the base result.
                Log.Trace(this, "-->get_CreateParams()");
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle = (createParams.ExStyle | 65536);
                return createParams;
            }
        }

        protected override XtraTabPageCollection CreateTabCollection() {
            return new GuiTabPageCollection(this);
        }

        protected override void UpdatePageSize() {
            // The view info is recomputed against the current bounds first, so the base page
            // resize works from fresh header layout.
            ViewInfo.CalcViewInfo(base.Bounds, null);
            base.UpdatePageSize();
        }

        protected override void OnTagPagesCollectionChanged(object sender, CollectionChangeEventArgs e) {
            // The control's layout stays suspended for the whole handler, including the base
            // processing, and is resumed once at the end.
            ArrangedElementImpl.SuspendLayout();
            GuiTabPage guiTabPage = null;
            if(e.Action == CollectionChangeAction.Add) {
                IGuiTabPage tabPage = e.Element as IGuiTabPage;
                if(tabPage != null) {

                    // A GuiTabPage gets the display rectangle as its bounds and inherits AutoSize
                    // while its own layout is suspended. That suspension is lifted only after the
                    // base has handled the addition, so these assignments do not each trigger a
                    // layout.
                    guiTabPage = e.Element as GuiTabPage;
                    if(guiTabPage != null) {
                        // Begin suspend
                        guiTabPage.ArrangedElementImpl.SuspendLayout();
                        // Assign bounds
                        guiTabPage.Bounds = this.DisplayRectangle;
                        // Automatic size mode
                        guiTabPage.AutoSize = AutoSize;
                    }
                    else {
                        // Automatic size mode
                        tabPage.AutoSize = AutoSize;
                    }
                }
            }
            // Perform
            base.OnTagPagesCollectionChanged(sender, e);
            // End suspend
            if(guiTabPage != null) {
                guiTabPage.ArrangedElementImpl.ResumeLayout();
            }
            ArrangedElementImpl.ResumeLayout();
        }
    
        /// <summary>
        /// The base runs first, so its cancel decision holds. Deselecting is raised for the
        /// previous page only if nothing has cancelled yet. Selecting is raised for the new page
        /// only if Deselecting did not cancel. Pages that are not IGuiTabPage raise neither event.
        /// </summary>
        protected override void OnSelectedPageChanging(object sender, ViewInfoTabPageChangingEventArgs e) {
            // Let the base class process the event
            base.OnSelectedPageChanging(sender, e);
            // Deselecting
            if (e.Cancel == false) {
                IGuiTabPage tabPage = e.PrevPage as IGuiTabPage;
                if (tabPage != null) {
                    // The args are seeded with the current Cancel value, which is false here, so a
                    // handler sets Cancel to true to veto.
                    GuiTabControlCancelEventArgs e2 = new GuiTabControlCancelEventArgs(tabPage, this.TabPages.IndexOf((XtraTabPage)tabPage), e.Cancel, GuiTabControlAction.Deselecting);
                    OnDeselecting(e2);
                    // Copying the value back lets a handler's veto stop the base selection change.
                    e.Cancel = e2.Cancel;
                }
            }
            // Selecting
            if (e.Cancel == false) {
            	IGuiTabPage tabPage = e.Page as IGuiTabPage;
                if (tabPage != null) {
                    GuiTabControlCancelEventArgs e2 = new GuiTabControlCancelEventArgs(tabPage, this.TabPages.IndexOf((XtraTabPage)tabPage), e.Cancel, GuiTabControlAction.Selecting);
                    OnSelecting(e2);
                    e.Cancel = e2.Cancel;
                }
            }
        }

        /// <summary>
        /// Deselected is raised only when the previous page is an IGuiTabPage, but Selected is
        /// always raised. When the new page is null or not an IGuiTabPage, its args carry a null
        /// page and index -1.
        /// </summary>
        protected override void OnSelectedPageChanged(object sender, ViewInfoTabPageChangedEventArgs e) {
            // Let the base class process the event
            base.OnSelectedPageChanged(sender, e);
            // Deselected
            IGuiTabPage tabPage = e.PrevPage as IGuiTabPage;
            if (tabPage != null) {
                GuiTabControlEventArgs e2 = new GuiTabControlEventArgs(tabPage, this.TabPages.IndexOf((XtraTabPage)tabPage), GuiTabControlAction.Deselected);
                OnDeselected(e2);
            }
            // Selected
            {
                IGuiTabPage tabPage2 = e.Page as IGuiTabPage;
                GuiTabControlEventArgs e2 = new GuiTabControlEventArgs(tabPage2, tabPage2 != null ? this.TabPages.IndexOf((XtraTabPage)tabPage2) : -1, GuiTabControlAction.Selected);
                OnSelected(e2);
            }
        }

        public event GuiTabControlCancelEventHandler Deselecting;
        public event GuiTabControlEventHandler Deselected;
        public event GuiTabControlCancelEventHandler Selecting;
        public event GuiTabControlEventHandler Selected;

        public IGuiTabPage GetTabPage(int index) {
            // A page that does not implement IGuiTabPage throws InvalidCastException here.
            return (IGuiTabPage)(object)this.TabPages[index];
        }
        public void SelectTab(int index) {
            this.SelectedIndex = index;
        }
        public void SelectTab(IGuiTabPage page) {
            // Goes through the SelectedTab setter, so a page that is not an XtraTabPage is
            // ignored.
            this.SelectedTab = page;
        }

        public GuiTabAlignment Alignment {
            get {
                // Any header location other than Left, Right or Bottom reads as Top.
                switch(this.HeaderLocation) {
                    case TabHeaderLocation.Left: return GuiTabAlignment.Left;
                    case TabHeaderLocation.Right: return GuiTabAlignment.Right;
                    case TabHeaderLocation.Bottom: return GuiTabAlignment.Bottom;
                    default: return GuiTabAlignment.Top;
                }
            }
            set {
                GuiTabAlignment newValue = value;
                // Any value other than Left, Right or Bottom is mapped to Top.
                switch(newValue) {
                    case GuiTabAlignment.Left: {
                        this.HeaderLocation = TabHeaderLocation.Left;
                        break;
                    }
                    case GuiTabAlignment.Right: {
                        this.HeaderLocation = TabHeaderLocation.Right;
                        break;
                    }
                    case GuiTabAlignment.Bottom: {
                        this.HeaderLocation = TabHeaderLocation.Bottom;
                        break;
                    }
                    default: {
                        this.HeaderLocation = TabHeaderLocation.Top;
                        break;
                    }
                }
            }
        }
        public bool Multiline {
            get {
                // Only an explicit True counts, so DefaultBoolean.Default reads as false.
                return this.MultiLine == DefaultBoolean.True;
            }
            set {
                this.MultiLine = value ? DefaultBoolean.True : DefaultBoolean.False;
            }
        }
        public int SelectedIndex {
            get {
                return this.SelectedTabPageIndex;
            }
            set {
                this.SelectedTabPageIndex = value;
            }
        }
        public IGuiTabPage SelectedTab {
            get {
                // Yields null when no page is selected, and throws if the selected page does not
                // implement IGuiTabPage.
                return (IGuiTabPage)(object)this.SelectedTabPage;
            }
            set {
                // A null value or a value that is not an XtraTabPage leaves the selection
                // unchanged without error.
                XtraTabPage tabPage = value as XtraTabPage;
                if(tabPage != null) {
                    this.SelectedTabPage = tabPage;
                }
            }
        }

        public int TabCount {
            get {
                return TabPages.Count;
            }
        }
        IGuiTabPageCollection IGuiTabControl.TabPages {
            get {
                // The cast succeeds only if the collection built by CreateTabCollection implements
                // IGuiTabPageCollection.
                return (IGuiTabPageCollection)(object)this.TabPages;
            }
        }

        public IGuiTabPage[] GetSelectableTabPages() {
            // A disposed or disposing control yields an empty array. Otherwise pages are kept in
            // collection order when they are neither disposed nor disposing and are both visible
            // and enabled. For example, pages A (hidden), B and C (disabled) yield only B.
            if(IsDisposed == false && Disposing == false) {
                ArrayList list = new ArrayList();
                foreach(XtraTabPage tabPage in this.TabPages) {
                    // Check the tab page
                    if(tabPage != null && tabPage.IsDisposed == false && tabPage.Disposing == false &&
                        tabPage.PageVisible == true && tabPage.PageEnabled == true) {
                        list.Add(tabPage);
                    }
                }
                // Typed ToArray throws InvalidCastException if a qualifying page does not
                // implement IGuiTabPage.
                return (IGuiTabPage[])list.ToArray(typeof(IGuiTabPage));
            }
            else {
                return new IGuiTabPage[0];
            }
        }
        public bool TabHeaderVisible {
            get {
                // Default counts as visible; only an explicit False reports hidden headers.
                return this.ShowTabHeader != DefaultBoolean.False;
            }
            set {
                // The header, border, paint-style and back-color changes are batched so the
                // control refreshes once. Hiding headers also removes both borders, switches to
                // the Standard paint style and enables the back color set in the constructor.
                this.BeginUpdate();
                this.ShowTabHeader = value ? DefaultBoolean.True : DefaultBoolean.False;
                this.BorderStyle = value ? BorderStyles.Default : BorderStyles.NoBorder;
                this.BorderStylePage = value ? BorderStyles.Default : BorderStyles.NoBorder;
                this.PaintStyleName = value ? "Default" : "Standard";
                Appearance.Options.UseBackColor = !value;
                this.EndUpdate();
            }
        }
        public ArrangedElement ArrangedElementImpl {
            get {
                // Created on first use through the virtual factory, so every caller, including the
                // constructor, shares one instance.
                if(this._ArrangedElement == null) {
                    this._ArrangedElement = CreateArrangedElement();
                }
                return this._ArrangedElement;
            }
        }
        public bool AutoSize {
            get {
                return this.ArrangedElementImpl.AutoSize;
            }
            set {
                // Nothing happens when the value is unchanged. Pages are updated while the
                // control's layout is suspended, so the control lays out once on resume instead of
                // once per page.
                if(this.ArrangedElementImpl.AutoSize != value) {
                    this.ArrangedElementImpl.SuspendLayout();
                    this.ArrangedElementImpl.AutoSize = value;
                    // GuiTabPage pages are set through their arranged element. Other IGuiTabPage
                    // pages get the value through the interface, as in the add handler.
                    foreach (XtraTabPage page in this.TabPages) {
                        GuiTabPage tabPage = page as GuiTabPage;
                        if (tabPage != null) {
                            tabPage.ArrangedElementImpl.SuspendLayout();
                            tabPage.ArrangedElementImpl.AutoSize = value;
                            tabPage.ArrangedElementImpl.ResumeLayout();
                        }
                        else {
                            IGuiTabPage guiPage = page as IGuiTabPage;
                            if (guiPage != null) {
                                guiPage.AutoSize = value;
                            }
                        }
                    }
                    this.ArrangedElementImpl.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// The delegate is copied to a local so that a handler unsubscribing between the null check
        /// and the call cannot cause a null invocation. The other raise methods follow the same
        /// pattern.
        /// </summary>
        protected virtual void OnDeselecting(GuiTabControlCancelEventArgs e) {
            GuiTabControlCancelEventHandler handler = Deselecting;
            if (handler != null) {
                handler(this, e);
            }
        }

        protected virtual void OnDeselected(GuiTabControlEventArgs e) {
            GuiTabControlEventHandler handler = Deselected;
            if (handler != null) {
                handler(this, e);
            }
        }

        protected virtual void OnSelecting(GuiTabControlCancelEventArgs e) {
            GuiTabControlCancelEventHandler handler = Selecting;
            if (handler != null) {
                handler(this, e);
            }
        }

        protected virtual void OnSelected(GuiTabControlEventArgs e) {
            GuiTabControlEventHandler handler = Selected;
            if (handler != null) {
                handler(this, e);
            }
        }

        private void OnTabPagesCollectionChanged(object sender, CollectionChangeEventArgs e) {
            // TabStop is on only with two or more pages; with zero or one page, tab navigation
            // skips the control.
            base.TabStop = TabPages.Count > 1;
        }

        /// <summary>
        /// These explicit interface members forward straight to the inherited Control members.
        /// </summary>
        string IGuiControl.Name {
            get {
                return base.Name;
            }
            set {
                base.Name = value;
            }
        }

        bool IGuiControl.Enabled {
            get {
                return base.Enabled;
            }
            set {
                base.Enabled = value;
            }
        }

        bool IGuiControl.Visible {
            get {
                return base.Visible;
            }
            set {
                base.Visible = value;
            }
        }

        event EventHandler IGuiControl.Click {
            add {
                base.Click += value;
            }
            remove {
                base.Click -= value;
            }
        }

        event EventHandler IGuiControl.EnabledChanged {
            add {
                base.EnabledChanged += value;
            }
            remove {
                base.EnabledChanged -= value;
            }
        }

        event EventHandler IGuiControl.VisibleChanged {
            add {
                base.VisibleChanged += value;
            }
            remove {
                base.VisibleChanged -= value;
            }
        }

        bool IDisposedProperty.IsDisposed {
            get {
                return base.IsDisposed;
            }
        }

        /// <summary>
        /// Reports children while any page exists, and computes the preferred size from the layout
        /// engine with borders and padding accounted for.
        /// </summary>
        public class GuiTabControlArrangedElement : ArrangedElement {

            public GuiTabControlArrangedElement(GuiTabControl control) : base(control) {
                this.ExtendedLayoutEventsEnabled = true;
            }

            public override bool HasChildren {
                get {
                    return ((GuiTabControl)Control).TabCount > 0;
                }
            }

            // This method will return the preferred 
            // size of the control
            internal override Size GetPreferredSizeCore(Size proposedSize) {
                // The border size is the frame added around an empty client area plus padding. It
                // is removed from the proposal before the engine runs and added back afterwards.
                // For example, a 300x200 proposal with a 4x4 frame and 6x6 padding asks the engine
                // for 290x190, and an engine result of 250x150 yields 260x160.
                Size bordersSize = this.SizeFromClientSize(Size.Empty) + Padding.Size;
                return LayoutEngine.GetPreferredSize(this, proposedSize - bordersSize) + bordersSize;
            }
        }
    }
}
