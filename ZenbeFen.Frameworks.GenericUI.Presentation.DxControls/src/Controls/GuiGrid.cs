/*
 * Shows an array of vectors as a flat, editable DevExpress TreeList grid, with each vector as a
 * column (vertical orientation) or as a row (horizontal orientation). Setting Vectors, or changing
 * Orientation, rebuilds the unbound nodes and columns through RenderVectors and fills each cell
 * with an item value, or with DBNull when the item is missing or hidden. The drawing and editor
 * handlers map a node and column back to a vector index and item index, and read the variable's
 * state flags to decide colour and writability. One shared popup repository item handles editing;
 * its popup control is created on the first edit and pointed at the focused cell's variable each
 * time. Layout calls go through a lazily created ArrangedElement.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
  /// <summary>
  /// The explicit interface members in the region below only forward to the matching TreeList
  /// members, so IGuiGrid callers see the base control's state and events.
  /// </summary>
  public class GuiGrid : 
    TreeList, IGuiGrid,
    IGuiArrangedElementSupport
  {
    #region Juggling

    #region IGuiControl

    event EventHandler IGuiGrid.TextChanged
    {
      add { base.TextChanged += value; }
      remove { base.TextChanged -= value; }
    }

    string IGuiControl.Name
    {
      get { return base.Name; }
      set { base.Name = value; }
    }

    bool IGuiControl.Enabled
    {
      get { return base.Enabled; }
      set { base.Enabled = value; }
    }

    bool IGuiControl.Visible
    {
      get { return base.Visible; }
      set { base.Visible = value; }
    }

    event EventHandler IGuiControl.Click
    {
      add { base.Click += value; }
      remove { base.Click -= value; }
    }

    event EventHandler IGuiControl.EnabledChanged
    {
      add { base.EnabledChanged += value; }
      remove { base.EnabledChanged -= value; }
    }

    event EventHandler IGuiControl.VisibleChanged
    {
      add { base.VisibleChanged += value; }
      remove { base.VisibleChanged -= value; }
    }
    #endregion

    #region IDisposedProperty
    bool IDisposedProperty.IsDisposed
    {
      get { return base.IsDisposed; }
    }
    #endregion
    #endregion

    #region Constructors
    /// <summary>
    /// The grid starts vertical with an empty vector array, so HasData is false until Vectors is
    /// assigned. Tree behaviours such as expanding, node resizing and column menus are switched off
    /// so the nodes act as plain rows.
    /// </summary>
    public GuiGrid()
    {
      _Orientation = EddGridOrientation.Vertical;
      _Vectors = new IEddVector[0];
      _vectorMaxLength = 0;
      _ColumnMaxWidth = 0;

      // Removes the per-level indentation so root nodes draw flush left like ordinary grid rows.
      SetZeroTreeLevelWidth();

      this.OptionsBehavior.AllowExpandOnDblClick = false;
      this.OptionsBehavior.AutoPopulateColumns = false;
      this.OptionsBehavior.ExpandNodeOnDrag = false;
      this.OptionsBehavior.MoveOnEdit = false;
      this.OptionsBehavior.ResizeNodes = false;
      this.OptionsMenu.EnableColumnMenu = false;
      this.OptionsMenu.EnableFooterMenu = false;
      this.OptionsView.AutoWidth = false;
      this.OptionsView.ShowColumns = false;
      this.OptionsSelection.EnableAppearanceFocusedRow = false;
      this.OptionsView.ShowIndicator = false;
      this.TreeLineStyle = LineStyle.None;

      this.CustomDrawNodeIndicator += new CustomDrawNodeIndicatorEventHandler(OnCustomDrawNodeIndicator);
      this.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(OnCustomDrawNodeCell);
      this.ShowingEditor += new CancelEventHandler(OnShowingEditor);
      CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(OnCustomNodeCellEdit);

      // One repository item is registered for all cells. OnCustomNodeCellEdit hands it out for
      // writable cells, and OnShowingEditor attaches its popup control on first use.
      _PopupContainerEditor = new GuiGridPopupContainerEditorRepositoryItem();
      _PopupContainerEditor.Name = "_PopupContainerEditor";
      _PopupContainerEditor.PopupSizeable = false;
      _PopupContainerEditor.ShowPopupCloseButton = false;
      RepositoryItems.Add(_PopupContainerEditor);

      _ItemEditor = null;
      _HelpText = null;
      _ReadOnly = false;
    }
    #endregion

    /// <summary>
    /// The item editor is created only on the first edit, so it is disposed only if it exists.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.ShowingEditor -= new CancelEventHandler(OnShowingEditor);
        this.CustomDrawNodeIndicator -= new CustomDrawNodeIndicatorEventHandler(OnCustomDrawNodeIndicator);
        if (_ItemEditor != null)
        {
          _ItemEditor.Dispose();
          _ItemEditor = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Each best-fit width gets 30 extra pixels. RenderVectors calls BestFitColumns, and the widest
    /// of these padded widths becomes _ColumnMaxWidth.
    /// </summary>
    protected override int CalcColumnBestWidth(TreeListColumn column)
    {
      return base.CalcColumnBestWidth(column) + 30;
    }

    #region IGuiArrangedElementSupport Members

    /// <summary>
    /// Created on first access, which can come from InitLayout, SetBoundsCore, SetVisibleCore,
    /// OnVisibleChanged or WndProc, whichever runs first. Subclasses can supply a different element
    /// through CreateArrangedElement.
    /// </summary>
    public ArrangedElement ArrangedElementImpl
    {
      get
      {
        if (_ArrangedElement == null)
        {
          _ArrangedElement = CreateArrangedElement();
        }
        return _ArrangedElement;
      }
    }

    protected virtual ArrangedElement CreateArrangedElement()
    {
      return new GuiGridArrangedElement(this);
    }

    public class GuiGridArrangedElement : ArrangedElement
    {
      public GuiGridArrangedElement(GuiGrid control)
        : base(control)
      {
      }

      /// <summary>
      /// The grid never auto-sizes, and assignments to this property are ignored.
      /// </summary>
      public override bool AutoSize
      {
        get { return false; }
        set { }
      }
    }

    protected override void InitLayout()
    {
      base.InitLayout();
      ArrangedElementImpl.InitLayout();
    }

    #endregion

    #region Layout Members

    /// <summary>
    /// The base implementation is passed as a delegate, so the arranged element decides whether and
    /// when the real bounds change is applied.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified, base.SetBoundsCore);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void SetVisibleCore(bool value)
    {
      ArrangedElementImpl.SetVisibleCore(value, base.SetVisibleCore);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      ArrangedElementImpl.OnVisibleChanged(e, base.OnVisibleChanged);
    }

    protected override void WndProc(ref Message m)
    {
      ArrangedElementImpl.WndProc(ref m, base.WndProc);
    }

    #endregion Layout Members

    /// <summary>
    /// Assigning the same orientation does not re-render.
    /// </summary>
    public EddGridOrientation Orientation
    {
      get { return _Orientation; }
      set
      {
        if (_Orientation != value)
        {
          _Orientation = value;
          RenderVectors();
        }
      }
    }

    /// <summary>
    /// A null array becomes an empty one, which leads RenderVectors to clear the grid. The maximum
    /// length is computed before rendering because it sets the grid's second dimension. For
    /// example, vectors of lengths 3 and 5 give 5, so a vertical grid gets 2 columns and 5 rows,
    /// and rows 3 and 4 of the first column hold DBNull.
    /// </summary>
    public IEddVector[] Vectors
    {
      get { return _Vectors; }
      set
      {
        _Vectors = value ?? new IEddVector[0];
        _vectorMaxLength = CalcVectorMaxLength(_Vectors);
        RenderVectors();
      }
    }

    /// <summary>
    /// Besides toggling the base options, _ReadOnly is checked again in OnShowingEditor and
    /// OnCustomNodeCellEdit, so no editor opens while it is set.
    /// </summary>
    public bool ReadOnly
    {
      get { return _ReadOnly; }
      set
      {
        if (_ReadOnly != value)
        {
          _ReadOnly = value;
          OptionsBehavior.Editable = !value;
          OptionsSelection.EnableAppearanceFocusedCell = !value;
        }
      }
    }

    /// <summary>
    /// The help text is only stored and returned.
    /// </summary>
    public string Help
    {
      get { return _HelpText; }
      set { _HelpText = value; }
    }

    /// <summary>
    /// Vertical: the widest column by two rows. Horizontal: the label indicator plus the widest
    /// column, and one row per node plus two; with RowHeight 20 and 3 vectors the height is 100.
    /// </summary>
    public Size GetMinSize()
    {
      if (_Orientation == EddGridOrientation.Vertical)
      {
        return new Size(_ColumnMaxWidth, ViewInfo.RowHeight * 2);
      }
      else
      {
        return new Size(IndicatorWidth + _ColumnMaxWidth, ViewInfo.RowHeight * (Nodes.Count + 2));
      }
    }

    /// <summary>
    /// Filling is wrapped in BeginUnboundLoad and EndUnboundLoad, and the finally block ends the
    /// load even if filling throws. Columns are best-fitted after the values are in place so the
    /// widths match the content.
    /// </summary>
    private void RenderVectors()
    {
      if (HasData)
      {
        BeginUnboundLoad();
        try
        {
          if (_Orientation == EddGridOrientation.Vertical)
          {
            RenderVectorsVertical();
          }
          else
          {
            RenderVectorsHorizontal();
          }
          BestFitColumns();
          UpdateColumnMaxWith();
        }
        finally
        {
          EndUnboundLoad();
        }
      }
      else
      {
        ClearNodes();
        Columns.Clear();
      }
    }

    /// <summary>
    /// One column per vector and one node per item index, with the vector labels shown as column
    /// captions.
    /// </summary>
    private void RenderVectorsVertical()
    {
      OptionsView.ShowIndicator = false;
      OptionsView.ShowColumns = true;

      int vectorCount = _Vectors.Length;
      UpdateColumnsCount(vectorCount);
      UpdateRowsCount(_vectorMaxLength);

      for (int j = 0; j < vectorCount; j++)
      {
        IEddVector vector = _Vectors[j];
        this.Columns[j].Caption = vector.Label;
        for (int i = 0; i < _vectorMaxLength; i++)
        {
          TreeListNode node = this.Nodes[i];
          // A cell gets DBNull when the vector is shorter than the longest vector or its variable
          // is not visible. Items that are not EddVectorItem count as visible, because the cast
          // yields null.
          if (i < vector.Items.Length && GetVisibility(vector.Items[i] as EddVectorItem))
          {
            node[j] = vector.Items[i].Value;
          }
          else
          {
            node[j] = DBNull.Value;
          }
        }
      }
    }

    /// <summary>
    /// One node per vector and one column per item index. Column headers are hidden, and the labels
    /// appear in the node indicator drawn by OnCustomDrawNodeIndicator.
    /// </summary>
    private void RenderVectorsHorizontal()
    {
      OptionsView.ShowColumns = false;
      OptionsView.ShowIndicator = true;

      int vectorCount = _Vectors.Length;
      this.UpdateRowsCount(vectorCount);
      this.UpdateColumnsCount(_vectorMaxLength);

      for (int j = 0; j < vectorCount; j++)
      {
        IEddVector vector = _Vectors[j];
        TreeListNode node = this.Nodes[j];
        for (int i = 0; i < _vectorMaxLength; i++)
        {
          if (i < vector.Items.Length && GetVisibility(vector.Items[i] as EddVectorItem))
          {
            node[i] = vector.Items[i].Value;
          }
          else
          {
            node[i] = DBNull.Value;
          }
        }
      }

      // The indicator is sized to the widest non-empty label, measured with the control's Font,
      // plus FontHeight as padding. With no labels the width is just FontHeight.
      int maxTextWidth = 0;
      using (Graphics g = CreateGraphics())
      {
        foreach (IEddVector vector in _Vectors)
        {
          if (!GuiHelper.IsNullOrEmptyString(vector.Label))
          {
            int textWidth = (int)Math.Ceiling(g.MeasureString(vector.Label, Font).Width);
            maxTextWidth = Math.Max(maxTextWidth, textWidth);
          }
        }
      }
      IndicatorWidth = maxTextWidth + FontHeight;
    }

    /// <summary>
    /// Nodes are trimmed from the end or appended as root nodes. Existing nodes are kept, and the
    /// render loops overwrite their cells.
    /// </summary>
    private void UpdateRowsCount(int count)
    {
      while (Nodes.Count > count)
      {
        Nodes.RemoveAt(Nodes.Count - 1);
      }
      while (Nodes.Count < count)
      {
        AppendNode(null, null);
      }
    }

    /// <summary>
    /// Columns are removed from the end or appended. A new column is named from the count after
    /// adding, so the first one is Column_1. Its cells in the existing nodes are set to DBNull.
    /// </summary>
    private void UpdateColumnsCount(int count)
    {
      while (Columns.Count > count)
      {
        Columns.RemoveAt(Columns.Count - 1);
      }
      while (Columns.Count < count)
      {
        TreeListColumn column = Columns.Add();
        column.Name = string.Format("Column_{0}", Columns.Count);
        foreach (TreeListNode node in Nodes)
        {
          node[column] = DBNull.Value;
        }
        column.UnboundType = UnboundColumnType.Object;
        // The drawing and editor handlers treat VisibleIndex as the vector or item position, so
        // column moving and sorting are disabled to keep that mapping fixed.
        column.OptionsColumn.AllowMove = false;
        column.OptionsColumn.AllowMoveToCustomizationForm = false;
        column.OptionsColumn.AllowSort = false;
        column.OptionsColumn.ShowInCustomizationForm = false;
        column.VisibleIndex = Columns.Count;
      }
    }

    /// <summary>
    /// Returns the item count of the longest vector, or 0 for an empty array.
    /// </summary>
    private int CalcVectorMaxLength(IEddVector[] vectors)
    {
      int result = 0;
      foreach (IEddVector vector in vectors)
      {
        result = Math.Max(result, vector.Items.Length);
      }
      return result;
    }

    private bool HasData { get { return _Vectors.Length > 0; } }

    /// <summary>
    /// Reads TreeList's non-public treeLevelWidth field through reflection. If the field is not
    /// found, the lookup gives null and the indentation is left unchanged.
    /// </summary>
    private static readonly FieldInfo _TreeLevelWidthFieldInfo = typeof(TreeList).GetField("treeLevelWidth", BindingFlags.Instance | BindingFlags.NonPublic);
    private void SetZeroTreeLevelWidth()
    {
      if (_TreeLevelWidthFieldInfo != null)
      {
        _TreeLevelWidthFieldInfo.SetValue(this, 0);
        // After the field is written, the view info is flagged for restore and LayoutChanged
        // recalculates the layout so the new width takes effect.
        ViewInfo.RC.NeedsRestore = true;
        LayoutChanged();
      }
    }

    /// <summary>
    /// The image and text are cleared first, so nodes whose Id has no matching vector draw a blank
    /// indicator. Node Id is used as the vector index, which matches because nodes are appended in
    /// vector order.
    /// </summary>
    private void OnCustomDrawNodeIndicator(object sender, CustomDrawNodeIndicatorEventArgs e)
    {
      IndicatorObjectInfoArgs info = (IndicatorObjectInfoArgs)e.ObjectArgs;
      info.ImageIndex = -1;
      info.DisplayText = string.Empty;
      if (e.Node != null && e.Node.Id >= 0 && e.Node.Id < _Vectors.Length)
      {
        info.DisplayText = _Vectors[e.Node.Id].Label;
      }
    }

    private void OnCustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      bool enabled = true;
      // The cell maps to a vector and an item index according to orientation. For example, a
      // horizontal grid with node Id 2 and column VisibleIndex 4 gives vector 2, item 4.
      int rowIndex = _Orientation == EddGridOrientation.Vertical ? e.Node.Id : e.Column.VisibleIndex;
      int columnIndex = _Orientation == EddGridOrientation.Vertical ? e.Column.VisibleIndex : e.Node.Id;
      if (columnIndex >= 0 && columnIndex < _Vectors.Length && rowIndex >= 0 && rowIndex < _Vectors[columnIndex].Items.Length)
      {
        EddVectorItem vectorItem = _Vectors[columnIndex].Items[rowIndex] as EddVectorItem;
        // GetVisibility returns true for a null item, so the null checks on the item and its
        // Variable are still needed before the cast to IEddHandlingProperty.
        if (vectorItem != null && GetVisibility(vectorItem) && vectorItem.Variable != null)
        {
          if (((IEddHandlingProperty)vectorItem.Variable).Handling == EddHandlingFlags.Dynamic || ((IEddHandlingProperty)vectorItem.Variable).Handling == EddHandlingFlags.Writeonly)
          {
            enabled = false;
          }
        }
      }
      // Cells keep the caramel background unless their variable's handling is Dynamic or
      // Writeonly. Cells with no matching item keep it too, because enabled stays true for them.
      e.Appearance.Options.UseBackColor = enabled;
      if (enabled)
      {
        e.Appearance.BackColor = ClientUtils.CaramelBackColor;
      }
    }

    /// <summary>
    /// The editor is cancelled unless the grid is editable, the focused cell maps to an
    /// EddVectorItem, and that item is writable. Here positions come from IndexOf rather than from
    /// Id or VisibleIndex.
    /// </summary>
    private void OnShowingEditor(object sender, CancelEventArgs e)
    {
      bool showEditor = false;
      if (!_ReadOnly)
      {
        TreeListNode focusedNode = this.FocusedNode;
        TreeListColumn focusedColumn = this.FocusedColumn;
        IEddVectorItem vectorItem = null;
        if (focusedNode != null && focusedColumn != null)
        {
          int nodeId = Nodes.IndexOf(focusedNode);
          int columnId = Columns.IndexOf(focusedColumn);
          if (_Orientation == EddGridOrientation.Vertical)
          {
            IEddVector vector = _Vectors[columnId];
            if (nodeId < vector.Items.Length)
            {
              vectorItem = vector.Items[nodeId];
            }
          }
          else
          {
            IEddVector vector = _Vectors[nodeId];
            if (columnId < vector.Items.Length)
            {
              vectorItem = vector.Items[columnId];
            }
          }
        }
        if (vectorItem is EddVectorItem)
        {
          EddVectorItem evi = vectorItem as EddVectorItem;
          showEditor = GetWritability(evi);
          if (showEditor)
          {
            if (_ItemEditor == null)
            {
              // The popup editor is created once and reused for every cell. SetVariable points it
              // at the focused cell's variable each time an edit starts.
              _ItemEditor = new EddPopupVariableEditor();
              _PopupContainerEditor.PopupControl = _ItemEditor;
            }
            _ItemEditor.SetVariable(evi.Variable as EddVariable);
          }
        }
      }
      e.Cancel = !showEditor;
    }

    /// <summary>
    /// Writable cells get the shared popup repository item. Read-only grids, non-writable items and
    /// out-of-range cells get null.
    /// </summary>
    private void OnCustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
    {
      bool editable = false;
      int rowIndex = _Orientation == EddGridOrientation.Vertical ? e.Node.Id : e.Column.VisibleIndex;
      int columnIndex = _Orientation == EddGridOrientation.Vertical ? e.Column.VisibleIndex : e.Node.Id;
      if (columnIndex >= 0 && columnIndex < _Vectors.Length && rowIndex >= 0 && rowIndex < _Vectors[columnIndex].Items.Length)
      {
        EddVectorItem vectorItem = _Vectors[columnIndex].Items[rowIndex] as EddVectorItem;
        editable = GetWritability(vectorItem);
      }

      e.RepositoryItem = _ReadOnly || !editable ? null : _PopupContainerEditor;
    }

    /// <summary>
    /// Caches the widest current column for GetMinSize.
    /// </summary>
    private void UpdateColumnMaxWith()
    {
      _ColumnMaxWidth = 0;
      foreach (TreeListColumn column in Columns)
      {
        _ColumnMaxWidth = Math.Max(_ColumnMaxWidth, column.Width);
      }
    }

    /// <summary>
    /// Visibility defaults to true when the item or its variable is not an EddVariable. Otherwise
    /// the variable must be enabled, valid and visible.
    /// </summary>
    private bool GetVisibility(EddVectorItem vectorItem)
    {
      bool result = true;
      if (vectorItem != null)
      {
        EddVariable variable = vectorItem.Variable as EddVariable;
        if (variable != null)
        {
          result = variable.StateMachine.ParallelStates.Enabled &&
            variable.StateMachine.ParallelStates.Valid &&
            variable.StateMachine.ParallelStates.Visible;
        }
      }
      return result;
    }

    /// <summary>
    /// Writability defaults to false and requires the same three states as visibility plus not
    /// Readonly, so every writable item is also visible.
    /// </summary>
    private bool GetWritability(EddVectorItem vectorItem)
    {
      bool result = false;
      if (vectorItem != null)
      {
        EddVariable variable = vectorItem.Variable as EddVariable;
        if (variable != null)
        {
          result = variable.StateMachine.ParallelStates.Enabled &&
            variable.StateMachine.ParallelStates.Valid &&
            variable.StateMachine.ParallelStates.Visible &&
            !variable.StateMachine.ParallelStates.Readonly;
        }
      }
      return result;
    }

    private EddGridOrientation _Orientation;
    private IEddVector[] _Vectors;
    /// <summary>
    /// Cached by the Vectors setter and used as the length of the rows or columns dimension.
    /// </summary>
    private int _vectorMaxLength;
    private int _ColumnMaxWidth;
    private RepositoryItemPopupContainerEdit _PopupContainerEditor;
    /// <summary>
    /// Null until the first edit opens in OnShowingEditor.
    /// </summary>
    private EddPopupVariableEditor _ItemEditor;
    private string _HelpText;
    private bool _ReadOnly;
    private ArrangedElement _ArrangedElement = null;
  }

  public class GuiGridPopupContainerEditor : PopupContainerEdit
  {
    public GuiGridPopupContainerEditor(RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit)
    {
      _RepositoryItemPopupContainerEdit = repositoryItemPopupContainerEdit;
    }

    /// <summary>
    /// An Immediate close is ignored while the popup variable editor reports IsEditing. Every other
    /// close mode goes through to the base.
    /// </summary>
    protected override void DoClosePopup(PopupCloseMode closeMode)
    {
      EddPopupVariableEditor eddPveEdit = _RepositoryItemPopupContainerEdit.PopupControl as EddPopupVariableEditor;
      if (closeMode != PopupCloseMode.Immediate || !eddPveEdit.IsEditing)
      {
        base.DoClosePopup(closeMode);
      }
    }

    private RepositoryItemPopupContainerEdit _RepositoryItemPopupContainerEdit;
  }

  /// <summary>
  /// Creates the custom editor and passes itself in, so the editor can reach the popup control when
  /// deciding whether to close.
  /// </summary>
  public class GuiGridPopupContainerEditorRepositoryItem : RepositoryItemPopupContainerEdit
  {
    public override BaseEdit CreateEditor()
    {
      return new GuiGridPopupContainerEditor(this);
    }
  }
}
