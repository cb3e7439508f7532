/*
 * Turns the assigned root menu item into a presentation once the component is initialized, and
 * passes that presentation's layout events on to LayoutChanged handlers with the display area as
 * sender. Setting RootItem releases any current presentation first. The new one is built at once
 * if the component is already initialized, otherwise later in OnInitialized. Building raises
 * LayoutChanged with LayoutControllerChangedEventArgs, while releasing raises it with
 * EventArgs.Empty. Dispose releases the presentation too.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
  /// <summary>
  /// Feeds the display area with its root menu: the root item's presentation gives the menu
  /// control (and the pages navigator when the area uses one). LayoutChanged tells the area to lay
  /// out again; with LayoutControllerChangedEventArgs, that there is a new root control to adopt.
  /// </summary>
  public class DtmDisplayAreaLogic : GuiInteractiveDataComponent
  {
    /// <summary>The root item's control changed, so its layout controller must be joined again.</summary>
    public class LayoutControllerChangedEventArgs : EventArgs
    {
    }

    private readonly IDtmDisplayArea _Control;
    private IEddManagedMenuItem _RootItem;
    private IEddMenuPresentationComponent _RootPresentation;

    public DtmDisplayAreaLogic(IDtmDisplayArea control)
    {
      // A null control throws here, so _Control is never null when handlers are invoked.
      DbC.RequireParameterNotNull(this, control);
      _Control = control;
      ImagesVisible = true;
    }

    public event EventHandler LayoutChanged;

    /// <summary>Whether the display area shows the images of its menus.</summary>
    public bool ImagesVisible { get; private set; }

    public bool UseTabPagesNavigator { get; set; }

    public IEddManagedMenuItem RootItem
    {
      get { return _RootItem; }
      set
      {
        // The old presentation is released even when the same item is assigned again, so
        // reassigning it disposes its presentation and, once initialized, builds a fresh one.
        ReleaseRootPresentation();
        _RootItem = value;
        // Before initialization the item is only stored, and OnInitialized builds its presentation
        // later.
        if (_RootItem != null && IsInitialized)
        {
          CreateRootPresentation();
        }
      }
    }

    public IEddMenuControl GetRootItemControl()
    {
      return (_RootPresentation != null) ? _RootPresentation.MenuControl : null;
    }

    public IGuiControl GetRootItemPagesNavigator()
    {
      // Null when there is no presentation or when UseTabPagesNavigator is false, even if the
      // presentation has a navigator.
      return (_RootPresentation != null && UseTabPagesNavigator) ? _RootPresentation.PagesNavigator : null;
    }

    protected override IGuiInteractionClient InteractionClient
    {
      get { return _Control; }
    }

    protected override void OnInitialized()
    {
      // The null check keeps a second presentation from being built if one already exists.
      if (_RootItem != null && _RootPresentation == null)
      {
        CreateRootPresentation();
      }
      base.OnInitialized();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        ReleaseRootPresentation();
      }
      base.Dispose(disposing);
    }

    private void CreateRootPresentation()
    {
      _RootPresentation = (IEddMenuPresentationComponent)_RootItem.CreatePresentation();
      // Handlers are attached before Initialize, so layout events raised while it initializes
      // already reach the area.
      _RootPresentation.LayoutChanged += OnRootPresentationLayoutChanged;
      _RootPresentation.LayoutControllerChanged += OnRootPresentationLayoutControllerChanged;
      ((EddEntityPresentationComponentBase)_RootPresentation).Initialize(DtmBridge);
      OnLayoutChanged(new LayoutControllerChangedEventArgs());
    }

    private void ReleaseRootPresentation()
    {
      if (_RootPresentation != null)
      {
        // Detaching before Dispose keeps events raised by the disposed presentation from reaching
        // this component.
        _RootPresentation.LayoutChanged -= OnRootPresentationLayoutChanged;
        _RootPresentation.LayoutControllerChanged -= OnRootPresentationLayoutControllerChanged;
        _RootPresentation.Dispose();
        _RootPresentation = null;
        OnLayoutChanged(EventArgs.Empty);
      }
    }

    private void OnRootPresentationLayoutChanged(object sender, EventArgs e)
    {
      OnLayoutChanged(EventArgs.Empty);
    }

    private void OnRootPresentationLayoutControllerChanged(object sender, EventArgs e)
    {
      OnLayoutChanged(new LayoutControllerChangedEventArgs());
    }

    private void OnLayoutChanged(EventArgs e)
    {
      // Copying to a local keeps the delegate from turning null between the check and the call.
      EventHandler handler = LayoutChanged;
      if (handler != null)
      {
        handler(_Control, e);
      }
    }
  }
}
