// Stand-in for the DevExpress WinForms suite (commercial, not in the repo): the tree list, owner-drawn, with cell editors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    /// <summary>How the lines between parent and child nodes are drawn.</summary>
    public enum LineStyle
    {
        /// <summary>
        /// This stub's LineStyle has only None and Solid, while the DevExpress enum has further
        /// styles such as Percent50, Dark and Light; here any value other than None draws plain
        /// solid tree lines.
        /// </summary>
        None,
        Solid
    }

    public delegate void CustomDrawNodeIndicatorEventHandler(object sender, CustomDrawNodeIndicatorEventArgs e);

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    /// <summary>Before a row indicator is drawn: ObjectArgs holds what it shows.</summary>
    public class CustomDrawNodeIndicatorEventArgs : EventArgs
    {
        public CustomDrawNodeIndicatorEventArgs(TreeListNode node, IndicatorObjectInfoArgs objectArgs)
        {
            Node = node;
            ObjectArgs = objectArgs;
        }

        public TreeListNode Node { get; private set; }

        public IndicatorObjectInfoArgs ObjectArgs { get; private set; }
    }

    /// <summary>Before a cell is drawn: the appearance may be changed.</summary>
    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance)
        {
            Node = node;
            Column = column;
            Appearance = appearance;
        }

        public TreeListNode Node { get; private set; }

        public TreeListColumn Column { get; private set; }

        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>Asks for the repository item that edits a cell; null gives a text editor.</summary>
    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column, RepositoryItem repositoryItem)
        {
            Node = node;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        public TreeListNode Node { get; private set; }

        public TreeListColumn Column { get; private set; }

        public RepositoryItem RepositoryItem { get; set; }
    }

    /// <summary>What the user may do with the nodes. Only Editable and MoveOnEdit act here.</summary>
    public class TreeListOptionsBehavior
    {
        public TreeListOptionsBehavior()
        {
            // AutoPopulateColumns, ExpandNodeOnDrag and ResizeNodes are stored but never read in
            // this stub, so setting them changes nothing. In DevExpress they create columns from a
            // data source, expand nodes while dragging over them and let the user resize rows.
            AllowExpandOnDblClick = AutoPopulateColumns = ExpandNodeOnDrag = MoveOnEdit = ResizeNodes = Editable = true;
        }

        public bool AllowExpandOnDblClick { get; set; }

        public bool AutoPopulateColumns { get; set; }

        public bool ExpandNodeOnDrag { get; set; }

        /// <summary>Enter in an editor moves to the next node.</summary>
        public bool MoveOnEdit { get; set; }

        public bool ResizeNodes { get; set; }

        public bool Editable { get; set; }
    }

    /// <summary>Context menus of the list; this list shows none.</summary>
    public class TreeListOptionsMenu
    {
        /// <summary>
        /// These flags are only stored: this stub never shows a column or footer menu. In
        /// DevExpress they turn on the context menus shown on right-clicking a column header or the
        /// footer.
        /// </summary>
        public bool EnableColumnMenu { get; set; }

        public bool EnableFooterMenu { get; set; }
    }

    /// <summary>Which parts are shown.</summary>
    public class TreeListOptionsView
    {
        public TreeListOptionsView()
        {
            AutoWidth = ShowColumns = ShowIndicator = true;
        }

        /// <summary>Columns are stretched to the list's width.</summary>
        public bool AutoWidth { get; set; }

        /// <summary>The column header row is shown.</summary>
        public bool ShowColumns { get; set; }

        /// <summary>The row indicator column is shown.</summary>
        public bool ShowIndicator { get; set; }
    }

    /// <summary>How the focused node and cell are highlighted.</summary>
    public class TreeListOptionsSelection
    {
        public TreeListOptionsSelection()
        {
            EnableAppearanceFocusedRow = EnableAppearanceFocusedCell = true;
        }

        public bool EnableAppearanceFocusedRow { get; set; }

        public bool EnableAppearanceFocusedCell { get; set; }
    }

    /// <summary>
    /// Nodes in rows and columns, drawn by the control: header row, indicator column, cells. A
    /// click on the focused cell, F2 or Enter edits it with the editor that CustomNodeCellEdit
    /// names; Enter keeps the value, Escape drops it.
    /// </summary>
    public class TreeList : EditorContainer
    {
        private const int ButtonSize = 9;
        private int treeLevelWidth = 18;
        private readonly List<TreeListColumn> _VisibleColumns = new List<TreeListColumn>();
        private readonly List<TreeListNode> _Rows = new List<TreeListNode>();
        private TreeListNode _FocusedNode;
        private TreeListColumn _FocusedColumn;
        private int _IndicatorWidth = 14;
        private LineStyle _TreeLineStyle = LineStyle.Solid;
        private int _LockCount;
        private BaseEdit _ActiveEditor;
        private TreeListNode _EditNode;
        private TreeListColumn _EditColumn;

        public TreeList()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            AutoScroll = true;
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsMenu = new TreeListOptionsMenu();
            OptionsView = new TreeListOptionsView();
            OptionsSelection = new TreeListOptionsSelection();
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            ViewInfo = new TreeListViewInfo(this);
        }

        public event CustomDrawNodeIndicatorEventHandler CustomDrawNodeIndicator;

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;

        /// <summary>Before an editor opens; Cancel keeps it closed.</summary>
        public event CancelEventHandler ShowingEditor;

        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;

        public TreeListOptionsBehavior OptionsBehavior { get; private set; }

        public TreeListOptionsMenu OptionsMenu { get; private set; }

        public TreeListOptionsView OptionsView { get; private set; }

        public TreeListOptionsSelection OptionsSelection { get; private set; }

        public TreeListColumnCollection Columns { get; private set; }

        public TreeListNodes Nodes { get; private set; }

        public TreeListViewInfo ViewInfo { get; private set; }

        public LineStyle TreeLineStyle
        {
            get { return _TreeLineStyle; }
            set { _TreeLineStyle = value; Invalidate(); }
        }

        public int IndicatorWidth
        {
            get { return _IndicatorWidth; }
            set { _IndicatorWidth = value; LayoutChanged(); }
        }

        public TreeListNode FocusedNode
        {
            get { return _FocusedNode; }
            set { _FocusedNode = value; Invalidate(); }
        }

        public TreeListColumn FocusedColumn
        {
            get { return _FocusedColumn; }
            set { _FocusedColumn = value; Invalidate(); }
        }

        /// <summary>
        /// The row height here is fixed at the font height plus 6 and is internal. DevExpress's
        /// TreeList exposes a public, settable RowHeight.
        /// </summary>
        internal int RowHeight
        {
            get { return Font.Height + 6; }
        }

        internal List<TreeListColumn> VisibleColumns
        {
            get { return _VisibleColumns; }
        }

        private int HeaderHeight
        {
            get { return OptionsView.ShowColumns ? RowHeight + 2 : 0; }
        }

        private int IndicatorLeft
        {
            get { return OptionsView.ShowIndicator ? _IndicatorWidth : 0; }
        }

        /// <summary>Adds a node under the parent (null: at the root). An object array gives the cell values.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNodes owner = parentNode != null ? parentNode.Nodes : Nodes;
            TreeListNode node = new TreeListNode(this, parentNode, CountNodes(Nodes));
            object[] values = nodeData as object[];
            if (values != null)
            {
                for (int i = 0; i < values.Length && i < Columns.Count; i++)
                {
                    node[i] = values[i];
                }
            }
            owner.Add(node);
            return node;
        }

        public void ClearNodes()
        {
            Nodes.Clear();
        }

        public void BeginUnboundLoad()
        {
            _LockCount++;
        }

        public void EndUnboundLoad()
        {
            _LockCount--;
            LayoutChanged();
        }

        /// <summary>Gives each shown column the width of its widest text.</summary>
        public void BestFitColumns()
        {
            foreach (TreeListColumn column in _VisibleColumns)
            {
                column.Width = CalcColumnBestWidth(column);
            }
        }

        /// <summary>Works out the rows and the scroll area again, and redraws.</summary>
        public void LayoutChanged()
        {
            if (_LockCount > 0)
            {
                return;
            }
            _Rows.Clear();
            AddRows(Nodes, _Rows);
            ViewInfo.RC.NeedsRestore = false;
            int width = IndicatorLeft;
            foreach (TreeListColumn column in _VisibleColumns)
            {
                width += column.Width;
            }
            AutoScrollMinSize = new Size(OptionsView.AutoWidth ? 0 : width, HeaderHeight + _Rows.Count * RowHeight);
            Invalidate();
        }

        /// <summary>Opens the editor of the focused cell, unless ShowingEditor cancels it.</summary>
        public void ShowEditor()
        {
            if (!OptionsBehavior.Editable || _FocusedNode == null || _FocusedColumn == null || _ActiveEditor != null)
            {
                return;
            }
            CancelEventArgs showing = new CancelEventArgs();
            CancelEventHandler handler = ShowingEditor;
            if (handler != null)
            {
                handler(this, showing);
            }
            if (showing.Cancel)
            {
                return;
            }
            GetCustomNodeCellEditEventArgs edit = new GetCustomNodeCellEditEventArgs(_FocusedNode, _FocusedColumn, null);
            GetCustomNodeCellEditEventHandler editHandler = CustomNodeCellEdit;
            if (editHandler != null)
            {
                editHandler(this, edit);
            }
            RepositoryItem item = edit.RepositoryItem ?? new RepositoryItem();
            BaseEdit editor = item.CreateEditor();
            editor.AssignProperties(item);
            editor.EditValue = _FocusedNode[_FocusedColumn];
            Rectangle cell = GetCellBounds(_FocusedNode, _FocusedColumn);
            editor.Bounds = new Rectangle(cell.X, cell.Y, cell.Width, Math.Max(cell.Height, editor.Height));
            editor.KeyDown += OnEditorKeyDown;
            editor.Leave += OnEditorLeave;
            if (editor is PopupContainerEdit)
            {
                ((PopupContainerEdit)editor).PopupClosed += OnEditorLeave;
            }
            _EditNode = _FocusedNode;
            _EditColumn = _FocusedColumn;
            _ActiveEditor = editor;
            Controls.Add(editor);
            editor.Focus();
        }

        /// <summary>Stores the editor's value in its cell and closes it.</summary>
        public void CloseEditor()
        {
            EndEdit(true, true);
        }

        /// <summary>Closes the editor without storing its value.</summary>
        public void HideEditor()
        {
            EndEdit(false, true);
        }

        /// <summary>The width that shows the caption and every value of the column.</summary>
        protected virtual int CalcColumnBestWidth(TreeListColumn column)
        {
            int width = OptionsView.ShowColumns ? TextRenderer.MeasureText(column.Caption, Font).Width : 0;
            List<TreeListNode> rows = new List<TreeListNode>();
            AddRows(Nodes, rows);
            foreach (TreeListNode node in rows)
            {
                int indent = column.VisibleIndex == 0 ? GetIndent(node) : 0;
                width = Math.Max(width, TextRenderer.MeasureText(node.GetDisplayText(column), Font).Width + indent);
            }
            return width + 8;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int[] lefts;
            int[] widths;
            GetColumnLayout(out lefts, out widths);
            int rowHeight = RowHeight;
            Point offset = AutoScrollPosition;
            int y = offset.Y;
            if (OptionsView.ShowColumns)
            {
                DrawHeaderCell(g, new Rectangle(offset.X, y, IndicatorLeft, HeaderHeight), string.Empty);
                for (int i = 0; i < _VisibleColumns.Count; i++)
                {
                    DrawHeaderCell(g, new Rectangle(offset.X + lefts[i], y, widths[i], HeaderHeight), _VisibleColumns[i].Caption);
                }
                y += HeaderHeight;
            }
            foreach (TreeListNode node in _Rows)
            {
                if (y + rowHeight >= 0 && y <= ClientSize.Height)
                {
                    if (OptionsView.ShowIndicator)
                    {
                        DrawIndicator(g, node, new Rectangle(offset.X, y, IndicatorLeft, rowHeight));
                    }
                    for (int i = 0; i < _VisibleColumns.Count; i++)
                    {
                        DrawCell(g, node, _VisibleColumns[i], new Rectangle(offset.X + lefts[i], y, widths[i], rowHeight));
                    }
                }
                y += rowHeight;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            CloseEditor();
            Focus();
            TreeListNode node;
            TreeListColumn column;
            bool onButton;
            HitTest(e.Location, out node, out column, out onButton);
            if (node == null)
            {
                return;
            }
            if (onButton)
            {
                node.Expanded = !node.Expanded;
                return;
            }
            bool focusedCell = node == _FocusedNode && column == _FocusedColumn;
            FocusedNode = node;
            if (column != null)
            {
                FocusedColumn = column;
            }
            if (focusedCell && column != null && e.Button == MouseButtons.Left)
            {
                ShowEditor();
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (OptionsBehavior.AllowExpandOnDblClick && _FocusedNode != null && _FocusedNode.Nodes.Count > 0)
            {
                _FocusedNode.Expanded = !_FocusedNode.Expanded;
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Enter:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int row = _Rows.IndexOf(_FocusedNode);
            int column = _VisibleColumns.IndexOf(_FocusedColumn);
            switch (e.KeyCode)
            {
                case Keys.Up:
                    MoveFocus(row - 1, column);
                    break;
                case Keys.Down:
                    MoveFocus(row + 1, column);
                    break;
                case Keys.Left:
                    MoveFocus(row, column - 1);
                    break;
                case Keys.Right:
                    MoveFocus(row, column + 1);
                    break;
                case Keys.F2:
                case Keys.Enter:
                    ShowEditor();
                    break;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutChanged();
        }

        internal void OnColumnsChanged()
        {
            _VisibleColumns.RemoveAll(delegate(TreeListColumn c) { return !Columns.Contains(c); });
            if (_FocusedColumn != null && !Columns.Contains(_FocusedColumn))
            {
                _FocusedColumn = null;
            }
            LayoutChanged();
        }

        internal void OnNodesChanged()
        {
            if (_FocusedNode != null && !_FocusedNode.IsIn(Nodes))
            {
                _FocusedNode = null;
            }
            LayoutChanged();
        }

        internal void SetVisibleIndex(TreeListColumn column, int index)
        {
            _VisibleColumns.Remove(column);
            if (index >= 0)
            {
                _VisibleColumns.Insert(Math.Min(index, _VisibleColumns.Count), column);
            }
            LayoutChanged();
        }

        private static void AddRows(TreeListNodes nodes, List<TreeListNode> rows)
        {
            foreach (TreeListNode node in nodes)
            {
                rows.Add(node);
                if (node.Expanded)
                {
                    AddRows(node.Nodes, rows);
                }
            }
        }

        private static int CountNodes(TreeListNodes nodes)
        {
            int count = nodes.Count;
            foreach (TreeListNode node in nodes)
            {
                count += CountNodes(node.Nodes);
            }
            return count;
        }

        private int GetIndent(TreeListNode node)
        {
            return treeLevelWidth * (node.Level + 1);
        }

        private void GetColumnLayout(out int[] lefts, out int[] widths)
        {
            lefts = new int[_VisibleColumns.Count];
            widths = new int[_VisibleColumns.Count];
            int total = 0;
            foreach (TreeListColumn column in _VisibleColumns)
            {
                total += column.Width;
            }
            int room = ClientSize.Width - IndicatorLeft;
            int x = IndicatorLeft;
            for (int i = 0; i < _VisibleColumns.Count; i++)
            {
                widths[i] = OptionsView.AutoWidth && total > 0 ? _VisibleColumns[i].Width * room / total : _VisibleColumns[i].Width;
                lefts[i] = x;
                x += widths[i];
            }
        }

        private Rectangle GetCellBounds(TreeListNode node, TreeListColumn column)
        {
            int[] lefts;
            int[] widths;
            GetColumnLayout(out lefts, out widths);
            int i = _VisibleColumns.IndexOf(column);
            Point offset = AutoScrollPosition;
            int y = offset.Y + HeaderHeight + _Rows.IndexOf(node) * RowHeight;
            int indent = i == 0 ? GetIndent(node) : 0;
            return new Rectangle(offset.X + lefts[i] + indent, y, widths[i] - indent, RowHeight);
        }

        private void HitTest(Point point, out TreeListNode node, out TreeListColumn column, out bool onButton)
        {
            node = null;
            column = null;
            onButton = false;
            Point offset = AutoScrollPosition;
            int row = (point.Y - offset.Y - HeaderHeight) / RowHeight;
            if (point.Y - offset.Y < HeaderHeight || row >= _Rows.Count)
            {
                return;
            }
            node = _Rows[row];
            int[] lefts;
            int[] widths;
            GetColumnLayout(out lefts, out widths);
            int x = point.X - offset.X;
            for (int i = 0; i < lefts.Length; i++)
            {
                if (x >= lefts[i] && x < lefts[i] + widths[i])
                {
                    column = _VisibleColumns[i];
                    int indent = i == 0 ? GetIndent(node) : 0;
                    onButton = node.Nodes.Count > 0 && treeLevelWidth > 0 && x >= lefts[i] + indent - treeLevelWidth && x < lefts[i] + indent;
                }
            }
        }

        private void MoveFocus(int row, int column)
        {
            if (row >= 0 && row < _Rows.Count)
            {
                FocusedNode = _Rows[row];
            }
            if (column >= 0 && column < _VisibleColumns.Count)
            {
                FocusedColumn = _VisibleColumns[column];
            }
        }

        private void DrawHeaderCell(Graphics g, Rectangle bounds, string text)
        {
            if (bounds.Width <= 0)
            {
                return;
            }
            g.FillRectangle(SystemBrushes.Control, bounds);
            ControlPaint.DrawBorder(g, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            bounds.Inflate(-3, 0);
            TextRenderer.DrawText(g, text, Font, bounds, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        private void DrawIndicator(Graphics g, TreeListNode node, Rectangle bounds)
        {
            IndicatorObjectInfoArgs info = new IndicatorObjectInfoArgs();
            info.ImageIndex = node == _FocusedNode ? 0 : -1;
            info.DisplayText = string.Empty;
            CustomDrawNodeIndicatorEventHandler handler = CustomDrawNodeIndicator;
            if (handler != null)
            {
                handler(this, new CustomDrawNodeIndicatorEventArgs(node, info));
            }
            DrawHeaderCell(g, bounds, info.DisplayText);
            if (info.ImageIndex >= 0)
            {
                // The focused-row mark: a small triangle pointing at the row.
                int cx = bounds.Right - 8;
                int cy = bounds.Top + bounds.Height / 2;
                g.FillPolygon(SystemBrushes.ControlText, new Point[] { new Point(cx - 2, cy - 4), new Point(cx + 2, cy), new Point(cx - 2, cy + 4) });
            }
        }

        private void DrawCell(Graphics g, TreeListNode node, TreeListColumn column, Rectangle bounds)
        {
            bool focusedRow = node == _FocusedNode;
            bool focusedCell = focusedRow && column == _FocusedColumn;
            AppearanceObject appearance = new AppearanceObject();
            appearance.Options.UseBackColor = false;
            if (focusedCell && OptionsSelection.EnableAppearanceFocusedCell && Focused)
            {
                appearance.BackColor = SystemColors.Highlight;
                appearance.ForeColor = SystemColors.HighlightText;
            }
            else if (focusedRow && OptionsSelection.EnableAppearanceFocusedRow)
            {
                appearance.BackColor = SystemColors.GradientInactiveCaption;
            }
            CustomDrawNodeCellEventHandler handler = CustomDrawNodeCell;
            if (handler != null)
            {
                handler(this, new CustomDrawNodeCellEventArgs(node, column, appearance));
            }
            Color back = appearance.Options.UseBackColor ? appearance.BackColor : BackColor;
            Color fore = appearance.Options.UseForeColor ? appearance.ForeColor : ForeColor;
            Font font = appearance.Options.UseFont ? appearance.Font : Font;
            using (SolidBrush brush = new SolidBrush(back))
            {
                g.FillRectangle(brush, bounds);
            }
            ControlPaint.DrawBorder(g, bounds, SystemColors.ControlLight, ButtonBorderStyle.Solid);
            Rectangle text = bounds;
            if (column == _VisibleColumns[0])
            {
                int indent = GetIndent(node);
                DrawTreePart(g, node, new Rectangle(bounds.X + indent - treeLevelWidth, bounds.Y, treeLevelWidth, bounds.Height));
                text = new Rectangle(bounds.X + indent, bounds.Y, bounds.Width - indent, bounds.Height);
            }
            text.Inflate(-3, 0);
            TextRenderer.DrawText(g, node.GetDisplayText(column), font, text, fore,
                appearance.GetTextFlags(HorzAlignment.Near, VertAlignment.Center) | TextFormatFlags.EndEllipsis);
            if (focusedCell && Focused)
            {
                ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(bounds, -1, -1));
            }
        }

        private void DrawTreePart(Graphics g, TreeListNode node, Rectangle part)
        {
            if (part.Width <= 0)
            {
                return;
            }
            int cx = part.X + part.Width / 2;
            int cy = part.Y + part.Height / 2;
            if (_TreeLineStyle != LineStyle.None && node.ParentNode != null)
            {
                g.DrawLine(SystemPens.ControlDark, cx - treeLevelWidth, cy, cx, cy);
                g.DrawLine(SystemPens.ControlDark, cx - treeLevelWidth, part.Y, cx - treeLevelWidth, cy);
            }
            if (node.Nodes.Count > 0)
            {
                Rectangle box = new Rectangle(cx - ButtonSize / 2, cy - ButtonSize / 2, ButtonSize - 1, ButtonSize - 1);
                g.FillRectangle(SystemBrushes.Window, box);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, box.Left + 2, cy, box.Right - 2, cy);
                if (!node.Expanded)
                {
                    g.DrawLine(SystemPens.ControlText, cx, box.Top + 2, cx, box.Bottom - 2);
                }
            }
        }

        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                CloseEditor();
                if (OptionsBehavior.MoveOnEdit)
                {
                    MoveFocus(_Rows.IndexOf(_FocusedNode) + 1, -1);
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HideEditor();
            }
        }

        private void OnEditorLeave(object sender, EventArgs e)
        {
            PopupContainerEdit popup = sender as PopupContainerEdit;
            if (popup == null || !popup.IsPopupOpen)
            {
                // The focus has gone elsewhere and stays there; the editor goes once the focus has moved.
                BeginInvoke(new MethodInvoker(delegate
                {
                    if (_ActiveEditor == sender && !_ActiveEditor.ContainsFocus)
                    {
                        EndEdit(true, false);
                    }
                }));
            }
        }

        private void EndEdit(bool store, bool focus)
        {
            BaseEdit editor = _ActiveEditor;
            if (editor != null)
            {
                if (store)
                {
                    _EditNode[_EditColumn] = editor.EditValue;
                }
                _ActiveEditor = null;
                editor.Leave -= OnEditorLeave;
                Controls.Remove(editor);
                editor.Dispose();
                if (focus)
                {
                    Focus();
                }
                Invalidate();
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    using DevExpress.XtraTreeList.Data;

    /// <summary>What the user may do with a column.</summary>
    public class TreeListOptionsColumn
    {
        public TreeListOptionsColumn()
        {
            // AllowMove and AllowSort are stored but never read here: headers cannot be dragged or
            // clicked to sort in this stub. In DevExpress these options control moving columns by
            // dragging their headers and sorting by clicking them.
            AllowMove = AllowMoveToCustomizationForm = AllowSort = ShowInCustomizationForm = true;
        }

        public bool AllowMove { get; set; }

        public bool AllowMoveToCustomizationForm { get; set; }

        public bool AllowSort { get; set; }

        public bool ShowInCustomizationForm { get; set; }
    }

    /// <summary>A column: its caption, width and place among the shown columns (-1: hidden).</summary>
    public class TreeListColumn
    {
        private readonly TreeList _TreeList;
        private string _Caption = string.Empty;
        private int _Width = 75;

        internal TreeListColumn(TreeList treeList)
        {
            _TreeList = treeList;
            Name = string.Empty;
            OptionsColumn = new TreeListOptionsColumn();
        }

        public string Name { get; set; }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value ?? string.Empty; _TreeList.Invalidate(); }
        }

        public int Width
        {
            get { return _Width; }
            set { _Width = Math.Max(1, value); _TreeList.LayoutChanged(); }
        }

        /// <summary>Unbound columns hold values of this type; here every column holds objects.</summary>
        public UnboundColumnType UnboundType { get; set; }

        public TreeListOptionsColumn OptionsColumn { get; private set; }

        /// <summary>The place among the shown columns; a value past the end places it last, -1 hides it.</summary>
        public int VisibleIndex
        {
            get { return _TreeList.VisibleColumns.IndexOf(this); }
            set { _TreeList.SetVisibleIndex(this, value); }
        }
    }

    /// <summary>The columns of a tree list.</summary>
    public class TreeListColumnCollection : CollectionBase
    {
        private readonly TreeList _TreeList;

        internal TreeListColumnCollection(TreeList treeList)
        {
            _TreeList = treeList;
        }

        public TreeListColumn this[int index]
        {
            get { return (TreeListColumn)List[index]; }
        }

        /// <summary>Adds a column; it is hidden until it gets a VisibleIndex.</summary>
        public TreeListColumn Add()
        {
            TreeListColumn column = new TreeListColumn(_TreeList);
            List.Add(column);
            return column;
        }

        public int IndexOf(TreeListColumn column)
        {
            return List.IndexOf(column);
        }

        public bool Contains(TreeListColumn column)
        {
            return List.Contains(column);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            _TreeList.OnColumnsChanged();
        }

        protected override void OnClearComplete()
        {
            _TreeList.OnColumnsChanged();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node: a value per column, and child nodes.</summary>
    public class TreeListNode
    {
        private readonly TreeList _TreeList;
        private readonly Dictionary<TreeListColumn, object> _Values = new Dictionary<TreeListColumn, object>();
        /// <summary>
        /// New nodes start expanded in this stub, so AppendNode shows every child at once; in
        /// DevExpress appended nodes start collapsed until expanded.
        /// </summary>
        private bool _Expanded = true;

        internal TreeListNode(TreeList treeList, TreeListNode parent, int id)
        {
            _TreeList = treeList;
            ParentNode = parent;
            Id = id;
            Nodes = new TreeListNodes(treeList, this);
        }

        /// <summary>The node's number, given in the order the nodes were added.</summary>
        public int Id { get; private set; }

        public TreeListNode ParentNode { get; private set; }

        public TreeListNodes Nodes { get; private set; }

        public int Level
        {
            get { return ParentNode == null ? 0 : ParentNode.Level + 1; }
        }

        public bool Expanded
        {
            get { return _Expanded; }
            set { _Expanded = value; _TreeList.LayoutChanged(); }
        }

        /// <summary>The value in the column of this index in the tree list's Columns.</summary>
        public object this[int columnIndex]
        {
            get { return this[_TreeList.Columns[columnIndex]]; }
            set { this[_TreeList.Columns[columnIndex]] = value; }
        }

        public object this[TreeListColumn column]
        {
            get
            {
                object value;
                return _Values.TryGetValue(column, out value) ? value : null;
            }
            set
            {
                _Values[column] = value;
                _TreeList.Invalidate();
            }
        }

        internal string GetDisplayText(TreeListColumn column)
        {
            object value = this[column];
            return value == null || value is DBNull ? string.Empty : Convert.ToString(value);
        }

        internal bool IsIn(TreeListNodes nodes)
        {
            return ParentNode == null ? nodes.Contains(this) : ParentNode.Nodes.Contains(this) && ParentNode.IsIn(nodes);
        }
    }

    /// <summary>The child nodes of a node, or the root nodes of a tree list.</summary>
    public class TreeListNodes : CollectionBase
    {
        private readonly TreeList _TreeList;

        internal TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            _TreeList = treeList;
            ParentNode = parent;
        }

        public TreeListNode ParentNode { get; private set; }

        public TreeListNode this[int index]
        {
            get { return (TreeListNode)List[index]; }
        }

        public int IndexOf(TreeListNode node)
        {
            return List.IndexOf(node);
        }

        public bool Contains(TreeListNode node)
        {
            return List.Contains(node);
        }

        internal void Add(TreeListNode node)
        {
            List.Add(node);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            _TreeList.OnNodesChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            _TreeList.OnNodesChanged();
        }

        protected override void OnClearComplete()
        {
            _TreeList.OnNodesChanged();
        }
    }
}

namespace DevExpress.XtraTreeList.Data
{
    /// <summary>The type of the values in an unbound column.</summary>
    public enum UnboundColumnType
    {
        /// <summary>
        /// Only Bound and Object exist in this stub, and the columns ignore the value; DevExpress's
        /// unbound column types also include typed kinds such as Integer, Decimal, DateTime, String
        /// and Boolean.
        /// </summary>
        Bound,
        Object
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>Sizes of the drawn parts of a tree list.</summary>
    public class TreeListViewInfo
    {
        private readonly TreeList _TreeList;

        internal TreeListViewInfo(TreeList treeList)
        {
            _TreeList = treeList;
            RC = new TreeListResourceCache();
        }

        public int RowHeight
        {
            get { return _TreeList.RowHeight; }
        }

        /// <summary>Cached drawing state; NeedsRestore asks for it to be worked out again.</summary>
        public TreeListResourceCache RC { get; private set; }
    }

    /// <summary>Cached drawing state of a tree list.</summary>
    public class TreeListResourceCache
    {
        public bool NeedsRestore { get; set; }
    }
}
