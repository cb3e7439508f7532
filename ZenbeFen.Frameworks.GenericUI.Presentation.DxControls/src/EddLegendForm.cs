/*
 * Shows a legend in an embedded form. The form holds a compact table above a collapsible group
 * box, and the box contains a scrollable detailed table. Setting LegendData clears both tables and
 * then builds only the view that matches the box's current state. Toggling the box swaps which
 * view is visible and builds the other one the first time it is needed, tracked by two rendered
 * flags. Each rebuild suspends layout on the form and all five nested elements first and resumes
 * it afterwards. Closing or disposing the form tells the owning legend button, at most once,
 * through NotifyLegendButtonAboutFormClose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using TableLayoutPanel = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.TableLayoutPanel;
using ColumnStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.ColumnStyle;
using RowStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.RowStyle;
using SizeType = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.SizeType;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddLegendForm : GuiEmbeddedForm
    {
        private static readonly Size ColumnSpacerSize = new Size(30, 0);
        /// <summary>
        /// Height of the blank spacer used for an empty legend row. It is set as both minimum and
        /// maximum size, so the spacer is exactly 15 pixels high and 0 wide.
        /// </summary>
        private static readonly Size RowSpacerSize = new Size(0, 15);

        private EddLegendButton _LegendButton;
        private TableLayoutPanel _LegendContainer;
        private TableLayoutPanel _ShortLegend;
        private TableLayoutPanel _FullLegend;
        private GuiScrollableControl _FullLegendScroll;
        private GuiGroupBox _FullLegendBox;
        private EddLegendData _LegendData;
        /// <summary>
        /// Lazy-render flags, one per view. ClearLegendPresentation resets both, and
        /// RenderLegendData sets one only when it builds that view, so a hidden view is never built
        /// until the box is toggled to show it.
        /// </summary>
        private bool _IsShortLegendRendered;
        private bool _IsFullLegendRendered;

        public EddLegendForm()
        {
            _LegendButton = null;
            _LegendData = null;
            _IsShortLegendRendered = false;
            _IsFullLegendRendered = false;
            InitializeComponent();
        }

        /// <summary>
        /// Base disposal runs first, then the button is notified. Because the notify step clears
        /// the field before calling back, a Dispose after OnClosed does not notify twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                NotifyLegendButtonAboutFormClose();
            }
        }

        /// <summary>
        /// Escape closes the form and reports the key as handled; every other key goes to the base
        /// handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Escape:
                    Close();
                    return true;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// Routes an Escape that reaches OnKeyDown through ProcessDialogKey, so it closes the form
        /// the same way and marks the event handled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    e.Handled = ProcessDialogKey(Keys.Escape);
                    break;
                default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            EmulateFormFocus();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Contract: a legend button must have been assigned before the form closes. This check
            // runs before the notification.
            DbC.RequireMemberNotNull(this, _LegendButton);
            NotifyLegendButtonAboutFormClose();
        }


        public EddLegendButton LegendButton
        {
            get { return _LegendButton; }
            set { _LegendButton = value; }
        }

        public EddLegendData LegendData
        {
            get { return _LegendData; }
            set
            {
                // Skips the whole clear-and-rebuild when the new data equals the current data by
                // value.
                if (!EddLegendData.EqualsByValue(_LegendData, value))
                {
                    _LegendData = value;

                    // A null value keeps the previous caption, but both tables are still cleared
                    // below and left empty.
                    if (value != null)
                    {
                        Text = value.Caption;
                    }

                    // Suspends layout on the form and every nested element, so removing and adding
                    // many controls is not laid out after each single change.
                    ArrangedElementImpl.SuspendLayout();
                    _LegendContainer.ArrangedElementImpl.SuspendLayout();
                    _ShortLegend.ArrangedElementImpl.SuspendLayout();
                    _FullLegend.ArrangedElementImpl.SuspendLayout();
                    _FullLegendScroll.ArrangedElementImpl.SuspendLayout();
                    _FullLegendBox.ArrangedElementImpl.SuspendLayout();

                    // Clearing resets both rendered flags, so the next call rebuilds whichever
                    // view is visible now.
                    ClearLegendPresentation();
                    RenderLegendData();

                    _FullLegend.ArrangedElementImpl.ResumeLayout();
                    _FullLegendScroll.ArrangedElementImpl.ResumeLayout();
                    _FullLegendBox.ArrangedElementImpl.ResumeLayout();
                    _ShortLegend.ArrangedElementImpl.ResumeLayout();
                    _LegendContainer.ArrangedElementImpl.ResumeLayout();
                    ArrangedElementImpl.ResumeLayout();
                }
            }
        }


        private void NotifyLegendButtonAboutFormClose()
        {
            // Copies the button and nulls the field before calling back, so a reentrant close or a
            // later Dispose does not notify the same button again.
            if (_LegendButton != null)
            {
                EddLegendButton legendButton = _LegendButton;
                _LegendButton = null;
                legendButton.OnLegendFormClosed();
            }
        }


        /// <summary>
        /// Picks the view from the box state: full rows when expanded, short rows otherwise. The
        /// flag is set even when LegendData is null, so that view stays empty until the next clear.
        /// </summary>
        private void RenderLegendData()
        {
            if (_FullLegendBox.Expanded)
            {
                if (!_IsFullLegendRendered)
                {
                    _IsFullLegendRendered = true;
                    if (_LegendData != null)
                    {
                        RenderLegendData(_LegendData.FullRows, _FullLegend);
                    }
                }
            }
            else
            {
                if (!_IsShortLegendRendered)
                {
                    _IsShortLegendRendered = true;
                    if (_LegendData != null)
                    {
                        RenderLegendData(_LegendData.ShortRows, _ShortLegend);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds one table from rows, placing each part of a row in its own cell. A row starts
        /// at its indent column, then takes marker, term and description columns in turn. The
        /// description spans all remaining columns to the grid's right edge.
        /// </summary>
        private void RenderLegendData(EddLegendRowCollection legend,
                                      TableLayoutPanel container)
        {
            container.ArrangedElementImpl.SuspendLayout();

            // Adds four columns beyond the deepest indent. Example: MaxIndent 2 gives 6 columns; a
            // row at indent 2 puts its marker in 2, its term in 3, and its description in 4,
            // spanning 2 columns.
            int columns = legend.MaxIndent + 4;
            container.ColumnCount = columns;
            for (int i = 0; i < columns; i++)
            {
                container.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            }

            // Adds one grid row per multiline row, because its description spans two rows.
            // Example: 5 legend rows with 1 multiline row give 6 grid rows.
            container.RowCount = legend.Count + legend.MultilineRowCount;
            int rows = 0;
            // i walks legend rows and rows walks grid rows; rows gets one extra increment after
            // each multiline row, so the two drift apart.
            for (int i = 0; i < legend.Count; i++, rows++)
            {
                container.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                EddLegendRow row = legend[i];
                // An empty row becomes a fixed-height spacer in column 0 and gets no labels.
                if (EddLegendRow.Empty.Equals(row))
                {
                    GuiMarkerControl spacer = new GuiMarkerControl();
                    spacer.ArrangedElementImpl.MinimumSize = RowSpacerSize;
                    spacer.ArrangedElementImpl.MaximumSize = RowSpacerSize;
                    container.Controls.Add(spacer, 0, rows);
                }
                else
                {
                    // Each part that is present advances column, so a missing marker or term
                    // shifts the later parts one column left.
                    int column = row.Indent;
                    if (!EddLegendMarker.Empty.Equals(row.Marker))
                    {
                        GuiMarkerControl marker = new GuiMarkerControl();
                        marker.BackColor = row.Marker.Color;
                        marker.Style = row.Marker.Style;
                        marker.LineStyle = row.Marker.LineStyle;
                        marker.UseLineStyle = true;
                        // The marker is anchored right with a 4-pixel right margin, so it sits
                        // just before the term in the next column.
                        marker.ArrangedElementImpl.Anchor = AnchorStyles.Right;
                        marker.ArrangedElementImpl.Margin = new GuiPadding(0, 0, 4, 0);
                        container.Controls.Add(marker, column, rows);
                        column++;
                    }

                    if (!GuiHelper.IsNullOrEmptyString(row.Term))
                    {
                        GuiLabel term = new GuiLabel();
                        // Debug-only rows are drawn in dim gray.
                        FadeOutIf(row.DebugOnly, term);
                        term.Text = row.Term;
                        term.AutoSize = true;
                        term.ArrangedElementImpl.Anchor = AnchorStyles.Left;
                        if (row.BoldTerm)
                        {
                            // Turns the UseFont option on so the bold appearance font is applied
                            // instead of the default.
                            term.Appearance.Options.UseFont = true;
                            term.Appearance.Font = new Font(term.Appearance.Font, FontStyle.Bold);
                        }
                        container.Controls.Add(term, column, rows);
                        column++;
                    }

                    if (!GuiHelper.IsNullOrEmptyString(row.Description))
                    {
                        GuiLabel description = new GuiLabel();
                        FadeOutIf(row.DebugOnly, description);
                        description.Text = row.Description;
                        description.AutoSize = true;
                        description.ArrangedElementImpl.Anchor = AnchorStyles.Left;
                        container.Controls.Add(description, column, rows);
                        container.SetColumnSpan(description, container.ColumnCount - column);
                        if (row.MultilineDescription)
                        {
                            // A multiline description wraps at 400 pixels and grows vertically. It
                            // spans two grid rows, and rows is advanced so the next legend row
                            // starts below that span.
                            description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
                            description.ArrangedElementImpl.MaximumSize = new Size(400, 0);
                            container.SetRowSpan(description, 2);
                            rows++;
                        }
                    }
                }
            }
            container.ArrangedElementImpl.ResumeLayout();
        }


        private void FadeOutIf(bool condition, GuiLabel label)
        {
            if (condition)
            {
                label.Appearance.Options.UseForeColor = true;
                label.Appearance.ForeColor = Color.DimGray;
            }
        }

        private void ClearLegendPresentation()
        {
            _IsShortLegendRendered = false;
            _IsFullLegendRendered = false;
            ClearLegendPresentation(_ShortLegend);
            ClearLegendPresentation(_FullLegend);
        }

        /// <summary>
        /// Disposes children from the last one down. The loop ends only because each disposed
        /// control leaves Controls, which lowers Count on every pass.
        /// </summary>
        private void ClearLegendPresentation(TableLayoutPanel container)
        {
            container.ArrangedElementImpl.SuspendLayout();
            while (container.Controls.Count > 0)
            {
                container.Controls[container.Controls.Count - 1].Dispose();
            }
            // Resets counts and styles, so RenderLegendData appends fresh column and row styles
            // instead of adding to old ones.
            container.ColumnCount = 0;
            container.RowCount = 0;
            container.ColumnStyles.Clear();
            container.RowStyles.Clear();
            container.ArrangedElementImpl.ResumeLayout();
        }


        /// <summary>
        /// Builds the control tree. The container has one column and two rows: the short table sits
        /// in row 0 and the group box in row 1. The box holds the scroll area, capped at 500 by
        /// 400, and the scroll area holds the full table. The box starts collapsed and its
        /// ExpandedChanged event is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            _LegendContainer = new TableLayoutPanel();
            _ShortLegend = new TableLayoutPanel();
            _FullLegend = new TableLayoutPanel();
            _FullLegendScroll = new GuiScrollableControl();
            _FullLegendBox = new GuiGroupBox();

            ArrangedElementImpl.SuspendLayout();
            _LegendContainer.ArrangedElementImpl.SuspendLayout();
            _ShortLegend.ArrangedElementImpl.SuspendLayout();
            _FullLegend.ArrangedElementImpl.SuspendLayout();
            _FullLegendScroll.ArrangedElementImpl.SuspendLayout();
            _FullLegendBox.ArrangedElementImpl.SuspendLayout();


            //
            // _LegendContainer
            //
            _LegendContainer.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            _LegendContainer.ArrangedElementImpl.AutoSize = true;
            _LegendContainer.ArrangedElementImpl.Dock = DockStyle.Fill;
            _LegendContainer.ArrangedElementImpl.Padding = GuiPadding.Empty;
            _LegendContainer.ArrangedElementImpl.Margin = GuiPadding.Empty;
            _LegendContainer.ColumnCount = 1;
            _LegendContainer.RowCount = 2;
            _LegendContainer.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _LegendContainer.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _LegendContainer.Controls.Add(_ShortLegend, 0, 0);
            _LegendContainer.Controls.Add(_FullLegendBox, 0, 1);
            _LegendContainer.Name = "_LegendContainer";

            //
            // _ShortLegend
            //
            _ShortLegend.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            _ShortLegend.ArrangedElementImpl.AutoSize = true;
            _ShortLegend.ArrangedElementImpl.Padding = new GuiPadding(4);
            _ShortLegend.ColumnCount = 0;
            _ShortLegend.RowCount = 0;
            _ShortLegend.Name = "_ShortLegend";

            //
            // _FullLegendScroll
            //
            _FullLegendScroll.ArrangedElementImpl.MaximumSize = new Size(500, 400);
            _FullLegendScroll.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            _FullLegendScroll.ArrangedElementImpl.AutoSize = true;
            _FullLegendScroll.ArrangedElementImpl.Dock = DockStyle.Fill;
            _FullLegendScroll.ArrangedElementImpl.Margin = GuiPadding.Empty;
            _FullLegendScroll.ArrangedElementImpl.Padding = GuiPadding.Empty;
            _FullLegendScroll.BackColor = Color.Transparent;
            _FullLegendScroll.Location = new Point(0, 0);
            _FullLegendScroll.Name = "_FullLegendScroll";
            _FullLegendScroll.Size = _FullLegendBox.ClientSize;
            _FullLegendScroll.TabIndex = 0;
            _FullLegendScroll.Controls.Add(_FullLegend);

            //
            // _FullLegend
            //
            _FullLegend.ArrangedElementImpl.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            _FullLegend.ArrangedElementImpl.AutoSize = true;
            _FullLegend.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            _FullLegend.ArrangedElementImpl.Margin = GuiPadding.Empty;
            _FullLegend.ArrangedElementImpl.Padding = new GuiPadding(2);
            _FullLegend.BackColor = Color.Transparent;
            _FullLegend.Location = new Point(0, 0);
            _FullLegend.Name = "_FullLegend";
            _FullLegend.Size = Size.Empty;
            _FullLegend.ColumnCount = 0;
            _FullLegend.RowCount = 0;
            _FullLegend.TabIndex = 0;

            //
            // _FullLegendBox
            //
            _FullLegendBox.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            _FullLegendBox.ArrangedElementImpl.AutoSize = true;
            _FullLegendBox.ArrangedElementImpl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _FullLegendBox.ArrangedElementImpl.Padding = new GuiPadding(2);
            _FullLegendBox.ArrangedElementImpl.Margin = GuiPadding.Empty;
            _FullLegendBox.Name = "_FullLegendBox";
            _FullLegendBox.Controls.Add(_FullLegendScroll);
            _FullLegendBox.ExpandButtonVisible = true;
            _FullLegendBox.Expanded = false;
            _FullLegendBox.Text = "Detailed Legend";
            _FullLegendBox.ExpandedChanged += OnFullLegendBoxExpandedChanged;

            //
            // EddLegendForm
            //
            ArrangedElementImpl.MinimumSize = new Size(200, 0);
            Controls.Add(_LegendContainer);
            Name = "EddLegendForm";
            Text = "Legend";
            ControlBox = true;

            _ShortLegend.ArrangedElementImpl.ResumeLayout();
            _FullLegend.ArrangedElementImpl.ResumeLayout();
            _FullLegendScroll.ArrangedElementImpl.ResumeLayout();
            _FullLegendBox.ArrangedElementImpl.ResumeLayout();
            _LegendContainer.ArrangedElementImpl.ResumeLayout();
            ArrangedElementImpl.ResumeLayout();
        }

        /// <summary>
        /// Shows the short table only when the box is collapsed and the scroll area only when it is
        /// expanded, then builds the newly shown view if it is not yet built for the current data.
        /// </summary>
        private void OnFullLegendBoxExpandedChanged(object sender, EventArgs e)
        {
            ArrangedElementImpl.SuspendLayout();
            _LegendContainer.ArrangedElementImpl.SuspendLayout();
            _ShortLegend.ArrangedElementImpl.SuspendLayout();
            _FullLegend.ArrangedElementImpl.SuspendLayout();
            _FullLegendScroll.ArrangedElementImpl.SuspendLayout();
            _FullLegendBox.ArrangedElementImpl.SuspendLayout();

            _ShortLegend.Visible = !_FullLegendBox.Expanded;
            _FullLegendScroll.Visible = _FullLegendBox.Expanded;
            RenderLegendData();

            _FullLegend.ArrangedElementImpl.ResumeLayout();
            _FullLegendScroll.ArrangedElementImpl.ResumeLayout();
            _FullLegendBox.ArrangedElementImpl.ResumeLayout();
            _ShortLegend.ArrangedElementImpl.ResumeLayout();
            _LegendContainer.ArrangedElementImpl.ResumeLayout();
            ArrangedElementImpl.ResumeLayout();
        }
    }


}
