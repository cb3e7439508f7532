/*
 * Declares the controls the logic layer drives: buttons, labels, picture boxes, forms, grids, tab
 * controls and variable editors. It also declares the argument types and delegates that tab
 * control events pass. Most controls extend IGuiControl with the text, image or value they show
 * and events for its changes. Selecting and Deselecting use the cancelable argument, Selected and
 * Deselected the plain one, and GuiTabControlAction tells which of the four an argument is for.
 * Controls of EDD entities also implement IEddEmbeddedPresentationElement, through which they
 * receive a presentation component and a parent layout controller.
 */
using System;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.DtmBridge;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Controls
{
    // The controls of the user interface as the logic layer sees them; the presentation layer
    // implements them.

    public interface IGuiButton : IGuiControl
    {
        string Text { get; set; }
        bool AutoSize { get; set; }
        event EventHandler TextChanged;
    }

    /// <summary>
    /// Unlike IGuiButton, labels, picture boxes, grid controls and value editors are IDisposable,
    /// so a holder can dispose them through the interface.
    /// </summary>
    public interface IGuiLabel : IGuiControl, IDisposable
    {
        string Text { get; set; }
        bool AutoSize { get; set; }
        string ToolTip { get; set; }
        bool LinkEnabled { get; set; }
        event EventHandler LinkClicked;
        event EventHandler TextChanged;
    }

    /// <summary>
    /// Member order differs from WinForms PictureBoxSizeMode, where StretchImage is 1 and AutoSize
    /// 2; here AutoSize is 1 and StretchImage 2. Converting by number would swap them, so map by
    /// name.
    /// </summary>
    public enum GuiPictureBoxSizeMode { Normal, AutoSize, StretchImage, CenterImage, Zoom }

    public interface IGuiPictureBox : IGuiControl, IDisposable
    {
        Image Image { get; set; }
        string ToolTip { get; set; }
        GuiPictureBoxSizeMode SizeMode { get; set; }
    }

    public interface IGuiForm : IGuiControl
    {
        event EventHandler Closed;
    }

    public interface IGuiGrid : IGuiControl
    {
        event EventHandler TextChanged;
    }

    /// <summary>The control of a grid item of a menu: shows the grid's vectors.</summary>
    public interface IEddGridControl : IGuiGrid, IDisposable
    {
        /// <summary>
        /// Vectors, orientation and read-only state arrive in one call; the grid has no separate
        /// setters for them.
        /// </summary>
        void SetVectors(ZenbeFen.Frameworks.GenericUI.EddDataTypes.IEddVector[] vectors, ZenbeFen.Frameworks.GenericUI.EddDataTypes.EddGridOrientation orientation, bool readOnly);
    }

    /// <summary>Lays out its control again when asked; nested controllers pass the request up.</summary>
    public interface IGuiLayoutController
    {
        void RequestLayoutUpdate();
        event EventHandler PerformLayout;
    }

    /// <summary>
    /// Order differs from WinForms TabAlignment and from TabHeaderLocation as declared in
    /// DevExpress.XtraTab, both Top, Bottom, Left, Right: Left is 1 here but 2 there, so map by
    /// name, not by number.
    /// </summary>
    public enum GuiTabAlignment { Top, Left, Right, Bottom }

    /// <summary>
    /// Same order as WinForms TabControlAction, so the numeric values match, from Selecting as 0 to
    /// Deselected as 3.
    /// </summary>
    public enum GuiTabControlAction { Selecting, Selected, Deselecting, Deselected }

    public interface IGuiTabPage : IGuiControl
    {
        bool AutoSize { get; set; }
    }

    public interface IGuiTabPageCollection
    {
        int Count { get; }
        /// <summary>
        /// Indices run from 0 to Count - 1; the collection offers no way to add or remove pages.
        /// </summary>
        IGuiTabPage this[int index] { get; }
    }

    public class GuiTabControlEventArgs : EventArgs
    {
        /// <summary>
        /// Page, index and action are set once here and have private setters, so handlers cannot
        /// change them.
        /// </summary>
        public GuiTabControlEventArgs(IGuiTabPage tabPage, int tabPageIndex, GuiTabControlAction action)
        {
            TabPage = tabPage;
            TabPageIndex = tabPageIndex;
            Action = action;
        }

        public IGuiTabPage TabPage { get; private set; }
        public int TabPageIndex { get; private set; }
        public GuiTabControlAction Action { get; private set; }
    }

    public delegate void GuiTabControlEventHandler(object sender, GuiTabControlEventArgs e);

    public class GuiTabControlCancelEventArgs : GuiTabControlEventArgs
    {
        /// <summary>
        /// The cancel argument only seeds Cancel, the one property with a public setter, so a
        /// handler can change it after construction.
        /// </summary>
        public GuiTabControlCancelEventArgs(IGuiTabPage tabPage, int tabPageIndex, bool cancel, GuiTabControlAction action)
            : base(tabPage, tabPageIndex, action)
        {
            Cancel = cancel;
        }

        public bool Cancel { get; set; }
    }

    public delegate void GuiTabControlCancelEventHandler(object sender, GuiTabControlCancelEventArgs e);

    public interface IGuiTabControl : IGuiControl
    {
        IGuiTabPageCollection TabPages { get; }
        int TabCount { get; }
        IGuiTabPage GetTabPage(int index);
        IGuiTabPage[] GetSelectableTabPages();
        int SelectedIndex { get; set; }
        IGuiTabPage SelectedTab { get; set; }
        void SelectTab(int index);
        void SelectTab(IGuiTabPage page);
        bool TabHeaderVisible { get; set; }
        bool Multiline { get; set; }
        GuiTabAlignment Alignment { get; set; }
        event GuiTabControlCancelEventHandler Selecting;
        event GuiTabControlEventHandler Selected;
        event GuiTabControlCancelEventHandler Deselecting;
        event GuiTabControlEventHandler Deselected;
    }

    /// <summary>A control that takes part in its parent's layout.</summary>
    public interface IEddEmbeddedPresentationElement
    {
        /// <summary>
        /// Components resolves through the enclosing namespace to
        /// ZenbeFen.Frameworks.GenericUI.Presentation.Components, the namespace that
        /// UpdatePresentation below names in full.
        /// </summary>
        Components.IEddPresentationComponent PresentationComponent { get; set; }
        void SetParentLayoutController(IGuiLayoutController layoutController);
    }

    public interface IEddStaticText : IGuiLabel
    {
        /// <summary>The width the text takes at least (the presentation settings' static text minimum width).</summary>
        int PreferredMinWidth { get; set; }
    }

    public interface IEddMenuControl : IGuiControl, IEddEmbeddedPresentationElement
    {
        event EventHandler TextChanged;
        /// <summary>Shows the menu's items as its presentation component holds them.</summary>
        void UpdatePresentation(ZenbeFen.Frameworks.GenericUI.Presentation.Components.IEddMenuPresentationComponent presentationComponent);
    }

    /// <summary>
    /// Inherits TextChanged from both IGuiButton and IEddMenuControl, so using TextChanged through
    /// an IEddMenuButton reference is ambiguous and needs a cast to one of them. One public event
    /// in the implementing class serves both.
    /// </summary>
    public interface IEddMenuButton : IGuiButton, IEddMenuControl
    {
    }

    public interface IEddEditDisplayButton : IGuiButton, IEddEmbeddedPresentationElement
    {
    }

    public interface IEddMethodButton : IGuiButton, IEddEmbeddedPresentationElement
    {
    }

    public interface IEddImagePictureBox : IGuiPictureBox, IEddEmbeddedPresentationElement
    {
    }

    /// <summary>A control that shows and edits the value of a variable.</summary>
    public interface IEddVariableValueEditor : IGuiControl, IDisposable
    {
        object Value { get; set; }
        bool ReadOnly { get; set; }
        bool CanUpdateLayout { get; set; }
        bool BrowseOnly { get; set; }
        bool AccepValueOnLostFocus { get; set; }
        int PreferredMaxWidth { get; set; }
        int PreferredMinWidth { get; set; }
        void ShowStaticHint(string hint);
        bool ShowingWrongValue { get; set; }
        bool EditorFocused { get; }
        event EventHandler ValueChanged;
        event EventHandler AcceptValueChanges;
        event EventHandler CancelValueChanges;
        event EventHandler EditorFocusedChanged;
    }

    public interface IEddVariableTextValueEditor : IEddVariableValueEditor
    {
        bool UsePasswordChar { get; set; }
        bool AllowAcceptOutOfRangeValues { get; set; }
        StringAlignment TextAlign { get; set; }
    }

    public interface IEddVariableEnumeratedValueEditor : IEddVariableValueEditor
    {
        object DataSource { get; set; }
        bool BestFitPopupForm { get; set; }
    }

    public interface IEddVariableBitEnumeratedValueEditor : IEddVariableValueEditor
    {
        object DataSource { get; set; }
    }

    public interface IEddVariableUnknownValuePresenter : IEddVariableValueEditor
    {
    }

    /// <summary>An editor given by a plug-in that a variable's style (a ZenbeFen.EddCustomStyle.TopLevelObjectStyle) names.</summary>
    public interface IEddVariableValueEditorPlugin : IEddVariableValueEditor
    {
        /// <summary>
        /// The style comes as object, so the plug-in has to cast it to the style type it expects.
        /// </summary>
        void Initialize(IDtmBridge dtmBridge, object style, string entityName);
        bool PluginControlSupportsEditorInterface { get; }
    }

    public interface IEddEditorLayout
    {
        bool MultiLine { get; }
    }
}
