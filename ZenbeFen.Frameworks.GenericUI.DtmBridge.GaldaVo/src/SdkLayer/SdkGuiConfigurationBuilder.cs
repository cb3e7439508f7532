/*
 * Builds the GUI configuration for the SDK layer by starting from the base builder's settings and
 * replacing a few values with ones read through GetInitSettings. Each override first calls the
 * matching base method, then constructs a fresh settings object that copies the base values it
 * keeps and swaps in the overridden ones, so the base result is never changed in place.
 */
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	public class SdkGuiConfigurationBuilder : GuiConfigurationBuilder
	{
		public SdkGuiConfigurationBuilder( SdkDtmBridgeInitSettings settings )
			: base( settings )
		{
		}

		public override IDtmSettings CreateDtmSettings()
		{
			IDtmSettings settings = base.CreateDtmSettings();
			// Menus and data access type come from the init settings, and the language is always
			// the default; the other values come from the base settings.
			return new DtmSettings(
				settings.CustomProductId,
				GetInitSettings().DtmRootMenu,
				GetInitSettings().DtmIdentificationMenu,
				GetInitSettings().DtmDataAccessType,
				settings.EditMode,
				settings.DirectEditModeType,
				DefaultGuiConfiguration.DefaultLanguageId,
				GetInitSettings().DtmToolbarMenu,
				settings.RootMenuStyle );
		}

		public override IPresentationSettings CreatePresentationSettings()
		{
			IPresentationSettings presentationSettings = base.CreatePresentationSettings();
			// Only an exact empty string triggers the fallback to the next source; any other
			// value, null included, is used as given.
			string layout = GetInitSettings().GuiLayout;
			// Layout precedence: the init settings first, then the presentation settings, then the
			// default layout from the init settings.
			if( layout == string.Empty )
			{
				layout = presentationSettings.DtmUserInterfaceLayout;
				if( layout == string.Empty )
				{
					// For example, with an empty init layout and an empty presentation layout,
					// DefaultGuiLayout is used, even when it is itself empty.
					layout = GetInitSettings().DefaultGuiLayout;
				}
			}

			// Apart from the resolved layout, every argument is passed through unchanged from the
			// base presentation settings, in the order the constructor takes them.
			return new PresentationSettings(
				layout,
				presentationSettings.GuiControlFactoryReference,
				presentationSettings.NavigationAreaVariablesVisible,
				presentationSettings.NavigationAreaAlwaysShowTabs,
				presentationSettings.DisplayAreaUseTabsNavigator,
				presentationSettings.IdentificationAreaBackColor,
				presentationSettings.IdentificationAreaForeColor,
				presentationSettings.IdentificationAreaLeftImageLink,
				presentationSettings.IdentificationAreaStyle,
				presentationSettings.IdentificationAreaRightImageLink,
				presentationSettings.IdentificationAreaLogosDynamicVisible,
				presentationSettings.LockIdentificationAreaOnDisconnect,
				presentationSettings.StaticTextMinimumWidth,
				presentationSettings.ActionAreaVisible,
				presentationSettings.NavigationTreeBestFitColumns,
				presentationSettings.NavigationTreeBestFitColumnsCount,
				presentationSettings.NavigationTreeTrimValueColumn,
				presentationSettings.NavigationTreeValueColumnRightAligned,
				presentationSettings.NavigationTreeValueColumnNumericValuesRightAligned,
				presentationSettings.StatusBarConnectionStateFixedSize,
				presentationSettings.NavigationAreaMenusStatusVisible,
				presentationSettings.NavigationAreaVariablesStatusVisible,
				presentationSettings.DisplayAreaDrawImageBorder,
				presentationSettings.DisplayAreaGroupBoxDrawCaption,
				presentationSettings.DisplayAreaGroupBoxDrawBorder,
				presentationSettings.EddMenuStyleOverride,
				presentationSettings.ConnectionNotEstablishedFile );
		}
	}
}
