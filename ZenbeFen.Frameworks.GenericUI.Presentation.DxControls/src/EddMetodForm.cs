/*
 * Shows the user interface of a running EDD method as a small top-level form: a bold name, an
 * icon, a prompt, one value editor and the Ok and Abort buttons above a status bar. A method
 * module is attached through Initialize. After that the module drives the form only by sending
 * messages to ProcessMessage, which first moves itself onto the form's thread and then shows,
 * hides or updates the form. Update messages store choices, results and the edit variable name in
 * fields. The visible-elements flags decide which editor UpdateVisibleElements builds, reuses or
 * disposes, and how UpdateFormSize sizes the form. Button clicks answer the module with a dialog
 * result message that carries the edited value, a menu button index or an abort flag.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Localization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using TableLayoutPanel = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.TableLayoutPanel;
using FlowLayoutPanel = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.FlowLayoutPanel;
using RowStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.RowStyle;
using ColumnStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.ColumnStyle;
using SizeType = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.SizeType;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
  /// <summary>
  /// Form driven by an EDD method module through messages. It holds at most one value editor at a
  /// time, chosen from the visible-elements flags, plus an optional embedded menu display.
  /// </summary>
  public class EddMetodForm : GuiForm, IEddMethodForm
  {
    /// <summary>
    /// Lets ProcessMessage post itself to the form's thread through GuiHelper.SafeBeginInvoke.
    /// </summary>
    private delegate void ProcessMessageDelegate ( IGuiMessage msg );

    /// <summary>
    /// Name of the root menu used to build the temporary menu that the edited variable is attached
    /// to in UpdateVisibleElements.
    /// </summary>
    private static readonly string                  _cstrMethodGUI_MainMenu               = ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkEddMethodModule._cstrMethodGUI_MainMenu;
    /// <summary>
    /// Upper size limit for the auto-sized form when no menu display is shown.
    /// </summary>
    private static readonly Size                    _MaxFormSize                          = new Size ( 800, 600 );
    /// <summary>
    /// Fixed size the form takes when a menu display is embedded; auto-size is turned off in that
    /// mode.
    /// </summary>
    private static readonly Size                    _MaxFormSizeForMenuDisplayBuiltIn     = new Size ( 640, 480 );

    private IEddMethodModule                        _MethodModule                         = null;
    /// <summary>
    /// Last visible-elements flags applied by UpdateVisibleElements. Other steps test the
    /// MenuDisplay bit here to choose layout, icon and name behaviour.
    /// </summary>
    private GuiEddMethodUpdateFormMessage.MethodElements      _VisibleElements      = GuiEddMethodUpdateFormMessage.MethodElements.None;
    /// <summary>
    /// Handling flags of the last single-choice message. Without the Local bit the choice editor is
    /// read-only.
    /// </summary>
    private EddHandlingFlags                        _CustomChoiceHandling                 = EddHandlingFlags.Default;
    private EddHandlingFlags                        _CustomMultiChoiceHandling            = EddHandlingFlags.Default;
    private IEddEnumItem[]                          _Choises                              = null;
    private IEddEnumItem[]                          _MultiChoises                         = null;
    /// <summary>
    /// Last single-choice result from the module. It is kept so it can be applied again when the
    /// choices or the editor are replaced.
    /// </summary>
    private object                                  _ChoisesResult                        = null;
    private object                                  _MultiChoisesResult                   = null;
    /// <summary>
    /// Name of the variable to edit. It is set by an update message and used only when
    /// VariablePresentation is visible.
    /// </summary>
    private string                                  _EditVariableName                     = null;
    private EddVariablePresentationComponent        _EditVariableComponent                = null;
    private EddVariable                             _EditVariable                         = null;
    private EddMenuManager                          _MenuDisplayManager                   = null;
    private string                                  _MethodNameText                       = null;
    /// <summary>
    /// Set only while a menu display is visible. It is cleared once the stored name has been copied
    /// to the label.
    /// </summary>
    private bool                                    _MethodNameTextChangePending          = false;

    /// <summary>
    /// Layout controller of the form, bound to the elements panel. The nested layout controllers of
    /// the variable editor and the menu display are parented to it.
    /// </summary>
    private readonly LayoutController               _LayoutController;

    private TableLayoutPanel                        _MethodElementsPanel                  = null;
    private FlowLayoutPanel                         _MethodButtonsPanel                   = null;
    private GuiBarControl                           _MethodStatusBar                      = null;
    private GuiBarStaticTextItem                    _MethodStatus                         = null;
    private GuiAnimatedPictureBox                   _MethodIcon                           = null;
    private GuiLabel                                _MethodName                           = null;
    private GuiLabel                                _MethodPromptMessage                  = null;
    private GuiButton                               _MethodDialogButton                   = null;
    private GuiButton                               _MethodAbortButton                    = null;
    /// <summary>
    /// Current value editor: a combo box, a check list, a single-column panel hosting the variable
    /// presentation, or null.
    /// </summary>
    private Control                                 _MethodValueEditor                    = null;
    private DtmDisplayArea                          _MenuDisplay                          = null;
    private FlowLayoutPanel                         _MenuDisplayButtonsPanel              = null;


    public EddMetodForm ( )
    {

      // InitializeComponent must run first, because the layout controller is built on the elements
      // panel that it creates.
      InitializeComponent ( );

      _LayoutController = new LayoutController ( _MethodElementsPanel, this );
    }


    protected override void Dispose(bool disposing)
    {
      // Only the variable component and the menu manager are released here, since neither is a
      // plain child control; everything else is passed on to base.Dispose.
      if ( disposing )
      {
        if ( _EditVariableComponent != null )
        {
          // The variable field is only cleared, not disposed; the component was created with
          // ShouldDisposeEntity set to true.
          _EditVariable    = null;
          _EditVariableComponent.Dispose ( );
          _EditVariableComponent = null;
        }

        if ( _MenuDisplayManager != null )
        {
          _MenuDisplayManager.Dispose ( );
          _MenuDisplayManager = null;
          _MenuDisplay        = null;
        }
      }
    
      base.Dispose ( disposing );
    }


    protected override void OnVisibleChanged ( EventArgs e )
    {
      // Each time the form becomes visible it is activated and raised, so it is not left behind
      // other windows.
      if ( Visible )
      {
        Activate ( );
        BringToFront ( );
      }

      base.OnVisibleChanged ( e );
    }


    public void Initialize ( IEddMethodModule methodModule )
    {
      // A null module fails the contract check before any state is changed.
      DbC.RequireParameterNotNull ( this,  methodModule );

      _MethodModule = methodModule;

      _LayoutController.SetConsumerSynchronizingObject ( methodModule.DtmBridge.ObserverManager.GetObserverUpdatesConsumerSynchronizingObject ( ) );

      // Button captions are localized here, so the Ok and Abort defaults are replaced only once a
      // module with a bridge is set.
      UpdateResources ( );
    }


    public IEddMethodModule MethodModule 
    {
      get { return _MethodModule; }
    }


    /// <summary>
    /// Entry point for module messages, callable from any thread. Messages of other types are
    /// ignored. An exception during processing is passed to ErrorHelper.UnrecoverableError.
    /// </summary>
    public void ProcessMessage ( IGuiMessage msg )
    {
      try
      {
        if ( GuiHelper.SafeBeginInvoke ( this,  new ProcessMessageDelegate (ProcessMessage), msg ) )
        {
          //Do nothing. It is okay GuiHelper.SafeBeginInvoke return true. It means the method was invoked in different
          //thread and the call will be processed in the right thread. We shouldn't proceed since the method was called one more time
          return;
        }
        else if ( msg is GuiEddMethodShowFormMessage )
        {
          // Focus moves only when the form was hidden before, so a repeated show message does not
          // take focus away from the user. The value editor takes precedence over the dialog
          // button.
          var wasVisible = Visible;

          // Toggling TopMost around Show raises the form above other windows without leaving it
          // permanently on top.
          TopMost = true;
          Show ( );
          TopMost = false;

          if ( !(wasVisible) )
          {
            if ( _MethodValueEditor != null )
            {
              _MethodValueEditor.Focus ( );
            }
            else if ( _MethodDialogButton.Visible )
            {
              _MethodDialogButton.Focus ( );
            }
          }
        }
        else if ( msg is GuiEddMethodHideFormMessage )
        {
          Hide ( );
        }
        else if ( msg is GuiEddMethodUpdateFormMessage )
        {
          // Layout is suspended on the form and on both panels, so the many property changes below
          // cause one layout pass. They are resumed in reverse order at the end.
          ArrangedElementImpl.SuspendLayout ( );
          _MethodElementsPanel.ArrangedElementImpl.SuspendLayout ( );
          _MethodButtonsPanel.ArrangedElementImpl.SuspendLayout ( );

          var updMsg = msg as GuiEddMethodUpdateFormMessage;

          // Each part of the message is optional: a null or Unspecified member leaves that part of
          // the form unchanged.
          if ( updMsg.FormCaption != null )
          {
            Text = updMsg.FormCaption;
          }

          if ( updMsg.MethodName != null )
          {
            _MethodNameText = updMsg.MethodName;

            // While a menu display is visible, the new name is stored but not shown yet. It is
            // written to the label when a later message sets the visible elements.
            if ( (_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.MenuDisplay) == GuiEddMethodUpdateFormMessage.MethodElements.MenuDisplay )
            {
              _MethodNameTextChangePending = true;
            }
            else
            {
              _MethodName.Text = _MethodNameText;

              if ( _MethodDialogButton.Visible )
              {
                _MethodDialogButton.Focus ();
              }
            }
          }

          if ( updMsg.MethodPromptMessage != null )
          {
            _MethodPromptMessage.Text = updMsg.MethodPromptMessage;
            _MethodPromptMessage.Invalidate ( );
          }

          // The pending name is written before the elements change, so switching away from the
          // menu display shows the latest name.
          if ( updMsg.VisibleElements != GuiEddMethodUpdateFormMessage.MethodElements.Unspecified )
          {
            if ( _MethodNameTextChangePending )
            {
              _MethodName.Text = _MethodNameText;
              _MethodNameTextChangePending = false;
            }

            UpdateVisibleElements ( updMsg.VisibleElements );
          }

          // Called for every update message, even when both values are Unspecified. The running
          // image and the last explicit icon are therefore reapplied from the Tag fields each
          // time.
          UpdateMethodStatusAndIcon ( updMsg.MethodStatus, updMsg.Icon );

          if ( updMsg.ButtonsState != GuiEddMethodUpdateFormMessage.MethodButtonsState.Unspecified )
          {
            // Disabled turns both buttons off. Any other value is read as flags: for example,
            // AbortButtonEnabled alone enables Abort and disables the dialog button.
            if ( updMsg.ButtonsState == GuiEddMethodUpdateFormMessage.MethodButtonsState.Disabled )
            {
              _MethodAbortButton.Enabled    = false;
              _MethodDialogButton.Enabled   = false;
            }
            else
            {
              _MethodAbortButton.Enabled    = ((updMsg.ButtonsState & GuiEddMethodUpdateFormMessage.MethodButtonsState.AbortButtonEnabled) == GuiEddMethodUpdateFormMessage.MethodButtonsState.AbortButtonEnabled);
              _MethodDialogButton.Enabled   = ((updMsg.ButtonsState & GuiEddMethodUpdateFormMessage.MethodButtonsState.DialogButtonEnabled) == GuiEddMethodUpdateFormMessage.MethodButtonsState.DialogButtonEnabled);
            }

            if ( _MethodDialogButton.Visible )
            {
              _MethodDialogButton.Focus ();
            }
          }

          // New choices go straight to an existing combo box or radio-group check list. Other
          // editor kinds pick them up only when UpdateVisibleElements rebuilds the editor.
          if ( updMsg.Choises != null )
          {
            _Choises              = updMsg.Choises;
            _CustomChoiceHandling = updMsg.CustomHandling;
            
            // Choices are editable only when the Local handling bit is set. The combo box uses its
            // own back color only while it is read-only.
            var readOnly = ((_CustomChoiceHandling & EddHandlingFlags.Local) == EddHandlingFlags.None);
            
            if ( _MethodValueEditor is GuiComboBox )
            {
              (_MethodValueEditor as GuiComboBox).DataSource = _Choises;
              (_MethodValueEditor as GuiComboBox).Properties.ReadOnly = readOnly;
              (_MethodValueEditor as GuiComboBox).Properties.Appearance.Options.UseBackColor = readOnly;
              SetChoisesEditorValue ( _MethodValueEditor, _Choises, _ChoisesResult );
              _MethodValueEditor.Focus ( );
            }
            else if ( (_MethodValueEditor is GuiCheckListBox) && ((_MethodValueEditor as GuiCheckListBox).IsRadioGroup) )
            {
              (_MethodValueEditor as GuiCheckListBox).DataSource = _Choises;
              (_MethodValueEditor as GuiCheckListBox).ReadOnly = readOnly;
              SetChoisesEditorValue ( _MethodValueEditor, _Choises, _ChoisesResult );
              _MethodValueEditor.Focus ( );
            }
          }

          // The new result is applied to whatever editor exists. With no editor,
          // SetChoisesEditorValue only logs an error.
          if ( updMsg.ChoisesValue != null )
          {
            _ChoisesResult = updMsg.ChoisesValue;
            SetChoisesEditorValue ( _MethodValueEditor, _Choises, _ChoisesResult );

            if ( _MethodValueEditor != null )
            {
              _MethodValueEditor.Focus ( );
            }
          }

          // Multi-choices read the same CustomHandling member as single choices, so a message that
          // sets both lists gives both the same flags.
          if ( updMsg.MultiChoises != null )
          {
            _MultiChoises                 = updMsg.MultiChoises;
            _CustomMultiChoiceHandling    = updMsg.CustomHandling;

            if ( (_MethodValueEditor is GuiCheckListBox) && (!(_MethodValueEditor as GuiCheckListBox).IsRadioGroup) )
            {
              (_MethodValueEditor as GuiCheckListBox).DataSource = _MultiChoises;
              (_MethodValueEditor as GuiCheckListBox).ReadOnly = ((_CustomMultiChoiceHandling & EddHandlingFlags.Local) == EddHandlingFlags.None);
              // A stored multi-choice result is re-applied after the data source changes. If none
              // has been received yet, the check list keeps its current value.
              if ( _MultiChoisesResult != null )
              {
                (_MethodValueEditor as GuiCheckListBox).EditValue = _MultiChoisesResult;
              }
              _MethodValueEditor.Focus ( );
            }
          }

          if ( updMsg.MultiChoisesValue != null )
          {
            _MultiChoisesResult = updMsg.MultiChoisesValue;

            if ( (_MethodValueEditor is GuiCheckListBox) && (!(_MethodValueEditor as GuiCheckListBox).IsRadioGroup) )
            {
              (_MethodValueEditor as GuiCheckListBox).EditValue = _MultiChoisesResult;
              _MethodValueEditor.Focus ( );
            }
          }

          // The name is stored after UpdateVisibleElements has already run for this message, so it
          // takes effect on the next message that sets the visible elements.
          if ( updMsg.EditVariableName != null )
          {
            _EditVariableName = updMsg.EditVariableName;
          }

          _MethodButtonsPanel.ArrangedElementImpl.ResumeLayout ( );
          _MethodElementsPanel.ArrangedElementImpl.ResumeLayout ( );
          ArrangedElementImpl.ResumeLayout ( );
        }
      }
      catch ( Exception e )
      {
        // Any failure while handling a message is treated as fatal and handed to ErrorHelper.
        ErrorHelper.UnrecoverableError ( this,  e ); 
      }
    }
    

    /// <summary>
    /// Without a live, undisposed bridge, the captions set in InitializeComponent stay.
    /// </summary>
    protected virtual void UpdateResources ()
    {
      if ( (_MethodModule != null) && (_MethodModule.DtmBridge != null) && !(_MethodModule.DtmBridge.IsDisposed) )
      {
        _MethodDialogButton.Text   = _MethodModule.DtmBridge.ResourceManager.GetString ( GuiResources.MethodGUI.DialogButtonText );
        _MethodAbortButton.Text    = _MethodModule.DtmBridge.ResourceManager.GetString ( GuiResources.MethodGUI.AbortButtonText );
      }
    }


    protected GuiButton MethodAbortButton
    {
      get { return _MethodAbortButton; }
    }


    protected GuiButton MethodDialogButton
    {
      get { return _MethodDialogButton; }
    }

    #region Private methods

    /// <summary>
    /// Builds the fixed part of the form: a two-column grid with the name across row 0 and the icon
    /// and prompt in row 1, leaving row 2 column 1 free for the value editor; a right-to-left
    /// button row docked at the bottom, where Abort, added first, ends up rightmost; and a status
    /// bar below it. The form has no control box, so the user can leave it only through its
    /// buttons.
    /// </summary>
    private void InitializeComponent()
    {
      _MethodElementsPanel = new TableLayoutPanel();
      _MethodButtonsPanel = new FlowLayoutPanel();
      this._MethodStatusBar = new GuiBarControl(GuiBarBehaviour.Standard);
      this._MethodStatus = new GuiBarStaticTextItem();
      this._MethodIcon = new GuiAnimatedPictureBox();
      this._MethodName = new GuiLabel();
      this._MethodPromptMessage = new GuiLabel();
      this._MethodDialogButton = new GuiButton();
      this._MethodAbortButton = new GuiButton();
      this._MethodValueEditor = null;
      this.ArrangedElementImpl.SuspendLayout();
      _MethodElementsPanel.ArrangedElementImpl.SuspendLayout();
      _MethodButtonsPanel.ArrangedElementImpl.SuspendLayout();
      // 
      // _MethodElementsPanel
      // 
      this._MethodElementsPanel.Name = "_MethodElementsPanel";
      _MethodElementsPanel.ArrangedElementImpl.Dock = DockStyle.Fill;
      _MethodElementsPanel.ArrangedElementImpl.AutoSize = true;
      _MethodElementsPanel.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
      _MethodElementsPanel.ColumnCount = 2;
      _MethodElementsPanel.RowCount = 3;
      _MethodElementsPanel.ColumnStyles.Add ( new ColumnStyle ( ) );
      _MethodElementsPanel.ColumnStyles.Add ( new ColumnStyle ( SizeType.Percent, 100) );
      _MethodElementsPanel.RowStyles.Add ( new RowStyle ( ) );
      _MethodElementsPanel.RowStyles.Add ( new RowStyle ( ) );
      _MethodElementsPanel.RowStyles.Add ( new RowStyle ( ) );
      _MethodElementsPanel.Controls.Add ( _MethodName, 0, 0 );
      _MethodElementsPanel.Controls.Add ( _MethodIcon, 0, 1 );
      _MethodElementsPanel.Controls.Add ( _MethodPromptMessage, 1, 1 );
      _MethodElementsPanel.SetColumnSpan ( _MethodName, 2 );

      // 
      // _MethodButtonsPanel
      // 
      this._MethodButtonsPanel.Name = "_MethodButtonsPanel";
      _MethodButtonsPanel.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
      _MethodButtonsPanel.ArrangedElementImpl.Dock = DockStyle.Bottom;
      _MethodButtonsPanel.ArrangedElementImpl.AutoSize = true;
      _MethodButtonsPanel.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
      _MethodButtonsPanel.FlowDirection = FlowDirection.RightToLeft;
      _MethodButtonsPanel.WrapContents = false;
      _MethodButtonsPanel.Controls.Add (_MethodAbortButton);
      _MethodButtonsPanel.Controls.Add (_MethodDialogButton);
      _MethodButtonsPanel.BorderStyle = BorderStyles.Default;
      // 
      // _MethodStatus
      // 
      this._MethodStatus.Name = "_MethodStatus";
      this._MethodStatus.TextVisible = true;
      this._MethodStatus.Text = "Ready";
      this._MethodStatus.AutoSize = GuiBarStaticTexAutoSizeStyle.FitContent;
      // 
      // _MethodStatusBar
      // 
      this._MethodStatusBar.Name = "_MethodStatusBar";
      this._MethodStatusBar.ArrangedElementImpl.Dock = DockStyle.Bottom;
      this._MethodStatusBar.Items.Add ( _MethodStatus );
      // 
      // _MethodIcon
      // 
      this._MethodIcon.Name = "_MethodIcon";
      this._MethodIcon.ArrangedElementImpl.Margin = new GuiPadding ( 8 );
      // 
      // _MethodName
      // 
      this._MethodName.Name = "_MethodName";
      this._MethodName.AutoSize = true;
      _MethodName.ArrangedElementImpl.Margin = new GuiPadding ( 12 );
      _MethodName.Appearance.Font = new Font ( _MethodName.Appearance.Font.FontFamily, _MethodName.Appearance.Font.Size + 2, FontStyle.Bold );
      _MethodName.Appearance.Options.UseFont = true;
      // 
      // _MethodPromptMessage
      // 
      this._MethodPromptMessage.Name = "_MethodPromptMessage";
      this._MethodPromptMessage.ArrangedElementImpl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this._MethodPromptMessage.AutoSize = true;
      this._MethodPromptMessage.AutoSizeMode = LabelAutoSizeMode.Vertical;
      _MethodPromptMessage.ArrangedElementImpl.Margin = new GuiPadding ( 8 );
      // 
      // _MethodDialogButton
      // 
      this._MethodDialogButton.Name = "_MethodDialogButton";
      this._MethodDialogButton.Text =  "Ok";
      this._MethodDialogButton.TabIndex = 1;
      this._MethodDialogButton.AutoSize = true;
      this._MethodDialogButton.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
      this._MethodDialogButton.ArrangedElementImpl.MinimumSize = new Size ( 75, 0 );
      this._MethodDialogButton.Click += new EventHandler(this.OnMethodDialogButtonClick);
      // 
      // _MethodAbortButton
      // 
      this._MethodAbortButton.Name = "_MethodAbortButton";
      this._MethodAbortButton.TabIndex = 2;
      this._MethodAbortButton.Text = "Abort";
      this._MethodAbortButton.AutoSize = true;
      this._MethodAbortButton.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
      this._MethodAbortButton.ArrangedElementImpl.MinimumSize = new Size ( 75, 0 );
      this._MethodAbortButton.Click += new EventHandler(this.OnMethodAbortButtonClick);
      // 
      // EddMetodForm
      // 
      this.Name = "EddMetodForm";
      this.ArrangedElementImpl.AutoSize = true;
      this.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
      this.ArrangedElementImpl.MinimumSize = new Size ( 400, 200 );
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.ControlBox = false;
      this.MaximizeBox = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.MinimizeBox = false;
      this.Controls.Add(this._MethodElementsPanel);
      this.Controls.Add(this._MethodButtonsPanel);
      this.Controls.Add(this._MethodStatusBar);

      _MethodButtonsPanel.ArrangedElementImpl.ResumeLayout ( );
      _MethodElementsPanel.ArrangedElementImpl.ResumeLayout ( );
      ArrangedElementImpl.ResumeLayout ( );

    }


    /// <summary>
    /// Rebuilds the form for a new visible-elements set. Only one editor is built, chosen in the
    /// order ComboBox, CheckListBox, VariablePresentation, MenuDisplay; when none of these bits is
    /// set, the current editor is disposed. An existing editor of the right type is reused and
    /// refilled; otherwise the old one is disposed first.
    /// </summary>
    private void UpdateVisibleElements ( GuiEddMethodUpdateFormMessage.MethodElements visibleElements )
    {
      _VisibleElements                         = visibleElements;
      
      _MethodPromptMessage.Visible             = ((_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.PromptMessage)   == GuiEddMethodUpdateFormMessage.MethodElements.PromptMessage);
      _MethodIcon.Visible                      = ((_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.Icon)            == GuiEddMethodUpdateFormMessage.MethodElements.Icon);
      _MethodDialogButton.Visible              = ((_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.DialogButton)    == GuiEddMethodUpdateFormMessage.MethodElements.DialogButton);

      // The menu display branch replaces this limit with the smaller fixed size.
      Size maxFormSize = _MaxFormSize;

      if ( (_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.ComboBox) == GuiEddMethodUpdateFormMessage.MethodElements.ComboBox )
      {
        // The as cast yields null when the current editor is of another kind, which sends that
        // case down the rebuild path.
        var editor = _MethodValueEditor as GuiComboBox;

        if ( editor == null )
        {
          DisposeMethodValueEditor ( );

          editor = new GuiComboBox ( );
          editor.ArrangedElementImpl.Margin = new GuiPadding ( 4, 4, 12, 12 );
          editor.ArrangedElementImpl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
          editor.Width = Width;
          // The transparent back color is used only while the editor is read-only, because
          // UseBackColor is switched on together with ReadOnly below.
          editor.Properties.Appearance.BackColor = Color.Transparent;
          editor.Properties.Appearance.Options.UseBackColor = false;
          _MethodValueEditor = editor;
        }

        editor.DataSource = _Choises;
        editor.Properties.ReadOnly = ((_CustomChoiceHandling & EddHandlingFlags.Local) == EddHandlingFlags.None);
        editor.Properties.Appearance.Options.UseBackColor = editor.Properties.ReadOnly;

        // When the whole method handling mask equals Local, no item is preselected.
        // OnMethodDialogButtonClick turns the value -1 into an abort if the user confirms without
        // choosing.
        if ( ((_CustomChoiceHandling & EddHandlingFlags.MethodMask) == EddHandlingFlags.Local) )
        {
          editor.EditValue = -1;
        }
        else
        {
          SetChoisesEditorValue ( editor, _Choises, _ChoisesResult );
        }
      }
      else if ( (_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.CheckListBox) == GuiEddMethodUpdateFormMessage.MethodElements.CheckListBox )
      {
        var  editor = _MethodValueEditor as GuiCheckListBox;

        if ( editor == null )
        {
          DisposeMethodValueEditor ( );

          editor = new GuiCheckListBox ( );
          editor.ArrangedElementImpl.Margin = new GuiPadding ( 4, 4, 4, 12 );
          _MethodValueEditor = editor;
        }

        // The same control type also serves as a radio group for single choices, so multi-select
        // mode is forced here.
        editor.IsRadioGroup = false;
        editor.DataSource = _MultiChoises;

        // With Local-only handling the check list starts at the value 0 instead of the last
        // result.
        if ( ((_CustomMultiChoiceHandling & EddHandlingFlags.MethodMask) == EddHandlingFlags.Local) )
        {
          editor.EditValue = 0;
        }
        else
        {
          editor.EditValue  = _MultiChoisesResult;
        }

        editor.ReadOnly = ((_CustomMultiChoiceHandling & EddHandlingFlags.Local) == EddHandlingFlags.None);
      }
      else if ( (_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.VariablePresentation) == GuiEddMethodUpdateFormMessage.MethodElements.VariablePresentation )
      {
        // The variable editor is rebuilt when there is none, when no name is set, or when the
        // current editor's name does not contain the requested variable name as a substring;
        // otherwise it is kept as is. With an empty name the old editor is disposed and nothing
        // new is shown.
        if ( (_EditVariableComponent == null) || (_EditVariableComponent.Editor == null) || (GuiHelper.IsNullOrEmptyString ( _EditVariableName )) || (_EditVariableComponent.Editor.Name.IndexOf ( _EditVariableName ) == -1) )
        {
          DisposeMethodValueEditor ( );
          if ( !(GuiHelper.IsNullOrEmptyString ( _EditVariableName )) )
          {
            // The variable is attached to a temporary menu named by the main-menu constant. The
            // menu's access comes from the module's parameter access type.
            var menu = new EddMenu ( new EddEntityRef ( _cstrMethodGUI_MainMenu, EddEntityType.Menu ) );
            menu.Access  = this.MethodModule.ParametersAccessType;

            _EditVariable = new EddVariable ( new EddEntityRef ( _EditVariableName, EddEntityType.Variable ), EddMenuItemQualifiers.None, menu );
            _EditVariable.Initialize ( this.MethodModule.DtmBridge );

            _EditVariableComponent = new EddVariablePresentationComponent (_EditVariable);
            _EditVariableComponent.Settings = this.MethodModule.DtmBridge.GuiConfiguration.ParameterPresentationSettings;
            _EditVariableComponent.ShouldDisposeEntity = true;
        
            _EditVariableComponent.AccepValueOnLostFocus = true;
            _EditVariableComponent.UsedByMethodGUI = true;
            _EditVariableComponent.Initialize ( this.MethodModule.DtmBridge );

            var  editor = new EddSingleColumnLayoutPanel ( );
            editor.ArrangedElementImpl.SuspendLayout ( );
            editor.ArrangedElementImpl.AutoSize = true;
            editor.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            editor.ArrangedElementImpl.ResumeLayout ( );
            _MethodValueEditor = editor;

            // Links the nested layout controller to the form's controller, the same way the menu
            // display's controller is linked below.
            editor.LayoutController.SetParent ( _LayoutController );

            //No thead locking alert! EddVariablePresentationComponent will do all stuff in the right thread using the ivoke mechanism
            editor.UpdateContent ( _EditVariableComponent );
          }
        }
      }
      else if ( (_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.MenuDisplay) == GuiEddMethodUpdateFormMessage.MethodElements.MenuDisplay )
      {
        // Menu mode uses a fixed, smaller form; UpdateFormSize turns auto-size off for it.
        maxFormSize = _MaxFormSizeForMenuDisplayBuiltIn;

        var menuButtons = new StringCollection ( );
        string menuName = null;

        // _Choises must already hold the labels from an earlier message, because the choices of
        // the current message are stored only after this method returns. Labels are trimmed and
        // blank ones dropped. The last remaining label names the menu to show, and the others
        // become extra buttons: labels "Next", " ", "Back", "Setup" give the buttons Next and Back
        // and the menu Setup.
        foreach ( var choise in _Choises )
        {
          string str = choise.Label.Trim ();
          if (!(GuiHelper.IsNullOrEmptyString (str)))
          {
            menuButtons.Add (str);
          }
        }

        if ( menuButtons.Count > 0 )
        {
          menuName = menuButtons[menuButtons.Count-1];
          menuButtons.RemoveAt (menuButtons.Count-1);
        }

        // With no extra buttons, the dialog button stays as the way to continue. With extra
        // buttons it is hidden, and the user answers by picking one of them.
        _MethodDialogButton.Visible = (menuButtons.Count == 0);
        
        // The manager, display and button panel are created once and reused while the menu display
        // stays visible. The old value editor is disposed before the first build.
        if ( _MenuDisplayManager == null )
        {
          DisposeMethodValueEditor ( );
          _MenuDisplayManager = new EddMenuManager ( );
          _MenuDisplayManager.Initialize ( this.MethodModule.DtmBridge );
          _MenuDisplayManager.CanRenderButtonsOnDisplayArea = false;

          _MenuDisplay = new DtmDisplayArea();
          _MenuDisplay.ArrangedElementImpl.Dock = DockStyle.Fill;
          _MenuDisplay.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
          // Only a display whose controller is a LayoutController is marked embedded and linked to
          // the form's controller; any other controller type is left alone.
          var controler = _MenuDisplay.GetLayoutController ( ) as LayoutController;
          if ( controler != null )
          {
            controler.IsEmbedded = true;
            controler.SetParent ( _LayoutController );
          }

          _MenuDisplay.Initialize ( this.MethodModule.DtmBridge );
          _MenuDisplay.Initialize ( this.MethodModule.DtmBridge.DtmUserInterface );
          _MenuDisplay.UseTabPagesNavigator = false;

          _MenuDisplayButtonsPanel = new FlowLayoutPanel();
          _MenuDisplayButtonsPanel.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
          _MenuDisplayButtonsPanel.ArrangedElementImpl.AutoSize = true;
          _MenuDisplayButtonsPanel.ArrangedElementImpl.Margin = GuiPadding.Empty;
          _MenuDisplayButtonsPanel.ArrangedElementImpl.Padding = GuiPadding.Empty;
          // The menu buttons get their own panel inside the right-to-left button row, so they sit
          // to the left of the Ok and Abort buttons.
          _MethodButtonsPanel.Controls.Add(_MenuDisplayButtonsPanel);
        }

        // The root menu is set again on every call, so the display follows the last label of the
        // current choices.
        _MenuDisplayManager.SetRootMenuByName ( menuName, this.MethodModule.ParametersAccessType );
        _MenuDisplay.RootItem = _MenuDisplayManager.RootMenuItem;

        // Surplus buttons are disposed from the end. The loop relies on Dispose removing each one
        // from the panel; otherwise the count would not fall.
        while ( _MenuDisplayButtonsPanel.Controls.Count > menuButtons.Count )
        {
          _MenuDisplayButtonsPanel.Controls[_MenuDisplayButtonsPanel.Controls.Count-1].Dispose();
        }

        // Missing buttons are appended with the shared click handler, leaving one button per
        // label.
        while ( _MenuDisplayButtonsPanel.Controls.Count < menuButtons.Count )
        {
          var button = new GuiButton();
          button.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
          button.ArrangedElementImpl.AutoSize = true;
          button.ArrangedElementImpl.MinimumSize = new Size ( 75, 0 );
          button.Click += new EventHandler(OnMenuDisplayButtonClick);
          _MenuDisplayButtonsPanel.Controls.Add(button);
        }

        // Tag holds the button's position among the kept labels, and OnMenuDisplayButtonClick
        // sends it back as the result. In the example above, Back gets 1, because the blank label
        // is not counted.
        for ( var i = 0; i < menuButtons.Count; ++i )
        {
          var button = (GuiButton)(_MenuDisplayButtonsPanel.Controls[i]);
          button.Text = menuButtons[i];
          button.Tag = i;
        }
      }
      else
      {
        DisposeMethodValueEditor();   // remove previous editor
      }

      // A new editor is placed in row 2, column 1 of the grid, under the prompt. An editor already
      // in the panel is not added again.
      if ( (_MethodValueEditor != null) && (_MethodValueEditor.Parent != _MethodElementsPanel) )
      {
        this._MethodElementsPanel.Controls.Add( _MethodValueEditor, 1, 2);
      }

      // The menu display is hosted by the form itself, not by the grid, and is brought to the
      // front of the z-order.
      if ( (_MenuDisplay != null) && (_MenuDisplay.Parent != _MethodElementsPanel) )
      {
        this.Controls.Add ( _MenuDisplay );
        _MenuDisplay.BringToFront ( );
      }

      // Resizing happens after the editor is in place, so auto-size measures the new content.
      UpdateFormSize ( maxFormSize );

      if ( _MethodDialogButton.Visible )
      {
        _MethodDialogButton.Focus ();
      }
    }

    
    /// <summary>
    /// Selects the choice whose value matches choisesResult numerically, falling back to the first
    /// choice; with no choices the value is 0. For example, choices with values 3, 5 and 7 and a
    /// result of 5 select 5, while a result of 9 selects 3.
    /// </summary>
    private void SetChoisesEditorValue ( Control editor, IEddEnumItem[] choises, object choisesResult )
    {
      object       editVal      = 0;
      bool         setFirstVal  = true;
      var          bVal         = ((choises != null) && (choises.Length > 0));

      if ( bVal )
      {
        editVal      = choises[0].Value;
        setFirstVal  = false;

        foreach ( IEddEnumItem choise in choises )
        {
          if ( GuiHelper.CompareNumerics ( choise.Value, choisesResult ) == 0 )
          {
            editVal = choise.Value;
            break;
          }
        }
      }

      var comboBox = editor as GuiComboBox;
      
      if ( comboBox != null )
      {
        // Only the 0 fallback is converted to the type of the editor's current value, so the
        // editor keeps one value type; a choice value is assigned as it is.
        if (  setFirstVal && (comboBox.EditValue != null) )
        {
          editVal = Convert.ChangeType ( editVal, comboBox.EditValue.GetType ( ) );
        }
        comboBox.EditValue = editVal;
      }
      else
      {
        var checkList = editor as GuiCheckListBox;
      
        if ( checkList != null )
        {
          if (  setFirstVal && (checkList.EditValue != null) )
          {
            editVal = Convert.ChangeType ( editVal, checkList.EditValue.GetType ( ) );
          }

          checkList.EditValue = editVal;
        }
        else
        {
          // Also reached for a null editor, for example when a result arrives before any choice
          // editor exists.
          Log.Error ( this, "Failed to set the choises editor value. The type of the editor control is unexpected." );
        }
      }
    }


    /// <summary>
    /// Switches between two sizing modes. With a menu display, the grid docks to the top, auto-size
    /// is off and the form takes exactly maxFormSize. Otherwise the grid fills the form, and
    /// auto-size grows the form up to maxFormSize. The mode is switched only when the current one
    /// differs.
    /// </summary>
    private void UpdateFormSize ( Size maxFormSize )
    {
      if ( (_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.MenuDisplay) == GuiEddMethodUpdateFormMessage.MethodElements.MenuDisplay )
      {
        if ( ArrangedElementImpl.AutoSize )
        {
          // A shown form is hidden during the switch and re-centred afterwards, because its size
          // can change a lot. A form that is not yet shown just takes the new settings.
          if ( Visible && IsHandleCreated)
          {
            Hide();

            _MethodElementsPanel.ArrangedElementImpl.Dock = DockStyle.Top;
            ArrangedElementImpl.AutoSize = false;
            ArrangedElementImpl.MaximumSize = maxFormSize;
            Size = maxFormSize;

            UpdateLocationAndShow();
          }
          else
          {
            _MethodElementsPanel.ArrangedElementImpl.Dock = DockStyle.Top;
            ArrangedElementImpl.AutoSize = false;
            ArrangedElementImpl.MaximumSize = maxFormSize;
            Size = maxFormSize;
          }
        }
      }
      else
      {
        if ( ArrangedElementImpl.MaximumSize != maxFormSize )
        {
          ArrangedElementImpl.MaximumSize = maxFormSize;
        }

        if ( !(ArrangedElementImpl.AutoSize) )
        {
          if ( Visible && IsHandleCreated)
          {
            Hide();

            _MethodElementsPanel.ArrangedElementImpl.Dock = DockStyle.Fill;
            ArrangedElementImpl.AutoSize = true;

            UpdateLocationAndShow();
          }
          else
          {
            _MethodElementsPanel.ArrangedElementImpl.Dock = DockStyle.Fill;
            ArrangedElementImpl.AutoSize = true;
          }
        }
      }
    }


    /// <summary>
    /// Centres the form on the screen that holds it, clamping at the screen's top-left so a larger
    /// form is not pushed off to the left or top. For example, screen bounds 0,0,1920,1080 and a
    /// 640x480 form give the location 640,300, while a form 2000 wide gets X = 0.
    /// </summary>
    private void UpdateLocationAndShow()
    {
      Rectangle rect = Screen.FromControl(this).Bounds;

      int newX = rect.X + Math.Max ( 0, ( rect.Width - Width ) / 2 );
      int newY = rect.Y + Math.Max ( 0, ( rect.Height - Height ) / 2 );

      Location = new Point ( newX, newY );
      // TopMost is toggled as in ProcessMessage, raising the form without keeping it on top.
      this.TopMost = true;
      this.Show();
      this.TopMost = false;
    }


    /// <summary>
    /// Releases whatever value editor and menu parts exist and clears their fields, so the next
    /// build in UpdateVisibleElements starts empty. It is called before a new editor kind is
    /// created and when no editor bit is visible.
    /// </summary>
    private void DisposeMethodValueEditor ( )
    {
      if ( _EditVariableComponent != null )
      {
        _EditVariable    = null;
        _EditVariableComponent.Dispose ( );
        _EditVariableComponent = null;
      }

      // The root item is detached before the menu display is disposed; _MethodValueEditor is
      // cleared in the same step.
      if ( _MenuDisplay != null )
      {
        _MenuDisplay.RootItem = null;
        _MenuDisplay.Dispose ( );
        _MenuDisplay = null;
        _MethodValueEditor = null;
      }

      if ( _MethodValueEditor != null )
      {
        _MethodValueEditor.Dispose ( );
        _MethodValueEditor = null;
      }

      // Disposing the manager also clears _MenuDisplay, so a later menu-display update rebuilds
      // the display, manager and button panel together.
      if ( _MenuDisplayManager != null )
      {
        _MenuDisplayManager.Dispose ();
        _MenuDisplayManager = null;
        _MenuDisplay        = null;
      }

      if ( _MenuDisplayButtonsPanel != null )
      {
        _MenuDisplayButtonsPanel.Dispose ( );
        _MenuDisplayButtonsPanel = null;
      }
    }


    /// <summary>
    /// Applies an explicit icon first, then the status. An Unspecified status falls back to the
    /// last status kept in _MethodStatus.Tag. While the method is running, waiting or aborting, the
    /// running image replaces the icon unless a menu display is shown. Otherwise the last explicit
    /// icon, kept in _MethodIcon.Tag, is restored when this message gave none.
    /// </summary>
    private void UpdateMethodStatusAndIcon ( EddMethodExecutionStatus status, GuiEddMethodUpdateFormMessage.MethodIcon icon )
    {
      if ( icon != GuiEddMethodUpdateFormMessage.MethodIcon.Unspecified )
      {
        UpdateMethodIcon ( icon );
      }

      if ( status != EddMethodExecutionStatus.Unspecified )
      {
        UpdateMethodStatus ( status );
      }
      else if ( _MethodStatus.Tag is EddMethodExecutionStatus )
      {
        status = (EddMethodExecutionStatus)(_MethodStatus.Tag);
      }

      if ( status != EddMethodExecutionStatus.Unspecified )
      {
        switch ( status )
        {
        case EddMethodExecutionStatus.Running:
        case EddMethodExecutionStatus.WaitingIO:
        case EddMethodExecutionStatus.WaitingTime:
        case EddMethodExecutionStatus.Aborting:  
        {
          // The running image does not touch _MethodIcon.Tag, so the explicit icon can be restored
          // once the status leaves the busy states.
          if ( (_MethodModule != null) && (_MethodModule.DtmBridge != null) && (_MethodModule.DtmBridge.ResourceManager != null) && ((_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.MenuDisplay) != GuiEddMethodUpdateFormMessage.MethodElements.MenuDisplay) )
          {
            var resManager      = _MethodModule.DtmBridge.ResourceManager;
            _MethodIcon.Image    = resManager.GetImage ( GuiResources.Images.Common.Running );
            _MethodIcon.Visible = true;
          }
          break;
        }
        default:
        {
          if ( (icon == GuiEddMethodUpdateFormMessage.MethodIcon.Unspecified) && (_MethodIcon.Tag is GuiEddMethodUpdateFormMessage.MethodIcon) )
          {
            UpdateMethodIcon ( (GuiEddMethodUpdateFormMessage.MethodIcon)(_MethodIcon.Tag));
          }
          break;
        }
        }
      }
    }


    /// <summary>
    /// When no resource manager is available, nothing changes, not even the Tag, so the last stored
    /// status stays in effect.
    /// </summary>
    private void UpdateMethodStatus(EddMethodExecutionStatus methodStatus)
    {
      if ( (_MethodModule != null) && (_MethodModule.DtmBridge != null) && (_MethodModule.DtmBridge.ResourceManager != null) )
      {
        IResourceManager    resManager  = _MethodModule.DtmBridge.ResourceManager;
        _MethodStatus.Tag = methodStatus;

        switch ( methodStatus )
        {
        case EddMethodExecutionStatus.BeginSequence:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.BeginSequence);
          break;
        case EddMethodExecutionStatus.EndSequence:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.EndSequence);
          break;
        case EddMethodExecutionStatus.Finished:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.Finished);
          break;
        case EddMethodExecutionStatus.Inactive:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.Inactive);
          break;
        case EddMethodExecutionStatus.Running:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.Running);
          break;
        case EddMethodExecutionStatus.WaitingIO:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.WaitingIO);
          break;
        case EddMethodExecutionStatus.WaitingTime:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.WaitingTime);
          break;
        // Waiting for input moves focus to the dialog button when it is shown.
        case EddMethodExecutionStatus.WaitingUserInput:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.WaitingUserInput);
          if ( _MethodDialogButton.Visible )
          {
            _MethodDialogButton.Focus();
          }
          break;
        case EddMethodExecutionStatus.Aborting:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.Aborting);
          break;
        default:
          _MethodStatus.Text = resManager.GetString ( GuiResources.EddMethodStatus.Unknown);
          break;
        }
      }
    }


    /// <summary>
    /// Stores the requested icon in the Tag first, so UpdateMethodStatusAndIcon can restore it
    /// after the running image. None only hides the picture and keeps the old image.
    /// </summary>
    private void UpdateMethodIcon(GuiEddMethodUpdateFormMessage.MethodIcon methodIcon)
    {
      _MethodIcon.Tag = methodIcon;

      switch ( methodIcon )
      {
        case GuiEddMethodUpdateFormMessage.MethodIcon.None:
        {
          _MethodIcon.Visible = false;
          break;
        }
        case GuiEddMethodUpdateFormMessage.MethodIcon.Question:
        {
          _MethodIcon.Image    = SystemIcons.Question.ToBitmap ( );
          _MethodIcon.Visible = true;
          break;
        }
        case GuiEddMethodUpdateFormMessage.MethodIcon.Warning:
        {
          _MethodIcon.Image    = System.Drawing.SystemIcons.Exclamation.ToBitmap ( );
          _MethodIcon.Visible = true;
          break;
        }
        case GuiEddMethodUpdateFormMessage.MethodIcon.Information:
        {
          _MethodIcon.Image    = System.Drawing.SystemIcons.Information.ToBitmap ( );
          _MethodIcon.Visible = true;
          break;
        }
        case GuiEddMethodUpdateFormMessage.MethodIcon.Error:
        {
          _MethodIcon.Image    = System.Drawing.SystemIcons.Error.ToBitmap ( );
          _MethodIcon.Visible = true;
          break;
        }
      default:
      {
        // An unknown icon value fails the contract check; the Tag has already been set to that
        // value.
        DbC.Fail ( this,  "Unhandled case in IconChange.");
          break;
      }
      }
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Answers the module with the editor's value. A combo box value that is null or negative, such
    /// as the -1 set for Local-only choices, becomes an abort. For the variable editor the message
    /// carries no Result and is sent only after the wait below.
    /// </summary>
    private void OnMethodDialogButtonClick(object sender, EventArgs e)
    {
      if ( _MethodModule != null )
      {
        var msg  = new GuiEddMethodDialogResultMessage ( );

        if ( _MethodValueEditor is GuiCheckListBox )
        {
          msg.Result = (_MethodValueEditor as GuiCheckListBox).EditValue;
        }
        else if ( _MethodValueEditor is GuiComboBox )
        {
          msg.Result = (_MethodValueEditor as GuiComboBox).EditValue;

          // Convert.ToInt32 is used because the combo box value can be of any numeric type that
          // SetChoisesEditorValue assigned.
          if ( (msg.Result == null) || (Convert.ToInt32 ( msg.Result ) < 0 ) )
          {
            msg.Abort    = true;
          }
        }
        else if ( _MethodValueEditor != null )
        {
          if ( _EditVariable != null )
          {
            // Waits while the variable's accepted value is being written. The loop pumps
            // messages, so the write can finish while the result is still held back; a value
            // that was never accepted (still editing, or wrong) does not hold the dialog.
            while ( _EditVariable.StateMachine.EntityState == EddEntityState.Accepted )
            {
              System.Windows.Forms.Application.DoEvents (  );
            }
          }
          else
          {
            // Without a variable there is no state to watch, so a fixed 300 ms pause and one
            // message pump are used instead of the wait.
            Thread.Sleep ( 300 );
            System.Windows.Forms.Application.DoEvents (  );
          }
        }

        this._MethodModule.ProcessMessage ( msg );
      }
    }


    /// <summary>
    /// Abort sends a result message with only the Abort flag set, whatever editor is shown.
    /// </summary>
    private void OnMethodAbortButtonClick(object sender, EventArgs e)
    {
      if ( _MethodModule != null )
      {
        var msg = new GuiEddMethodDialogResultMessage ( );
        msg.Abort = true;
        this._MethodModule.ProcessMessage ( msg );
      }
    }


    /// <summary>
    /// The result is the index stored in the button's Tag by UpdateVisibleElements, boxed as an
    /// int.
    /// </summary>
    private void OnMenuDisplayButtonClick(object sender, EventArgs e)
    {
      var button = sender as GuiButton;
      
      if ( (_MethodModule != null) && (button != null) )
      {
        var msg = new GuiEddMethodDialogResultMessage ( );
        msg.Result = button.Tag;
        this._MethodModule.ProcessMessage ( msg );
      }
    }

    #endregion

    #region IGuiForm members

    /// <summary>
    /// The explicit interface members below only forward to the inherited members of the same name.
    /// </summary>
    event EventHandler IGuiForm.Closed
    {
      add { base.Closed += value; }
      remove { base.Closed -= value; }
    }

    #endregion

    #region IGuiControl members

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
  }
}
