using System;

using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;

using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge
{
    /// <summary>
    /// What the user interface reaches of the DTM through its bridge: configuration, resources,
    /// DTM state, observers, commands and the control factory.
    /// </summary>
    public interface IDtmBridge : IDisposable
    {
        IDtmUserInterface DtmUserInterface { get; }
        IGuiConfiguration GuiConfiguration { get; }
        IResourceManager ResourceManager { get; }
        IDtmInfo DtmInfo { get; }
        IObserverManager ObserverManager { get; }
        IEddCommandFactory EddCommandFactory { get; }
        IDtmCommandFactory DtmCommandFactory { get; }
        IGuiControlFactory GuiControlFactory { get; }
        bool IsInitialized { get; }
        bool IsDisposed { get; }
        bool Disposing { get; }
        event EventHandler Initialized;
        event EventHandler Disposed;
    }

    /// <summary>A plug-in module that the bridge hosts.</summary>
    public interface IDtmPluginConnector
    {
        void Initialize(string pluginName, object plugin, string initString);
        void Release();
    }

    /// <summary>The values a bridge is started with (menus, access, layout, configuration files).</summary>
    public interface IDtmBridgeInitSettings
    {
        string DtmRootMenu { get; }
        string DtmIdentificationMenu { get; }
        EddAccessType DtmDataAccessType { get; }
        string GuiLayout { get; }
        string DefaultGuiLayout { get; }
        string DtmToolbarMenu { get; }
        string DtmConfigurationFileName { get; }
        string DtmConfigurationSchemaFileName { get; }
        string DtmConfigurationPath { get; }
        string ModulePath { get; }
        FileLocator FileLocator { get; }
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
    /// <summary>Creates the controls and forms of the user interface.</summary>
    public interface IGuiControlFactory
    {
        IEddMethodForm CreateEddMethodForm();
        IEddEditDisplayForm CreateEddEditDisplayForm();
        Controls.IGuiButton CreateButton();
        Controls.IGuiLabel CreateLabel();
        Controls.IGuiPictureBox CreatePictureBox();
        Controls.IEddVariableTextValueEditor CreateEddTextBox();
        Controls.IEddVariableBitEnumeratedValueEditor CreateEddCheckListBox();
        Controls.IEddVariableEnumeratedValueEditor CreateEddComboBox();
        Controls.IEddVariableUnknownValuePresenter CreateEddUnknownValuePresenter();
        Controls.IEddVariableValueEditorPlugin CreateEddVariableValueEditorPlugin();
        /// <summary>The control of a menu shown in place (its items laid out in it).</summary>
        Controls.IEddMenuControl CreateEddMenuPanel();
        /// <summary>The control of a menu shown as a button that opens it.</summary>
        Controls.IEddMenuButton CreateEddMenuButton();
        /// <summary>The button of a method item of a menu.</summary>
        Controls.IEddMethodButton CreateEddMethodButton();
        /// <summary>The picture of an image item of a menu.</summary>
        Controls.IEddImagePictureBox CreateEddImagePictureBox();
        Controls.IEddStaticText CreateEddStaticText();
        /// <summary>The control of a grid item of a menu.</summary>
        Controls.IEddGridControl CreateEddGrid();
        /// <summary>The control of a chart item of a menu (an IEddChartControl of the data layer).</summary>
        Controls.IGuiControl CreateEddChart(DtmBridge.IDtmBridge dtmBridge);
        /// <summary>The control of a graph item of a menu (an IEddGraphControl of the data layer).</summary>
        Controls.IGuiControl CreateEddGraph(DtmBridge.IDtmBridge dtmBridge);
    }

    /// <summary>The form of an EDD method dialog; the module drives it through messages.</summary>
    public interface IEddMethodForm : Controls.IGuiForm, IDisposable
    {
        void Initialize(ZenbeFen.Frameworks.GenericUI.Presentation.Components.IEddMethodModule methodModule);
        void ProcessMessage(IGuiMessage message);
        event EventHandler Disposed;
    }

    /// <summary>A form shown embedded in the display area.</summary>
    public interface IGuiEmbeddedForm : IDisposable
    {
        event EventHandler Closed;
    }

    /// <summary>The form of an EDD edit display.</summary>
    public interface IEddEditDisplayForm : IGuiEmbeddedForm
    {
        void Initialize(ZenbeFen.Frameworks.GenericUI.DtmBridge.IDtmBridge dtmBridge, IEddEditDisplay editDisplay);
    }
}

namespace ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common
{
    /// <summary>A DTM function that the user interface can invoke.</summary>
    public interface IDtmFunction
    {
    }

    /// <summary>A toolbar action sent to another module, stamped with the sender's function and module.</summary>
    public interface IGuiToolbarAction
    {
        int FunctionId { get; set; }
        string ModuleId { get; set; }
    }
}
