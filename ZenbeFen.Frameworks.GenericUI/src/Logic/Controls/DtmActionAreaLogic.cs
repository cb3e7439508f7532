/*
 * Builds the button set for an action area control and keeps the area's enabled state tied to the
 * GUI lock level. Initialization subscribes to lock-level changes and then raises
 * ActionButtonsChanged so a host can lay out the new buttons. In online edit mode the area
 * receives only a close button and takes its visibility from the presentation settings. In every
 * other mode it receives apply, cancel and OK buttons, with apply starting disabled.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Core;
using static ZenbeFen.Frameworks.GenericUI.Data.Resources.GuiResources;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
  public class DtmActionAreaLogic : GuiInteractiveDataComponent
  {
    private readonly IDtmActionArea _Control;
    /// <summary>
    /// Remains null until InitializeComponent runs, so ActionButtons returns null before
    /// initialization.
    /// </summary>
    private IGuiButton[] _ActionButtons;

    public DtmActionAreaLogic(IDtmActionArea control)
    {
      DbC.RequireParameterNotNull(this, control);

      _Control = control;
    }

    public IGuiButton[] ActionButtons { get { return _ActionButtons; } }
    public event EventHandler ActionButtonsChanged;

    #region Protected Members

    protected override IGuiInteractionClient InteractionClient
    {
      get { return Control; }
    }

    /// <summary>
    /// The buttons are built, and ActionButtonsChanged has fired, before the base initialization
    /// runs.
    /// </summary>
    protected override void OnInitialized()
    {
      InitializeComponent();

      base.OnInitialized();
    }

    protected IDtmActionArea Control { get { return _Control; } }

    /// <summary>
    /// Calling the lock handler directly applies the current lock level at once, because the event
    /// reports only later changes. The array order (apply, cancel, OK) is the order consumers
    /// receive. Control.Visible is set only in the online branch.
    /// </summary>
    protected virtual void InitializeComponent()
    {
      DbC.RequireMemberNotNull(this, DtmBridge);
      
      // Gui lock
      DtmBridge.DtmUserInterface.GuiLockLevelChanged += OnGuiLockLevelChanged;
      OnGuiLockLevelChanged(DtmBridge.DtmUserInterface, EventArgs.Empty);

      // Application buttons
      if (DtmBridge.GuiConfiguration.DtmSettings.EditMode == DtmEditMode.ONLINE)
      {
        // Area should be visible?
        Control.Visible = DtmBridge.GuiConfiguration.PresentationSettings.ActionAreaVisible;

        // Create button: Close
        var closeButton = DtmBridge.GuiControlFactory.CreateButton();
        closeButton.AutoSize = true;
        closeButton.Name = "CloseButton";
        closeButton.Text = DtmBridge.ResourceManager.GetString(
          DtmActionArea.CloseButton
        );
        closeButton.Click += OnCloseButtonClick;

        // Define action buttons
        _ActionButtons = new[]{
          closeButton
        };
      }
      else 
      {
        // Create button: OK
        var okButton = DtmBridge.GuiControlFactory.CreateButton();
        okButton.AutoSize = true;
        okButton.Name = "OkButton";
        okButton.Text = DtmBridge.ResourceManager.GetString(
          DtmActionArea.OkButton
        );
        okButton.Click += OnOkButtonClick;

        // Create button: Cancel
        var cancelButton = DtmBridge.GuiControlFactory.CreateButton();
        cancelButton.AutoSize = true;
        cancelButton.Name = "CancelButton";
        cancelButton.Text = DtmBridge.ResourceManager.GetString(
          DtmActionArea.CancelButton
        );
        cancelButton.Click += OnCancelButtonClick;

        // Create button: Apply
        var applyButton = DtmBridge.GuiControlFactory.CreateButton();
        applyButton.AutoSize = true;
        applyButton.Enabled = false;
        applyButton.Name = "ApplyButton";
        applyButton.Text = DtmBridge.ResourceManager.GetString(
          DtmActionArea.ApplyButton
        );
        applyButton.Click += OnApplyButtonClick;

        // Define action buttons
        _ActionButtons = new[]{
          applyButton,
          cancelButton,
          okButton
        };
      }
      OnActionButtonsChanged();
    }

    protected virtual void CloseDtmUserInterface()
    {
      DbC.RequireMemberNotNull(this, DtmBridge);
      // Each call creates and runs a new close command through the bridge's factory.
      var command = DtmBridge.DtmCommandFactory.CreateDtmCloseUserInterfaceCommand();
      command.Execute();
    }
    #endregion

    #region Event Handlers

    protected virtual void OnCloseButtonClick(object sender, EventArgs e)
    {
      CloseDtmUserInterface();
    }

    protected virtual void OnOkButtonClick(object sender, EventArgs e)
    {
      LogDevelop.NotImplementedPass(this, "The OK Button handle not implemented.");
    }

    protected virtual void OnCancelButtonClick(object sender, EventArgs e)
    {
      LogDevelop.NotImplementedPass(this, "The Cancel Button handle not implemented.");
    }

    protected virtual void OnApplyButtonClick(object sender, EventArgs e)
    {
      LogDevelop.NotImplementedPass(this, "The Apply Button handle not implemented.");
    }

    #endregion

    #region Non-Public Members

    protected virtual void OnActionButtonsChanged()
    {
      var handler = ActionButtonsChanged;
      if(handler != null)
      {
        // The control, not this logic object, is passed as the sender.
        handler(Control, EventArgs.Empty);
      }
    }

    private void OnGuiLockLevelChanged(object sender, EventArgs e)
    {
      var userInterfaceService = sender as IDtmUserInterface;
      // The area is enabled only at lock level 0, and any other level disables it. A sender that
      // is not an IDtmUserInterface, or one that has been disposed, leaves the state unchanged.
      if (userInterfaceService != null && !userInterfaceService.IsDisposed)
      {
        // Enable/disable action area according to level
        Control.Enabled = (userInterfaceService.GuiLockLevel == 0);
      }
    }
    #endregion
  }
}
