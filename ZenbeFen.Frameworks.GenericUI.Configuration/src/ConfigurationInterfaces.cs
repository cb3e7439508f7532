/*
 * Declares the read-only contracts through which the user interface reads its configuration:
 * IGuiConfiguration names where the files are and hands out four settings groups.
 * GuiConfigurationBuilder fills these groups from attributes of the configuration file, so enum
 * settings are written there by member name and DynamicReference carries only a type name as text.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;

using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>The user interface's configuration: where it is read from and its settings.</summary>
    public interface IGuiConfiguration
    {
        string ModulePath { get; }
        string ConfigurationDataPath { get; }
        string ConfigurationSchemaFileName { get; }
        string ConfigurationFileName { get; }
        /// <summary>
        /// Each group is built by GuiConfigurationBuilder from the element named after its
        /// implementing class; a group absent from the file comes entirely from the defaults.
        /// </summary>
        IDtmSettings DtmSettings { get; }
        IDtmHelpSettings DtmHelpSettings { get; }
        IPresentationSettings PresentationSettings { get; }
        IParameterPresentationSettings ParameterPresentationSettings { get; }
        string LocateHelpFile(string fileName);
    }

    public interface IDtmSettings
    {
        string CustomProductId { get; }
        string RootMenu { get; }
        string DtmIdentificationAreaMenu { get; }
        EddAccessType RootMenuAccess { get; }
        DtmEditMode EditMode { get; }
        DtmDirectEditModeType DirectEditModeType { get; }
        CultureInfo DefaultLanguageId { get; }
        string ToolbarMenu { get; }
        string RootMenuStyle { get; }
    }

    public interface IDtmHelpSettings
    {
        /// <summary>
        /// The builder fills InstantiatedDtm from the DtmHelpFile attribute and Device from
        /// DeviceHelpFile.
        /// </summary>
        string GetHelpFile(HelpOrigin helpOrigin);
        HelpContextMode HelpContextMode { get; }
    }

    public interface IPresentationSettings
    {
        string DtmUserInterfaceLayout { get; }
        /// <summary>
        /// Read from its attribute as a plain type name; nothing is loaded or checked while
        /// reading.
        /// </summary>
        DynamicReference GuiControlFactoryReference { get; }
        bool NavigationAreaVariablesVisible { get; }
        bool NavigationAreaAlwaysShowTabs { get; }
        bool DisplayAreaUseTabsNavigator { get; }
        Color IdentificationAreaBackColor { get; }
        Color IdentificationAreaForeColor { get; }
        string IdentificationAreaLeftImageLink { get; }
        IdentificationAreaStyle IdentificationAreaStyle { get; }
        string IdentificationAreaRightImageLink { get; }
        bool IdentificationAreaLogosDynamicVisible { get; }
        bool LockIdentificationAreaOnDisconnect { get; }
        int StaticTextMinimumWidth { get; }
        bool ActionAreaVisible { get; }
        bool NavigationTreeBestFitColumns { get; }
        int NavigationTreeBestFitColumnsCount { get; }
        bool NavigationTreeTrimValueColumn { get; }
        bool NavigationTreeValueColumnRightAligned { get; }
        bool NavigationTreeValueColumnNumericValuesRightAligned { get; }
        bool StatusBarConnectionStateFixedSize { get; }
        bool NavigationAreaMenusStatusVisible { get; }
        bool NavigationAreaVariablesStatusVisible { get; }
        bool DisplayAreaDrawImageBorder { get; }
        bool DisplayAreaGroupBoxDrawCaption { get; }
        bool DisplayAreaGroupBoxDrawBorder { get; }
        string EddMenuStyleOverride { get; }
        string ConnectionNotEstablishedFile { get; }
    }

    /// <summary>
    /// PaddedEddDataTypes is given in the file as one attribute of space-separated names.
    /// </summary>
    public interface IParameterPresentationSettings
    {
        int MaximumWidth { get; }
        int MinimumWidth { get; }
        int MinimumWidthOnMethodGUI { get; }
        bool UseEditFormatValidation { get; }
        bool AlingNumericValues { get; }
        bool DefaultStatusIconPosition { get; }
        bool ShowFDTErrorMessageOnWrite { get; }
        bool AllowAcceptOutOfRangeValues { get; }
        bool BestFitComboBoxPopup { get; }
        bool UseCurrentCenturyForDevice { get; }
        bool ShowStaticHintOnEdit { get; }
        bool UseUtcTimeForDevice { get; }
        bool UseIEC64BitTimeValue { get; }
        StringCollection PaddedEddDataTypes { get; }
    }

    /// <summary>
    /// Parsed by Enum.Parse from the HelpContextMode attribute, case sensitive, so the file must
    /// write DD_ITEMNAME or Disabled exactly.
    /// </summary>
    public enum HelpContextMode { DD_ITEMNAME, Disabled }

    /// <summary>Whose help file is meant; InstantiatedDtm and Device have a file each.</summary>
    public enum HelpOrigin { InstantiatedDtm = 0, Device = 1, ContextSensitiveHelp }

    /// <summary>A type named for late creation (assembly-qualified name); Empty names none.</summary>
    public struct DynamicReference
    {
        /// <summary>
        /// Empty wraps an empty name, so Empty and a default-constructed struct both report an
        /// empty TypeName.
        /// </summary>
        public static readonly DynamicReference Empty = new DynamicReference(string.Empty);

        public DynamicReference(string typeName)
        {
            _TypeName = typeName;
        }

        /// <summary>
        /// A default struct holds a null field; the getter maps it to empty, so callers never get
        /// null.
        /// </summary>
        public string TypeName { get { return _TypeName ?? string.Empty; } }

        private readonly string _TypeName;
    }
}

namespace ZenbeFen.Frameworks.GenericUI.DtmDataTypes
{
    /// <summary>
    /// The file names the member by text, so ONLINE must be written exactly.
    /// </summary>
    public enum DtmEditMode { ONLINE }

    public enum DtmDirectEditModeType { DIRECT_COMMAND }
}
