/*
 * Lays out presentation components as rows of a six-column table. Row 0 holds one 1x1 spacer per
 * column. UpdateContent wraps each supported component in a LayoutElement subclass chosen by its
 * interface. RenderContent then numbers the elements from row 1 upward, resizes the row styles and
 * switches each element's CanUpdateLayout on. Switching it on subscribes the element to its
 * component's LayoutChanged event, hands over the panel's LayoutController and places its controls
 * through UpdateLayout, which reads the element's Position and the panel's
 * UseLabelOverEditorLayout. ClearContent and RenderContent switch elements off before renumbering,
 * which unsubscribes them, resets Position to 0 and withdraws the controller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using TableLayoutPanel = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.TableLayoutPanel;
using RowStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.RowStyle;
using ColumnStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.ColumnStyle;
using SizeType = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.SizeType;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// Parameter layout control.
    /// </summary>
    public class EddSingleColumnLayoutPanel : TableLayoutPanel
    {
        /// <summary>
        /// Column indexes read by every element's UpdateLayout. In VariableLayoutElement they also
        /// serve as tab-index offsets added to the row's base tab index.
        /// </summary>
        private static readonly int _ParameterLabelColumn = 0; // label, twice wide if UseLabelOverEditorLayout = true
        private static readonly int _ParameterSourceIconColumn = 1; // source
        private static readonly int _ParameterStatusIconColumn = 2; // parameter status
        private static readonly int _ParameterEditorColumn = 3; // editor, twice wide if UseLabelOverEditorLayout = true
        private static readonly int _ParameterUnitColumn = 4; // unit
        /// <summary>
        /// A variable's status icon goes here instead of column 2 only when its Settings exist and
        /// DefaultStatusIconPosition is false.
        /// </summary>
        private static readonly int _ParameterStatusIconNonDefaultColumn = 5; // parameter status for nonDefault = true
        /// <summary>
        /// Full-width elements start at column 0 and span all six columns. GetTabIndex multiplies
        /// Position by this count, so each row reserves six consecutive tab indexes.
        /// </summary>
        private static readonly int _ParameterColumnCount = 6;

        /// <summary>
        /// One spacer per column. ClearContent removes all children, spacers included, so
        /// RenderContent re-adds them whenever the content array changes. Dispose disposes them and
        /// sets this to null.
        /// </summary>
        private Control[] _Spacers;
        /// <summary>
        /// The element UpdateLayout methods read this on each pass. The setter re-renders the
        /// current content when the value changes.
        /// </summary>
        private bool _UseLabelOverEditorLayout;
        /// <summary>
        /// Holds the array last passed to RenderContent. Its reference identity decides whether
        /// RenderContent rebuilds the table or only renumbers the existing elements.
        /// </summary>
        private LayoutElement[] _Content;       // if equal null nothing is drawn
        /// <summary>
        /// Set at the start of Dispose. While it is true, RenderContent returns early and every
        /// LayoutElement reports IsDisposed, so nothing is placed during teardown.
        /// </summary>
        private bool _Disposing;
        /// <summary>
        /// Created once for this panel with an empty control array. Elements pass it to their
        /// controls while CanUpdateLayout is true and replace it with null when it turns false.
        /// </summary>
        private readonly LayoutController _LayoutController;

        /// <summary>
        /// Ctor.
        /// </summary>
        public EddSingleColumnLayoutPanel()
        {
            BackColor = Color.Transparent;

            // The panel starts with no content. No element lays anything out until UpdateContent
            // supplies elements and RenderContent switches them on.
            _UseLabelOverEditorLayout = false;
            _Content = null;
            _Disposing = false;
            _LayoutController = new LayoutController(this, new Control[0]);

            // add column spacers to fix issue with GuiEditorTextBox width
            _Spacers = new Control[_ParameterColumnCount];

            // 1x1 table
            // workaround: table column layout does not support AutoSize for 1x1 table, so add column spacers to fix layout issues
            ArrangedElementImpl.SuspendLayout();
            // Column, row and spacer changes are applied in one layout pass at ResumeLayout. The
            // finally block keeps SuspendLayout and ResumeLayout paired even if a step throws.
            try
            {
                ColumnCount = _ParameterColumnCount;
                RowCount = 1;
                // Row 0 has an absolute height of 1, matching the 1x1 spacers. Content rows start
                // at 1.
                RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
                for (int i = 0; i < _ParameterColumnCount; i++)
                {
                    // Every column autosizes from the controls placed in it. The spacer gives each
                    // column a control even when no element uses that column, for example the
                    // status column 5 when every icon stays in column 2.
                    ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

                    // add spacer
                    Control spacer = new ColumnSpacerControl();
                    // The name carries the column index, such as ColumnSpacer[3] for the editor
                    // column.
                    spacer.Name = String.Format("ColumnSpacer[{0}]", i);
                    // Spacer i goes to column i of row 0, the same cell RenderContent puts it back
                    // into.
                    Controls.Add(spacer, i, 0);
                    _Spacers[i] = spacer;
                }
            }
            finally
            {
                ArrangedElementImpl.ResumeLayout();
            }
        }

        /// <summary>
        /// Cleanup.
        /// </summary>
        /// <param name="disposing">If true, resource are beniog cleaned up.</param>
        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only for managed disposal. A call with disposing false goes straight to
            // the base.
            if (disposing)
            {
                // The flag is set before anything else. Events that components raise during
                // cleanup are then ignored by RenderContent, and every element reports IsDisposed.
                _Disposing = true;
                ArrangedElementImpl.SuspendLayout();
                // The null check together with clearing the field means a repeated Dispose call
                // skips the spacers.
                if (_Spacers != null)
                {
                    foreach (Control spacer in _Spacers)
                    {
                        spacer.Dispose();
                    }
                    _Spacers = null;
                }
                // Removes the table's children and switches every element off. This unsubscribes
                // their LayoutChanged handlers and passes them a null controller.
                ClearContent();
            }
            // The base class releases the control after the panel has detached its own content.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Property UseLabelOverEditorLayout.
        /// Nevessary to update the layout when variables content changed.
        /// </summary>
        public bool UseLabelOverEditorLayout
        {
            get
            {
                return _UseLabelOverEditorLayout;
            }
            set
            {
                // Work happens only on a real change. Assigning the current value does nothing.
                if (_UseLabelOverEditorLayout != value)
                {
                    _UseLabelOverEditorLayout = value;
                    // RenderContent receives the same array, so it skips clearing and only
                    // renumbers. Each element is switched off and on again, and its UpdateLayout
                    // reruns with the new flag. A variable then takes 3 rows instead of 2: with
                    // variables at rows 1 and 3, turning the flag on moves the second to row 4.
                    if (_Content != null)
                    {
                        // update layout
                        RenderContent(_Content);
                    }
                }
            }
        }

        /// <summary>
        /// Elements hand this to their controls while switched on. The edit-display, image, menu
        /// and method elements also push it again whenever their presentation raises
        /// LayoutControllerChanged.
        /// </summary>
        internal LayoutController LayoutController
        {
            get { return _LayoutController; }
        }

        /// <summary>
        /// Method UpdateContent.
        /// </summary>
        /// <param name="presentationComponent"></param>
        public void UpdateContent(IEddPresentationComponent presentationComponent)
        {
            // Wraps the single component in a one-element array. A null argument is not rejected
            // here; the type test in the collection overload skips it, which renders an empty
            // layout.
            UpdateContent(new IEddPresentationComponent[] { presentationComponent });
        }

        /// <summary>
        /// Method UpdateContent.
        /// </summary>
        /// <param name="presentationComponents"></param>
        public void UpdateContent(ICollection presentationComponents)
        {
            // A null collection fails the contract check. An empty collection is accepted and
            // leaves only the spacer row 0 and the trailing row 1.
            DbC.RequireParameterNotNull(this, presentationComponents);

            // A new array is built on every call. RenderContent therefore always sees a different
            // reference here and rebuilds the table.
            ArrayList adapters = new ArrayList();
            foreach (object o in presentationComponents)
            {
                // Entries that are not presentation components are skipped without error.
                if (o is IEddPresentationComponent)
                {
                    IEddPresentationComponent bindingItem = (IEddPresentationComponent)o;
                    LayoutElement adapter = null;
                    // The first matching test wins, in the order written here. A component
                    // implementing several of these interfaces gets the adapter of the earliest
                    // one, for example a menu adapter before a variable adapter.
                    if (o is IEddMenuPresentationComponent)
                    {
                        adapter = new MenuLayoutElement(this, bindingItem);
                    }
                    else if (o is IEddVariablePresentationComponent)
                    {
                        adapter = new VariableLayoutElement(this, bindingItem);
                    }
                    else if (o is IEddMethodPresentationComponent)
                    {
                        adapter = new MethodLayoutElement(this, bindingItem);
                    }
                    else if (o is IEddEditDisplayPresentationComponent)
                    {
                        adapter = new EditDisplayLayoutElement(this, bindingItem);
                    }
                    else if (o is IEddImagePresentationComponent)
                    {
                        adapter = new ImageLayoutElement(this, bindingItem);
                    }
                    else if (o is IEddStaticTextPresentationComponent)
                    {
                        adapter = new StaticTextLayoutElement(this, bindingItem);
                    }
                    else if (o is IEddChartPresentationComponent)
                    {
                        adapter = new ChartLayoutElement(this, bindingItem);
                    }
                    else if (o is IEddGraphPresentationComponent)
                    {
                        adapter = new GraphLayoutElement(this, bindingItem);
                    }
                    else if (o is IEddGridPresentationComponent)
                    {
                        adapter = new GridLayoutElement(this, bindingItem);
                    }
                    // else : do not show the presentation component - e.g. separator. In this case, do not update binding.

                    if (adapter != null &&
                        !adapter.IsDisposed)
                    {
                        // Unsupported kinds, such as separators, leave adapter null. Elements
                        // whose component is disposed, and every element while the panel is
                        // disposing, are dropped, so none of them gets a row.
                        adapters.Add(adapter);
                    }
                }
            }
            // The order of the list becomes the row order in the table.
            RenderContent((LayoutElement[])adapters.ToArray(typeof(LayoutElement)));
        }

        /// <summary>
        /// Method RenderContent.
        /// </summary>
        /// <param name="content"></param>
        private void RenderContent(LayoutElement[] content)
        {
            if (_Disposing)
            {
                // binding source may fire events while disposing
                Log.Verbose(this, "Skip content rendering due to control disposing.");
                return;
            }

            // Clearing, row-style changes and the placement of every element are applied in one
            // layout pass. The finally block resumes layout even if an element's UpdateLayout
            // throws.
            ArrangedElementImpl.SuspendLayout();
            try
            {
                // The same reference only arrives from the UseLabelOverEditorLayout setter;
                // existing children then stay and are only moved. A different array, including
                // null, clears the table first.
                if (!Object.ReferenceEquals(_Content, content))
                {
                    // ClearContent switches the old elements off and removes every child,
                    // including the spacers, which is why the spacers are added again right after.
                    ClearContent();
                    _Content = content;

                    // add column spacers to fix issue with GuiEditorTextBox width
                    for (int i = 0; i < _ParameterColumnCount; i++)
                    {
                        // The spacers go back into row 0 before any element takes a row from 1
                        // upward.
                        Controls.Add(_Spacers[i], i, 0);
                    }
                }

                // With null content, the table stays cleared except for the spacers, and RowCount
                // and the row styles are left as they were.
                if (content != null)
                {
                    // update content
                    int maxRowSpan = (UseLabelOverEditorLayout ? 3 : 2);
                    // Row 0 belongs to the spacers, so numbering starts at 1. A variable reserves
                    // maxRowSpan rows: its main row, one more for a multi-line editor, and in
                    // label-over-editor mode one more so the editor can sit below the label.
                    // Example: [variable, method, variable] without label-over-editor gives
                    // positions 1, 3 and 4, and the counter ends at 6.
                    int nextFreeRowNumber = 1;
                    foreach (LayoutElement adapter in content)
                    {
                        // Switching the element off first unsubscribes it and withdraws its
                        // controller, so the position and row changes below trigger no placement.
                        // An element that was on also has its Position reset to 0, so the
                        // assignment below is always a real change for it.
                        adapter.CanUpdateLayout = false;
                        adapter.Position = nextFreeRowNumber;
                        nextFreeRowNumber += (adapter.IsVariable ? maxRowSpan : 1);
                    }
                    // expand last row to fill remaining client area
                    nextFreeRowNumber++;

                    // update layout
                    if (nextFreeRowNumber != RowCount)
                    {
                        // Continuing the example, the trailing row raises the count from 6 to 7.
                        // Growing from RowCount 1 adds one AutoSize style for each i from 1 to 7
                        // inclusive, seven styles in all.
                        if (nextFreeRowNumber > RowCount)
                        {
                            for (int i = RowCount; i <= nextFreeRowNumber; i++) // Graphs require +1 row
                            {
                                RowStyles.Add(new RowStyle(SizeType.AutoSize));
                            }
                        }
                        else
                        {
                            // Shrinking removes row styles by index, from the old RowCount down to
                            // nextFreeRowNumber + 1. Going from 7 to 4 removes indexes 7, 6 and 5.
                            for (int i = RowCount; i > nextFreeRowNumber; i--)
                            {
                                RowStyles.RemoveAt(i);
                            }
                        }
                        // The row count is set after the styles have been adjusted.
                        RowCount = nextFreeRowNumber;
                    }

                    // update layout controller to enable layout processing for elements
                    foreach (LayoutElement adapter in content)
                    {
                        // This runs only after every position and the row count are final. Each
                        // element is then subscribed, given the controller and placed at its row,
                        // so no control is added to a row that does not exist yet.
                        adapter.CanUpdateLayout = true;
                    }
                }
            }
            finally
            {
                // Applies all the queued layout changes in one pass.
                ArrangedElementImpl.ResumeLayout();
            }
        }

        /// <summary>
        /// Method ClearContent.
        /// </summary>
        private void ClearContent()
        {
            // clean-up layout
            ArrangedElementImpl.ClearChildren();

            // clean-up controller
            if (_Content != null)
            {
                // disable layout processing
                foreach (LayoutElement adapter in _Content)
                {
                    // Switching an element off unsubscribes it from LayoutChanged, resets its
                    // Position to 0 and passes it a null controller. A discarded element no longer
                    // reacts to its component.
                    adapter.CanUpdateLayout = false;
                }
                // With the field null, the next RenderContent treats any array as new, even the
                // one just discarded.
                _Content = null;
            }
        }

        //
        // Column spacer control
        // 

        /// <summary>
        /// ColumnSpacerControl.
        /// </summary>
        private sealed class ColumnSpacerControl :
            Control,
            IGuiArrangedElementSupport
        {
            // Constants

            private static readonly Size _1x1Size = new Size(1, 1);

            // Fields

            private bool _disposed = false;
            /// <summary>
            /// Created on first access through ArrangedElementImpl, so the overrides below all use
            /// one arranged element whichever of them runs first. It is disposed together with the
            /// control.
            /// </summary>
            private ArrangedElement _ArrangedElement = null;

            // Ctor

            public ColumnSpacerControl()
            {
                // The control is non-opaque, supports transparency and has a transparent
                // BackColor, so the 1x1 spacer shows whatever lies behind it.
                SetStyle(ControlStyles.Opaque, false);
                SetStyle(ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                BackColor = Color.Transparent;
            }

            // Properties

            protected override Size DefaultSize
            {
                // The 1x1 default size matches the minimum and maximum size set on the spacer's
                // arranged element.
                get { return _1x1Size; }
            }

            // IDwArrangedElementImpl implementation

            private ArrangedElement CreateArrangedElement()
            {
                return new ColumnSpacerControlArrangedElement(this);
            }

            public ArrangedElement ArrangedElementImpl
            {
                get
                {
                    // Lazy creation keeps exactly one arranged element per spacer.
                    if (_ArrangedElement == null)
                        _ArrangedElement = CreateArrangedElement();
                    return _ArrangedElement;
                }
            }

            // Methods

            protected override void Dispose(bool disposing)
            {
                // The flag makes repeated Dispose calls release the arranged element only once. It
                // is set only on managed disposal; the base Dispose still runs on every call.
                if (!_disposed)
                {
                    if (disposing)
                    {
                        if (_ArrangedElement != null)
                            _ArrangedElement.Dispose();
                        _disposed = true;
                    }
                }
                base.Dispose(disposing);
            }

            protected override void InitLayout()
            {
                // Base initialisation runs first, then the arranged element's own InitLayout.
                base.InitLayout();
                ArrangedElementImpl.InitLayout();
            }

            [EditorBrowsable(EditorBrowsableState.Advanced)]
            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                // The bounds request is routed through the arranged element, which receives the
                // base SetBoundsCore as the delegate it can call.
                ArrangedElementImpl.SetBoundsCore(
                    x, y, width, height, specified,
                    base.SetBoundsCore);
            }

            [EditorBrowsable(EditorBrowsableState.Advanced)]
            protected override void SetVisibleCore(bool value)
            {
                // Visibility changes are routed through the arranged element, with the base method
                // passed as the delegate.
                ArrangedElementImpl.SetVisibleCore(value, base.SetVisibleCore);
            }

            protected override void OnVisibleChanged(EventArgs e)
            {
                // The visibility-changed notification is routed through the arranged element in
                // the same way.
                ArrangedElementImpl.OnVisibleChanged(e, base.OnVisibleChanged);
            }

            protected override void WndProc(ref Message m)
            {
                // Window messages pass through the arranged element, which is given the base
                // WndProc to call.
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
            }

            // Inner types

            public sealed class ColumnSpacerControlArrangedElement :
                ArrangedElement
            {
                /// <summary>
                /// The arranged element is fixed at exactly 1x1, with no margin or padding, and
                /// anchored left. Each spacer therefore occupies a single pixel in its cell of row
                /// 0.
                /// </summary>
                public ColumnSpacerControlArrangedElement(ColumnSpacerControl control)
                    : base(control)
                {
                    // The property changes are applied together between SuspendLayout and
                    // ResumeLayout.
                    SuspendLayout();

                    Anchor = AnchorStyles.Left;

                    Margin = GuiPadding.Empty;
                    Padding = GuiPadding.Empty;

                    MinimumSize = _1x1Size;
                    MaximumSize = _1x1Size;

                    ResumeLayout();
                }
            }
        }

        //
        // Layout adapters
        //

        /// <summary>
        /// LayoutElement.
        /// </summary>
        private abstract class LayoutElement
        {
            /// <summary>
            /// The component and the owning panel are fixed at construction. Position and
            /// CanUpdateLayout are driven by RenderContent and ClearContent, and subclasses place
            /// the component's controls from them.
            /// </summary>
            public readonly IEddPresentationComponent PresentationComponent;
            public readonly EddSingleColumnLayoutPanel Container;

            /// <summary>
            /// 0 means the element has no row yet. No placement happens until a positive row is
            /// assigned.
            /// </summary>
            private int _Position = 0;
            private bool _CanUpdateLayout = false;

            protected LayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
            {
                Container = container;
                PresentationComponent = presentationComponent;
            }

            /// <summary>
            /// These interface tests classify the component. RenderContent uses IsVariable to give
            /// variables their taller row band.
            /// </summary>
            public bool IsChart
            {
                get { return (PresentationComponent is IEddChartPresentationComponent); }
            }

            public bool IsGraph
            {
                get { return (PresentationComponent is IEddGraphPresentationComponent); }
            }

            public bool IsGrid
            {
                get { return (PresentationComponent is IEddGridPresentationComponent); }
            }

            public bool IsEditDisplay
            {
                get { return (PresentationComponent is IEddEditDisplayPresentationComponent); }
            }

            public bool IsImage
            {
                get { return (PresentationComponent is IEddImagePresentationComponent); }
            }

            public bool IsMenu
            {
                get { return (PresentationComponent is IEddMenuPresentationComponent); }
            }

            public bool IsMethod
            {
                get { return (PresentationComponent is IEddMethodPresentationComponent); }
            }

            public bool IsStaticText
            {
                get { return (PresentationComponent is IEddStaticTextPresentationComponent); }
            }

            public bool IsVariable
            {
                get { return (PresentationComponent is IEddVariablePresentationComponent); }
            }

            public bool IsDisposed
            {
                // True when the component reports disposal or the owning panel has started
                // Dispose. UpdateContent drops such elements, and UpdateLayoutInternal skips them.
                get { return (PresentationComponent.IsDisposed || Container._Disposing); }
            }

            public bool IsLayoutBreak
            {
                get { return (PresentationComponent is IEddSeparatorPresentationComponent); }
            }

            public bool IsRowBreak
            {
                get
                {
                    // The && short-circuits, so the cast to the separator interface runs only for
                    // separators. The result is true only for a separator whose menu item type is
                    // RowBreak.
                    return (
                        IsLayoutBreak &&
                        ((IEddSeparatorPresentationComponent)PresentationComponent).Separator.MenuItem.MenuItemType == EddMenuItemType.RowBreak);
                }
            }

            protected int GetTabIndex()
            {
                // Each row reserves six tab indexes. Position 3 gives 18: a variable there uses 18
                // for its label, 19 for the source icon, 20 or 23 for the status icon, 21 for the
                // editor and 22 for the unit.
                return Position * _ParameterColumnCount;
            }

            /// <summary>
            /// Each element kind places its controls at Position. This is called only through
            /// UpdateLayoutInternal, after its guard has passed.
            /// </summary>
            protected abstract void UpdateLayout();

            public int Position
            {
                get { return _Position; }
                set
                {
                    // Changing the row switches layout processing off first. An element that was
                    // on is unsubscribed and has to be switched on again to be placed at its new
                    // row. Setting the same row does nothing.
                    if (_Position != value)
                    {
                        CanUpdateLayout = false;
                        _Position = value;
                    }
                }
            }

            public bool CanUpdateLayout
            {
                get { return _CanUpdateLayout; }
                set
                {
                    // The setter acts only on a real change, so the event subscription and the
                    // controller assignment are never applied twice in a row.
                    if (_CanUpdateLayout != value)
                    {
                        _CanUpdateLayout = value;

                        if (value)
                        {
                            // The subscription comes before placement, so later LayoutChanged
                            // events from the component re-run UpdateLayout for this row.
                            PresentationComponent.LayoutChanged += OnPresentationComponentLayoutChanged;
                            AssignLayoutController(Container.LayoutController);
                            // An element switched on while its Position is 0, or after disposal
                            // has begun, subscribes and receives the controller but places
                            // nothing.
                            if (Position > 0 && !IsDisposed)
                            {
                                UpdateLayoutInternal();
                            }
                        }
                        else
                        {
                            // Resetting the row here means an element switched off must be given a
                            // new Position before it can be placed again.
                            _Position = 0;
                            AssignLayoutController(null);
                            // Unsubscribing last stops component events from reaching an element
                            // that no longer has a row.
                            PresentationComponent.LayoutChanged -= OnPresentationComponentLayoutChanged;
                        }
                    }
                }
            }

            /// <summary>
            /// Receives the panel's controller when the element is switched on and null when it is
            /// switched off. Each subclass decides whether the controller goes to the component or
            /// to its hosted control.
            /// </summary>
            protected abstract void AssignLayoutController(IGuiLayoutController controller);

            private void OnPresentationComponentLayoutChanged(object sender, EventArgs e)
            {
                // A layout change reported by the component is applied only while the element has
                // a row and is switched on.
                UpdateLayoutInternal();
            }

            private void UpdateLayoutInternal()
            {
                // This is the same condition the setter checks: a positive row, processing on, and
                // neither the component nor the panel disposed.
                if (Position > 0 && CanUpdateLayout && !IsDisposed)
                {
                    UpdateLayout();
                }
            }
        }

        //
        // Chart support
        //

        /// <summary>
        /// ChartLayoutElement.
        /// </summary>
        private sealed class ChartLayoutElement : LayoutElement
        {
            public ChartLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddChartPresentationComponent Presentation
            {
                get { return (IEddChartPresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                int tabIndex = GetTabIndex();

                // A chart that is not an EddChartControl is left unplaced.
                var chart = Presentation.Chart as EddChartControl;
                if (chart != null)
                {
                    chart.TabIndex = tabIndex;
                    // For a chart already in the panel only the row moves, because column 0 and
                    // the full span do not depend on the layout mode.
                    if (chart.Parent == Container)
                    {
                        // update parent container fixed positions and column spans
                        Container.SetRow(chart, Position);
                    }
                    else
                    {
                        // First placement detaches the chart from any earlier parent and sets it
                        // to autosize in GrowOnly mode. It is then added at column 0 of its row,
                        // spanning all six columns.
                        chart.ArrangedElementImpl.SuspendLayout();
                        chart.Parent = null;
                        chart.ArrangedElementImpl.Anchor = AnchorStyles.Left;
                        chart.ArrangedElementImpl.AutoSize = true;
                        chart.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
                        Container.Controls.Add(chart, _ParameterLabelColumn, Position);
                        Container.SetColumnSpan(chart, _ParameterColumnCount);
                        chart.ArrangedElementImpl.ResumeLayout();
                    }
                }
            }

            /// <summary>
            /// The controller, or null, goes straight to the component.
            /// </summary>
            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                PresentationComponent.AssignLayoutController(controller);
            }
        }

        //
        // Graph support
        //

        /// <summary>
        /// GraphLayoutElement.
        /// </summary>
        private sealed class GraphLayoutElement : LayoutElement
        {
            public GraphLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddGraphPresentationComponent Presentation
            {
                get { return (IEddGraphPresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                int tabIndex = GetTabIndex();

                // A graph that is not an EddGraphControl is left unplaced.
                var graph = Presentation.Graph as EddGraphControl;
                if (graph != null)
                {
                    graph.TabIndex = tabIndex;
                    if (graph.Parent == Container)
                    {
                        // update parent container fixed positions and column spans
                        Container.SetRow(graph, Position);
                    }
                    else
                    {
                        // Placed like a chart, at column 0 spanning all columns, but without
                        // changing its AutoSize settings.
                        graph.ArrangedElementImpl.SuspendLayout();
                        graph.Parent = null;
                        graph.ArrangedElementImpl.Anchor = AnchorStyles.Left;
                        Container.Controls.Add(graph, _ParameterLabelColumn, Position);
                        Container.SetColumnSpan(graph, _ParameterColumnCount);
                        graph.ArrangedElementImpl.ResumeLayout();
                    }
                }
            }

            /// <summary>
            /// The controller, or null, goes straight to the component.
            /// </summary>
            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                PresentationComponent.AssignLayoutController(controller);
            }
        }

        //
        // Grid support
        //

        /// <summary>
        /// GridLayoutElement.
        /// </summary>
        private sealed class GridLayoutElement : LayoutElement
        {
            public GridLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddGridPresentationComponent Presentation
            {
                get { return (IEddGridPresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                int tabIndex = GetTabIndex();

                // A grid that is not an EddGridControl is left unplaced.
                var grid = Presentation.Grid as EddGridControl;
                if (grid != null)
                {
                    grid.TabIndex = tabIndex;
                    if (grid.Parent == Container)
                    {
                        // update parent container fixed positions and column spans
                        Container.SetRow(grid, Position);
                    }
                    else
                    {
                        // First placement detaches the grid, anchors it left and adds it across
                        // all six columns of its row.
                        grid.ArrangedElementImpl.SuspendLayout();
                        grid.Parent = null;
                        grid.ArrangedElementImpl.Anchor = AnchorStyles.Left;
                        Container.Controls.Add(grid, _ParameterLabelColumn, Position);
                        Container.SetColumnSpan(grid, _ParameterColumnCount);
                        grid.ArrangedElementImpl.ResumeLayout();
                    }
                }
            }

            /// <summary>
            /// The controller, or null, goes straight to the component.
            /// </summary>
            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                PresentationComponent.AssignLayoutController(controller);
            }
        }

        //
        // EditDisplay
        //

        /// <summary>
        /// EditDisplayLayoutElement.
        /// </summary>
        private sealed class EditDisplayLayoutElement : LayoutElement
        {
            public EditDisplayLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddEditDisplayPresentationComponent Presentation
            {
                get { return (IEddEditDisplayPresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                int tabIndex = GetTabIndex();

                // By default the button is anchored left and spans all columns from column 0. In
                // label-over-editor mode it sits only in the editor column, column 3, anchored
                // left and right so it stretches across that column.
                int resultColumn = _ParameterLabelColumn;
                int resultColumnSpan = _ParameterColumnCount;
                AnchorStyles resultAnchor = AnchorStyles.Left;
                if (Container.UseLabelOverEditorLayout)
                {
                    resultColumn = _ParameterEditorColumn;
                    resultColumnSpan = 1;
                    resultAnchor = (AnchorStyles.Left | AnchorStyles.Right);
                }

                EddEditDisplayButton resultControl;

                // edit
                resultControl = Presentation.Button as EddEditDisplayButton;
                if (resultControl != null)
                {
                    // The anchor is set on every pass. For a button already in the panel the row,
                    // column and span are reset as well, because they depend on
                    // UseLabelOverEditorLayout, which may have changed.
                    resultControl.ArrangedElementImpl.SuspendLayout();
                    resultControl.TabIndex = tabIndex;
                    resultControl.ArrangedElementImpl.Anchor = resultAnchor;
                    if (resultControl.Parent == Container)
                    {
                        // update parent container fixed positions and column spans
                        Container.SetRow(resultControl, Position);
                        Container.SetColumn(resultControl, resultColumn);
                        Container.SetColumnSpan(resultControl, resultColumnSpan);
                    }
                    else
                    {
                        // First placement detaches the button, turns AutoSize on and adds it at
                        // the computed cell and span.
                        resultControl.Parent = null;
                        resultControl.ArrangedElementImpl.AutoSize = true;
                        Container.Controls.Add(resultControl, resultColumn, Position);
                        Container.SetColumnSpan(resultControl, resultColumnSpan);
                    }
                    resultControl.ArrangedElementImpl.ResumeLayout();
                }
            }

            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                if (controller != null)
                {
                    // Subscribing for a non-null controller and unsubscribing for null pairs with
                    // the CanUpdateLayout setter. Subscribe and unsubscribe therefore alternate.
                    Presentation.LayoutControllerChanged += OnPresentationLayoutControllerChanged;
                }
                else
                {
                    Presentation.LayoutControllerChanged -= OnPresentationLayoutControllerChanged;
                }
                // The button may be absent; only the event subscription changes then.
                if(Presentation.Button != null)
                {
                    Presentation.Button.SetParentLayoutController(controller);
                }
            }

            private void OnPresentationLayoutControllerChanged(object sender, EventArgs e)
            {
                // Whenever the presentation reports a controller change, the panel's controller is
                // pushed to whichever button is present at that moment.
                if (Presentation.Button != null)
                {
                    Presentation.Button.SetParentLayoutController(Container.LayoutController);
                }
            }
        }

        //
        // Image
        //

        /// <summary>
        /// ImageLayoutElement.
        /// </summary>
        private sealed class ImageLayoutElement : LayoutElement
        {
            public ImageLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddImagePresentationComponent Presentation
            {
                get { return (IEddImagePresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                int tabIndex = GetTabIndex();

                EddImagePictureBox resultControl;

                // edit
                resultControl = Presentation.Image as EddImagePictureBox;
                // An image that is not an EddImagePictureBox is left unplaced.
                if (resultControl != null)
                {
                    resultControl.TabIndex = tabIndex;
                    if (resultControl.Parent == Container)
                    {
                        // update parent container fixed positions and column spans
                        Container.SetRow(resultControl, Position);
                    }
                    else
                    {
                        resultControl.ArrangedElementImpl.SuspendLayout();
                        resultControl.Parent = null;
                        // First placement uses anchor None and spans all six columns from column
                        // 0. Later passes change only the row.
                        resultControl.ArrangedElementImpl.Anchor = AnchorStyles.None;
                        Container.Controls.Add(resultControl, _ParameterLabelColumn, Position);
                        Container.SetColumnSpan(resultControl, _ParameterColumnCount);
                        resultControl.ArrangedElementImpl.ResumeLayout();
                    }
                }
            }

            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                if (controller != null)
                {
                    // Subscribe and unsubscribe follow the controller being set or cleared, as in
                    // the edit-display element.
                    Presentation.LayoutControllerChanged += OnPresentationLayoutControllerChanged;
                }
                else
                {
                    Presentation.LayoutControllerChanged -= OnPresentationLayoutControllerChanged;
                }
                if (Presentation.Image != null)
                {
                    Presentation.Image.SetParentLayoutController(controller);
                }
            }

            private void OnPresentationLayoutControllerChanged(object sender, EventArgs e)
            {
                if (Presentation.Image != null)
                {
                    // Reapplies the panel's controller to the current image after the presentation
                    // reports a controller change.
                    Presentation.Image.SetParentLayoutController(Container.LayoutController);
                }
            }
        }

        //
        // Menu
        //

        /// <summary>
        /// MenuLayoutElement.
        /// </summary>
        private sealed class MenuLayoutElement : LayoutElement
        {
            public MenuLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddMenuPresentationComponent Presentation
            {
                get { return (IEddMenuPresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                int tabIndex = GetTabIndex();

                // By default the menu control spans all six columns from column 0.
                int resultColumn = _ParameterLabelColumn;
                int resultColumnSpan = _ParameterColumnCount;

                Control resultControl;
                ArrangedElement resultImpl;

                // layout
                resultControl = Presentation.MenuControl as Control;
                if (resultControl != null)
                {
                    // A control without an arranged element is not placed.
                    resultImpl = ArrangedElement.FromControl(resultControl);
                    if (resultImpl != null)
                    {
                        // A menu control that is not a button stretches across all six columns. An
                        // EddMenuButton is anchored left and, in label-over-editor mode, limited
                        // to the editor column.
                        AnchorStyles resultAnchor = (AnchorStyles.Left | AnchorStyles.Right);
                        if (resultControl is EddMenuButton)
                        {
                            resultAnchor = AnchorStyles.Left;
                            if (Container.UseLabelOverEditorLayout)
                            {
                                resultColumn = _ParameterEditorColumn;
                                resultColumnSpan = 1;
                            }
                        }

                        resultControl.TabIndex = tabIndex;
                        // For a control already in the panel only row, column and span are
                        // updated. The anchor and sizing set at first placement stay as they were.
                        if (resultControl.Parent == Container)
                        {
                            // update parent container fixed positions and column spans
                            Container.SetRow(resultControl, Position);
                            Container.SetColumn(resultControl, resultColumn);
                            Container.SetColumnSpan(resultControl, resultColumnSpan);
                        }
                        else
                        {
                            resultImpl.SuspendLayout();
                            resultControl.Parent = null;
                            resultImpl.AutoSize = true;
                            resultImpl.Anchor = resultAnchor;
                            resultImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;

                            // A disposed control is not added. The warning is logged and layout
                            // still resumes on the next line.
                            if (!resultControl.IsDisposed && resultControl != null)
                            {
                                Container.Controls.Add(resultControl, resultColumn, Position);
                                Container.SetColumnSpan(resultControl, resultColumnSpan);
                            }
                            else
                            {
                                Log.Warn("ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.EddSingleColumnLayoutPanel.MenuLayoutElement", "Object disposed or NULL, cannot be accessed. Skipping Controls.Add().");
                            }
                            resultImpl.ResumeLayout();
                        }
                    }
                }
            }

            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                if (controller != null)
                {
                    // Subscribe and unsubscribe follow the controller being set or cleared, so
                    // they alternate with CanUpdateLayout.
                    Presentation.LayoutControllerChanged += OnPresentationLayoutControllerChanged;
                }
                else
                {
                    Presentation.LayoutControllerChanged -= OnPresentationLayoutControllerChanged;
                }
                if (Presentation.MenuControl != null)
                {
                    Presentation.MenuControl.SetParentLayoutController(controller);
                }
            }

            private void OnPresentationLayoutControllerChanged(object sender, EventArgs e)
            {
                if (Presentation.MenuControl != null)
                {
                    // Pushes the panel's controller to the menu control present when the
                    // presentation reports a change.
                    Presentation.MenuControl.SetParentLayoutController(Container.LayoutController);
                }
            }
        }

        //
        // Method
        //

        /// <summary>
        /// MethodLayoutElement.
        /// </summary>
        private sealed class MethodLayoutElement : LayoutElement
        {
            public MethodLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddMethodPresentationComponent Presentation
            {
                get { return (IEddMethodPresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                int tabIndex = GetTabIndex();

                // Same cell rules as the edit-display button: full width and anchored left by
                // default, or editor column only, stretched, in label-over-editor mode.
                int resultColumn = _ParameterLabelColumn;
                int resultColumnSpan = _ParameterColumnCount;
                AnchorStyles resultAnchor = AnchorStyles.Left;
                if (Container.UseLabelOverEditorLayout)
                {
                    resultColumn = _ParameterEditorColumn;
                    resultColumnSpan = 1;
                    resultAnchor = (AnchorStyles.Left | AnchorStyles.Right);
                }

                EddMethodButton resultControl;
                resultControl = Presentation.Button as EddMethodButton;
                if (resultControl != null)
                {
                    // For a button already in the panel, anchor, row, column and span are all
                    // reset on each pass, since the layout mode may have changed.
                    resultControl.ArrangedElementImpl.SuspendLayout();
                    resultControl.TabIndex = tabIndex;
                    resultControl.ArrangedElementImpl.Anchor = resultAnchor;
                    if (resultControl.Parent == Container)
                    {
                        // update parent container fixed positions and column spans
                        Container.SetRow(resultControl, Position);
                        Container.SetColumn(resultControl, resultColumn);
                        Container.SetColumnSpan(resultControl, resultColumnSpan);
                    }
                    else
                    {
                        // First placement detaches the button, turns AutoSize on and adds it at
                        // the computed cell.
                        resultControl.Parent = null;
                        resultControl.ArrangedElementImpl.AutoSize = true;
                        Container.Controls.Add(resultControl, resultColumn, Position);
                        Container.SetColumnSpan(resultControl, resultColumnSpan);
                    }
                    resultControl.ArrangedElementImpl.ResumeLayout();
                }
            }

            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                if (controller != null)
                {
                    // Subscribe and unsubscribe follow the controller being set or cleared.
                    Presentation.LayoutControllerChanged += OnPresentationLayoutControllerChanged;
                }
                else
                {
                    Presentation.LayoutControllerChanged -= OnPresentationLayoutControllerChanged;
                }
                if (Presentation.Button != null)
                {
                    Presentation.Button.SetParentLayoutController(controller);
                }
            }

            private void OnPresentationLayoutControllerChanged(object sender, EventArgs e)
            {
                if (Presentation.Button != null)
                {
                    // Reapplies the panel's controller to the current button after the
                    // presentation reports a change.
                    Presentation.Button.SetParentLayoutController(Container.LayoutController);
                }
            }
        }

        //
        // Static text
        //

        /// <summary>
        /// StaticTextLayoutElement.
        /// </summary>
        private sealed class StaticTextLayoutElement : LayoutElement
        {
            public StaticTextLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddStaticTextPresentationComponent Presentation
            {
                get { return (IEddStaticTextPresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                int tabIndex = GetTabIndex();

                EddStaticText resultControl;

                // edit
                resultControl = Presentation.StaticText as EddStaticText;
                // Static text that is not an EddStaticText is left unplaced.
                if (resultControl != null)
                {
                    resultControl.TabIndex = tabIndex;
                    if (resultControl.Parent == Container)
                    {
                        // update parent container fixed positions and column spans
                        Container.SetRow(resultControl, Position);
                    }
                    else
                    {
                        resultControl.ArrangedElementImpl.SuspendLayout();
                        resultControl.Parent = null;
                        // First placement spans all six columns from column 0 and stretches left
                        // to right. Later passes change only the row.
                        resultControl.ArrangedElementImpl.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
                        Container.Controls.Add(resultControl, _ParameterLabelColumn, Position);
                        Container.SetColumnSpan(resultControl, _ParameterColumnCount);
                        resultControl.ArrangedElementImpl.ResumeLayout();
                    }
                }
            }

            /// <summary>
            /// The controller, or null, goes straight to the component.
            /// </summary>
            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                PresentationComponent.AssignLayoutController(controller);
            }
        }

        //
        // Variable
        //

        /// <summary>
        /// VariableLayoutElement.
        /// </summary>
        private sealed class VariableLayoutElement : LayoutElement
        {
            public VariableLayoutElement(EddSingleColumnLayoutPanel container, IEddPresentationComponent presentationComponent)
                : base(container, presentationComponent)
            {
            }

            public IEddVariablePresentationComponent Presentation
            {
                get { return (IEddVariablePresentationComponent)PresentationComponent; }
            }

            protected override void UpdateLayout()
            {
                // The status icon goes to column 5 only when Settings exist and
                // DefaultStatusIconPosition is false. Null Settings keep it in column 2.
                int statusIconColumn = (this.Presentation.Settings != null && !this.Presentation.Settings.DefaultStatusIconPosition) 
                                            ? _ParameterStatusIconNonDefaultColumn 
                                            : _ParameterStatusIconColumn;

                int tabIndex = GetTabIndex();
                // Each control's tab index is the row base plus its column. Position 4 gives base
                // 24: label 24, source 25, status 26 (or 29), editor 27, unit 28.
                int tabIndexLabel = tabIndex + 0;
                int tabIndexSource = tabIndex + _ParameterSourceIconColumn;
                int tabIndexStatus = tabIndex + statusIconColumn;
                int tabIndexEditor = tabIndex + _ParameterEditorColumn;
                int tabIndexUnit = tabIndex + _ParameterUnitColumn;

                // The label goes in resultRow. The editor, icons and unit go in
                // resultRowMultiLine, which equals resultRow unless the label sits above the
                // editor.
                int resultRow = Position;

                int resultColumn = _ParameterLabelColumn;
                int resultColumnSpan = 1;
                // The label uses the default margin except in label-over-editor mode.
                GuiPadding resultMargin = CommonProperties.DefaultMargin;
                int resultRowMultiLine = Position;
                // In label-over-editor mode the label moves to column 3 and spans columns 3 to 5
                // (6 - 3 = 3). Its top margin becomes top plus bottom and its bottom margin 0, and
                // everything else moves one row down. Position 1 puts the label in row 1 and the
                // editor, icons and unit in row 2.
                if (Container.UseLabelOverEditorLayout)
                {
                    resultRowMultiLine++; // one row down for editor
                    resultColumn = _ParameterEditorColumn;
                    resultColumnSpan = _ParameterColumnCount - _ParameterEditorColumn;
                    resultMargin = new GuiPadding(CommonProperties.DefaultMargin.Left, CommonProperties.DefaultMargin.Top + CommonProperties.DefaultMargin.Bottom, CommonProperties.DefaultMargin.Right, 0);
                }

                IEddVariableValueEditor editor = Presentation.Editor;

                // These defaults apply when there is no editor: column 3, one column, one row,
                // stretched left to right.
                int resultColumnEditor = _ParameterEditorColumn;
                int resultColumnSpanEditor = 1;
                int resultRowSpanEditor = 1;
                bool isEditorPlugin = false;
                bool isMulipleObjectsSameValue = false;
                AnchorStyles resultEditorAnchor = (AnchorStyles.Left | AnchorStyles.Right);
                if (editor != null)
                {
                    // BrowseOnly makes the label bold further down.
                    isMulipleObjectsSameValue = editor.BrowseOnly;

                    // The direct cast requires the editor to implement IEddEditorLayout. A
                    // multi-line editor spans two rows, using the extra row RenderContent reserves
                    // for each variable. At Position 1 in label-over-editor mode, the editor takes
                    // rows 2 and 3 and the next element starts at 4.
                    if (((IEddEditorLayout)editor).MultiLine)
                    {
                        resultRowSpanEditor++;
                    }

                    // A plugin whose control does not support the editor interface takes the whole
                    // row band from column 0, anchored left. The label, icons and unit are then
                    // detached further down instead of placed.
                    isEditorPlugin = (editor is IEddVariableValueEditorPlugin) &&
                                     !(editor as IEddVariableValueEditorPlugin).PluginControlSupportsEditorInterface;
                    if (isEditorPlugin)
                    {
                        resultColumnEditor = 0;
                        resultColumnSpanEditor = _ParameterColumnCount;
                        resultEditorAnchor = AnchorStyles.Left;
                    }

                    Control resultEditor = editor as Control;
                    if (resultEditor != null)
                    {
                        // An editor control without an arranged element is not placed.
                        ArrangedElement resultEditorImpl = ArrangedElement.FromControl(resultEditor);
                        if (resultEditorImpl != null)
                        {
                            resultEditorImpl.SuspendLayout();
                            resultEditor.TabIndex = tabIndexEditor;
                            resultEditorImpl.Anchor = resultEditorAnchor;

                            // For an editor already in the panel, row, column and both spans are
                            // reset on every pass. They depend on the layout mode, the MultiLine
                            // flag and the plugin case, all of which can change.
                            if (resultEditor.Parent == Container)
                            {
                                // update parent container fixed positions and column spans
                                Container.SetRow(resultEditor, resultRowMultiLine);
                                Container.SetColumn(resultEditor, resultColumnEditor);
                                Container.SetColumnSpan(resultEditor, resultColumnSpanEditor);
                                Container.SetRowSpan(resultEditor, resultRowSpanEditor);
                            }
                            else
                            {
                                // First placement detaches the editor and sets it to autosize in
                                // GrowOnly mode before adding it at the computed cell and spans.
                                resultEditor.Parent = null;
                                resultEditorImpl.AutoSize = true;
                                resultEditorImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
                                Container.Controls.Add(resultEditor, resultColumnEditor, resultRowMultiLine);
                                Container.SetColumnSpan(resultEditor, resultColumnSpanEditor);
                                Container.SetRowSpan(resultEditor, resultRowSpanEditor);
                            }

                            resultEditorImpl.ResumeLayout();
                        }
                    }
                }

                GuiLabel resultLabel = Presentation.Label as GuiLabel;
                if (resultLabel != null)
                {
                    resultLabel.ArrangedElementImpl.SuspendLayout();
                    // In the plugin case the label is taken out of the panel instead of being
                    // placed.
                    if (isEditorPlugin)
                    {
                        resultLabel.Parent = null;
                    }
                    else
                    {
                        // read-only style for multiple objects same value
                        if (resultLabel.Font.Bold != isMulipleObjectsSameValue)
                        {
                            // The Font is replaced only when its bold state differs from
                            // BrowseOnly, so repeated passes create no new Font. The new Font
                            // keeps the old family and size and only adds or removes Bold.
                            FontStyle style = resultLabel.Font.Style;
                            if (isMulipleObjectsSameValue)
                            {
                                style |= FontStyle.Bold;
                            }
                            else
                            {
                                style &= ~FontStyle.Bold;
                            }
                            resultLabel.Font = new Font(resultLabel.Font, style);
                        }

                        resultLabel.TabIndex = tabIndexLabel;
                        if (resultLabel.Parent == Container)
                        {
                            // The margin is applied on both paths because it depends on the layout
                            // mode.
                            resultLabel.ArrangedElementImpl.Margin = resultMargin;
                            // update parent container fixed positions and column spans
                            Container.SetRow(resultLabel, resultRow);
                            Container.SetColumn(resultLabel, resultColumn);
                            Container.SetColumnSpan(resultLabel, resultColumnSpan);
                        }
                        else
                        {
                            resultLabel.Parent = null;
                            resultLabel.ArrangedElementImpl.Margin = resultMargin;
                            resultLabel.ArrangedElementImpl.Anchor = AnchorStyles.Left;
                            Container.Controls.Add(resultLabel, resultColumn, resultRow);
                            Container.SetColumnSpan(resultLabel, resultColumnSpan);
                        }
                    }
                    resultLabel.ArrangedElementImpl.ResumeLayout();
                }

                // The source icon sits in column 1 of the editor row and is anchored None at first
                // placement. Afterwards only its row changes, or it is detached in the plugin
                // case.
                GuiPictureBox resultSourceIconImage = Presentation.SourceIcon as GuiPictureBox;
                if (resultSourceIconImage != null)
                {
                    resultSourceIconImage.ArrangedElementImpl.SuspendLayout();
                    if (isEditorPlugin)
                    {
                        resultSourceIconImage.Parent = null;
                    }
                    else
                    {
                        resultSourceIconImage.TabIndex = tabIndexSource;
                        if (resultSourceIconImage.Parent == Container)
                        {
                            // update parent container fixed positions and column spans
                            Container.SetRow(resultSourceIconImage, resultRowMultiLine);
                        }
                        else
                        {
                            resultSourceIconImage.Parent = null;
                            resultSourceIconImage.ArrangedElementImpl.Anchor = AnchorStyles.None;
                            Container.Controls.Add(resultSourceIconImage, _ParameterSourceIconColumn, resultRowMultiLine);
                        }
                    }
                    resultSourceIconImage.ArrangedElementImpl.ResumeLayout();
                }

                // Unlike the source icon, the status icon also has its column reset when already
                // placed, because its Settings can move it between columns 2 and 5.
                GuiPictureBox resultStatusIconImage = Presentation.StatusIcon as GuiPictureBox;
                if (resultStatusIconImage != null)
                {
                    resultStatusIconImage.ArrangedElementImpl.SuspendLayout();
                    if (isEditorPlugin)
                    {
                        resultStatusIconImage.Parent = null;
                    }
                    else
                    {
                        resultStatusIconImage.TabIndex = tabIndexStatus;
                        if (resultStatusIconImage.Parent == Container)
                        {
                            // update parent container fixed positions and column spans
                            Container.SetRow(resultStatusIconImage, resultRowMultiLine);
                            Container.SetColumn(resultStatusIconImage, statusIconColumn);
                        }
                        else
                        {
                            resultStatusIconImage.Parent = null;
                            resultStatusIconImage.ArrangedElementImpl.Anchor = AnchorStyles.None;
                            Container.Controls.Add(resultStatusIconImage, statusIconColumn, resultRowMultiLine);
                        }
                    }
                    resultStatusIconImage.ArrangedElementImpl.ResumeLayout();
                }

                // The unit label sits in column 4 of the editor row and is anchored left at first
                // placement. Afterwards only its row changes, or it is detached in the plugin
                // case.
                GuiLabel resultUnit = Presentation.Unit as GuiLabel;
                if (resultUnit != null)
                {
                    resultUnit.ArrangedElementImpl.SuspendLayout();
                    if (isEditorPlugin)
                    {
                        resultUnit.Parent = null;
                    }
                    else
                    {
                        resultUnit.TabIndex = tabIndexUnit;
                        if (resultUnit.Parent == Container)
                        {
                            // update parent container fixed positions and column spans
                            Container.SetRow(resultUnit, resultRowMultiLine);
                        }
                        else
                        {
                            resultUnit.Parent = null;
                            resultUnit.ArrangedElementImpl.Anchor = AnchorStyles.Left;
                            Container.Controls.Add(resultUnit, _ParameterUnitColumn, resultRowMultiLine);
                        }
                    }
                    resultUnit.ArrangedElementImpl.ResumeLayout();
                }
            }

            /// <summary>
            /// The controller, or null, goes straight to the component.
            /// </summary>
            protected override void AssignLayoutController(IGuiLayoutController controller)
            {
                // assign current LayoutController
                PresentationComponent.AssignLayoutController(controller);
            }
        }
    }
}
