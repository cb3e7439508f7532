/*
 * Holds the presentation options of the generic user interface as one immutable object. Every
 * value is handed to the constructor, stored in a readonly field and read back through a get-only
 * property that implements IPresentationSettings. Nothing is derived, validated or defaulted here,
 * so whatever a caller passes is exactly what readers of the interface later get, including null
 * strings, empty colours or negative numbers. Because no member can change after construction, one
 * instance can be handed to every part of the interface, and a different setting needs a new
 * instance.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>General settings of the user interface's presentation.</summary>
    public class PresentationSettings : IPresentationSettings
    {
        /// <summary>
        /// Takes every setting positionally. Many neighbouring parameters are bool, so two swapped
        /// arguments still compile and silently change behaviour, and calls read best with named
        /// arguments. Each field is set exactly once and none depends on another, so the order of
        /// the assignments below has no effect.
        /// </summary>
        public PresentationSettings(
            string dtmUserInterfaceLayout,
            DynamicReference guiControlFactoryReference,
            bool navigationAreaVariablesVisible,
            bool navigationAreaAlwaysShowTabs,
            bool displayAreaUseTabsNavigator,
            Color identificationAreaBackColor,
            Color identificationAreaForeColor,
            string identificationAreaLeftImageLink,
            IdentificationAreaStyle identificationAreaStyle,
            string identificationAreaRightImageLink,
            bool identificationAreaLogosDynamicVisible,
            bool lockIdentificationAreaOnDisconnect,
            int staticTextMinimumWidth,
            bool actionAreaVisible,
            bool navigationTreeBestFitColumns,
            int navigationTreeBestFitColumnsCount,
            bool navigationTreeTrimValueColumn,
            bool navigationTreeValueColumnRightAligned,
            bool navigationTreeValueColumnNumericValuesRightAligned,
            bool statusBarConnectionStateFixedSize,
            bool navigationAreaMenusStatusVisible,
            bool navigationAreaVariablesStatusVisible,
            bool displayAreaDrawImageBorder,
            bool displayAreaGroupBoxDrawCaption,
            bool displayAreaGroupBoxDrawBorder,
            string eddMenuStyleOverride,
            string connectionNotEstablishedFile)
        {
            // Strings are stored as given. A null or empty layout name, image link, style override
            // or file name passes through unchanged, and any check for them is left to the code
            // that reads the property.
            _DtmUserInterfaceLayout = dtmUserInterfaceLayout;
            // The factory reference is stored without a check, so a null reference stays null here
            // and only shows up where the reference is used.
            _GuiControlFactoryReference = guiControlFactoryReference;
            _NavigationAreaVariablesVisible = navigationAreaVariablesVisible;
            _NavigationAreaAlwaysShowTabs = navigationAreaAlwaysShowTabs;
            _DisplayAreaUseTabsNavigator = displayAreaUseTabsNavigator;
            // Color is a struct, so both colours are kept as values. Color.Empty is stored as it
            // is and not replaced by a default colour.
            _IdentificationAreaBackColor = identificationAreaBackColor;
            _IdentificationAreaForeColor = identificationAreaForeColor;
            _IdentificationAreaLeftImageLink = identificationAreaLeftImageLink;
            _IdentificationAreaStyle = identificationAreaStyle;
            _IdentificationAreaRightImageLink = identificationAreaRightImageLink;
            _IdentificationAreaLogosDynamicVisible = identificationAreaLogosDynamicVisible;
            _LockIdentificationAreaOnDisconnect = lockIdentificationAreaOnDisconnect;
            // Any int is accepted as the minimum width, zero and negative values included. No
            // range is enforced in this class.
            _StaticTextMinimumWidth = staticTextMinimumWidth;
            _ActionAreaVisible = actionAreaVisible;
            // The best-fit flag and the best-fit column count are stored independently. The count
            // is kept even when the flag is false, and no rule ties the two together here.
            _NavigationTreeBestFitColumns = navigationTreeBestFitColumns;
            _NavigationTreeBestFitColumnsCount = navigationTreeBestFitColumnsCount;
            _NavigationTreeTrimValueColumn = navigationTreeTrimValueColumn;
            // The general right alignment of the value column and the alignment for numeric values
            // are separate flags. Both are kept exactly as passed, whatever combination they form.
            _NavigationTreeValueColumnRightAligned = navigationTreeValueColumnRightAligned;
            _NavigationTreeValueColumnNumericValuesRightAligned = navigationTreeValueColumnNumericValuesRightAligned;
            _StatusBarConnectionStateFixedSize = statusBarConnectionStateFixedSize;
            _NavigationAreaMenusStatusVisible = navigationAreaMenusStatusVisible;
            _NavigationAreaVariablesStatusVisible = navigationAreaVariablesStatusVisible;
            _DisplayAreaDrawImageBorder = displayAreaDrawImageBorder;
            _DisplayAreaGroupBoxDrawCaption = displayAreaGroupBoxDrawCaption;
            _DisplayAreaGroupBoxDrawBorder = displayAreaGroupBoxDrawBorder;
            _EddMenuStyleOverride = eddMenuStyleOverride;
            _ConnectionNotEstablishedFile = connectionNotEstablishedFile;
        }

        /// <summary>
        /// Each property only returns its readonly field. A read never changes state and always
        /// gives the value the constructor received.
        /// </summary>
        public string DtmUserInterfaceLayout { get { return _DtmUserInterfaceLayout; } }
        private readonly string _DtmUserInterfaceLayout;

        public DynamicReference GuiControlFactoryReference { get { return _GuiControlFactoryReference; } }
        private readonly DynamicReference _GuiControlFactoryReference;

        public bool NavigationAreaVariablesVisible { get { return _NavigationAreaVariablesVisible; } }
        private readonly bool _NavigationAreaVariablesVisible;

        public bool NavigationAreaAlwaysShowTabs { get { return _NavigationAreaAlwaysShowTabs; } }
        private readonly bool _NavigationAreaAlwaysShowTabs;

        public bool DisplayAreaUseTabsNavigator { get { return _DisplayAreaUseTabsNavigator; } }
        private readonly bool _DisplayAreaUseTabsNavigator;

        public Color IdentificationAreaBackColor { get { return _IdentificationAreaBackColor; } }
        private readonly Color _IdentificationAreaBackColor;

        public Color IdentificationAreaForeColor { get { return _IdentificationAreaForeColor; } }
        private readonly Color _IdentificationAreaForeColor;

        public string IdentificationAreaLeftImageLink { get { return _IdentificationAreaLeftImageLink; } }
        private readonly string _IdentificationAreaLeftImageLink;

        public IdentificationAreaStyle IdentificationAreaStyle { get { return _IdentificationAreaStyle; } }
        private readonly IdentificationAreaStyle _IdentificationAreaStyle;

        public string IdentificationAreaRightImageLink { get { return _IdentificationAreaRightImageLink; } }
        private readonly string _IdentificationAreaRightImageLink;

        public bool IdentificationAreaLogosDynamicVisible { get { return _IdentificationAreaLogosDynamicVisible; } }
        private readonly bool _IdentificationAreaLogosDynamicVisible;

        public bool LockIdentificationAreaOnDisconnect { get { return _LockIdentificationAreaOnDisconnect; } }
        private readonly bool _LockIdentificationAreaOnDisconnect;

        /// <summary>
        /// Returned unchanged, so a reader gets whatever int was passed, with no lower bound
        /// applied.
        /// </summary>
        public int StaticTextMinimumWidth { get { return _StaticTextMinimumWidth; } }
        private readonly int _StaticTextMinimumWidth;

        public bool ActionAreaVisible { get { return _ActionAreaVisible; } }
        private readonly bool _ActionAreaVisible;

        public bool NavigationTreeBestFitColumns { get { return _NavigationTreeBestFitColumns; } }
        private readonly bool _NavigationTreeBestFitColumns;

        /// <summary>
        /// Returned even when NavigationTreeBestFitColumns is false, so readers decide whether the
        /// count matters.
        /// </summary>
        public int NavigationTreeBestFitColumnsCount { get { return _NavigationTreeBestFitColumnsCount; } }
        private readonly int _NavigationTreeBestFitColumnsCount;

        public bool NavigationTreeTrimValueColumn { get { return _NavigationTreeTrimValueColumn; } }
        private readonly bool _NavigationTreeTrimValueColumn;

        public bool NavigationTreeValueColumnRightAligned { get { return _NavigationTreeValueColumnRightAligned; } }
        private readonly bool _NavigationTreeValueColumnRightAligned;

        public bool NavigationTreeValueColumnNumericValuesRightAligned { get { return _NavigationTreeValueColumnNumericValuesRightAligned; } }
        private readonly bool _NavigationTreeValueColumnNumericValuesRightAligned;

        public bool StatusBarConnectionStateFixedSize { get { return _StatusBarConnectionStateFixedSize; } }
        private readonly bool _StatusBarConnectionStateFixedSize;

        public bool NavigationAreaMenusStatusVisible { get { return _NavigationAreaMenusStatusVisible; } }
        private readonly bool _NavigationAreaMenusStatusVisible;

        public bool NavigationAreaVariablesStatusVisible { get { return _NavigationAreaVariablesStatusVisible; } }
        private readonly bool _NavigationAreaVariablesStatusVisible;

        public bool DisplayAreaDrawImageBorder { get { return _DisplayAreaDrawImageBorder; } }
        private readonly bool _DisplayAreaDrawImageBorder;

        public bool DisplayAreaGroupBoxDrawCaption { get { return _DisplayAreaGroupBoxDrawCaption; } }
        private readonly bool _DisplayAreaGroupBoxDrawCaption;

        public bool DisplayAreaGroupBoxDrawBorder { get { return _DisplayAreaGroupBoxDrawBorder; } }
        private readonly bool _DisplayAreaGroupBoxDrawBorder;

        /// <summary>
        /// Returned verbatim. A null value is not turned into an empty string, so readers must
        /// handle both.
        /// </summary>
        public string EddMenuStyleOverride { get { return _EddMenuStyleOverride; } }
        private readonly string _EddMenuStyleOverride;

        /// <summary>
        /// Returned as the constructor received it; the text is not checked or resolved here.
        /// </summary>
        public string ConnectionNotEstablishedFile { get { return _ConnectionNotEstablishedFile; } }
        private readonly string _ConnectionNotEstablishedFile;
    }
}
